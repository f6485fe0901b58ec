/*
 * Short-backed values numbered from 1, so URETIM is 1, SIPARIS is 4 and 0 has no name.
 */
namespace SOLRETOR.URETIM3.API.Core.Entity
{
    public enum ColumnYetkiTuru : short
    {
        URETIM = 1,
        MAMUL,
        SARF,
        SIPARIS,
    }
}
