/*
 * One bit per UretimDurum value, made by shifting 1 by that value. Beklemede 0 gives 1 and Iptal 4
 * gives 16, so Basladi | Tamamlandi is 6.
 */
using System;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    [Flags]
    public enum UretimDurumFlag : short
    {
        Yok = 0,
        Beklemede = 1 << (int)(UretimDurum.Beklemede),
        Basladi = 1 << (int)(UretimDurum.Basladi),
        Tamamlandi = 1 << (int)(UretimDurum.Tamamlandi),
        Durduruldu = 1 << (int)(UretimDurum.Durduruldu),
        Iptal = 1 << (int)(UretimDurum.Iptal)
    }
}
