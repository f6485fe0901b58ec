/*
 * Short-backed values: Uretim is 0 and the default, and Recete is 1.
 */
namespace SOLRETOR.URETIM3.API.Core.Entity
{
    public enum TanimliPaketModul : short
    {
        Uretim = 0,
        Recete = 1,
    }
}
