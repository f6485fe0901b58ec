/*
 * Four int-backed states 0 to 3, with the same names and numbers as IstasyonDurumu.
 */
namespace SOLRETOR.URETIM3.API.Core.Entity
{
    public enum MamulDurumu
    {
        Beklemede,
        Basladi,
        Tamamlandi,
        Durduruldu
    }
}
