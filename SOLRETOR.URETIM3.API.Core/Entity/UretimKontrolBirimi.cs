/*
 * Bit flags in bits 0 to 3, so any mix of them fits in 0 to 15, and Yok means no bit is set.
 */
using System;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    [Flags]
    public enum UretimKontrolBirimi : short
    {
        Yok = 0,
        Hammadde = 1 << 0,
        Mamul = 1 << 1,
        KAT3 = 1 << 2,
        TumuiadEdilmemisveTeklifeDonmemisveTumuTeklifeAitveTumuOperasyonaIadeEdilmis = 1 << 3
    }
}
