/*
 * Two short-backed values: Hammadde is 0 and the default, and Mamul is 1.
 */
namespace SOLRETOR.URETIM3.API.Core.Entity
{
    public enum KontrolSevkMalzemeTuru : short
    {
        Hammadde,
        Mamul,
    }
}
