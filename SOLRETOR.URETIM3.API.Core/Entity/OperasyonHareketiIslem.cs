/*
 * Same names and numbers 0 to 4 as OperasyonDurumu, but int-backed, so converting between the two
 * takes a cast.
 */
namespace SOLRETOR.URETIM3.API.Core.Entity
{
    public enum OperasyonHareketiIslem
    {
        IptalEdildi,
        Baslatildi,
        Tamamlandi,
        Durduruldu,
        Beklemede = 4
    }
}
