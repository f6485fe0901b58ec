/*
 * Int-backed two-value switch: Yok is 0 and the default, and Var is 1.
 */
namespace SOLRETOR.URETIM3.API.Core.Entity
{
    public enum RotaSurec : int
    {
        Yok = 0, Var = 1
    }
}
