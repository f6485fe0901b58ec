/*
 * Two short-backed values: Calisma is 0 and the default, and Bekleme is 1.
 */
namespace SOLRETOR.URETIM3.API.Core.Entity
{
    public enum GecenZamanTuru : short
    {
        Calisma = 0,
        Bekleme = 1
    }
}
