/*
 * Short-backed yes/no value: Hayir is 0 and the default, and Evet is 1.
 */
namespace SOLRETOR.URETIM3.API.Core.Entity
{
    public enum OperasyonFason : short
    {
        Hayir = 0, Evet = 1
    }
}
