/*
 * Four int-backed states numbered 0 to 3, with Beklemede as 0 and the default.
 */
namespace SOLRETOR.URETIM3.API.Core.Entity
{
    public enum IstasyonDurumu
    {
        Beklemede,
        Basladi,
        Tamamlandi,
        Durduruldu
    }
}
