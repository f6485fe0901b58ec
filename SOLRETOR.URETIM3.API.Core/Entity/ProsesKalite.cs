/*
 * Defines two enums for quality form fields: one sets a field's control kind, the other its
 * validation kind. Every member has an explicit integer, so changing one changes what an existing
 * stored number means.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    public enum ProsesKaliteFormAlanKontroltipi
    {
        Hiçbiri = 0,
        Metin = 1,
        Tamsayı = 2,
        Ondalıklısayı = 3,
        Boolean = 4,
        SeçimKutusu = 5,
        Liste = 6,
        Tarih = 7,
        Zaman = 8,
        Fotograf = 9,
        Sıkılıkmomenti = 10,
        Akislabmomenti = 11,
        Multi = 12
    }

    public enum ProsesKaliteFormAlanValidasyontipi
    {
        Hiçbiri = 0,
        Zorunlu = 1,
        Kontrol = 2


    }
}
