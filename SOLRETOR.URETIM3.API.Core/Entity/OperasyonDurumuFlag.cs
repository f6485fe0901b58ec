/*
 * Bit set of operation states. Bits 0 to 3 are 1 shifted by an OperasyonDurumu value, so
 * Tamamlandi 2 gives 4 and value 0, shared by IptalEdildi and Basit, gives Beklemede 1. Park and
 * BaslamadiVeya take bits 4 and 5.
 */
using SOLRETOR.URETIM3.API.Core.Entity;
using System;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    [Flags]
    public enum OperasyonDurumuFlag : short
    {
        Yok = 0,
        Beklemede = 1 << (int)(OperasyonDurumu.IptalEdildi),
        Basladi = 1 << (int)(OperasyonDurumu.Baslatildi),
        Tamamlandi = 1 << (int)(OperasyonDurumu.Tamamlandi),
        Durduruldu = 1 << (int)(OperasyonDurumu.Durduruldu),
        Park = 1 << 4,
        BaslamadiVeya = 1 << 5
    }
}
