/*
 * Short-backed on/off value: Pasif is 0 and the default, and Aktif is 1.
 */
namespace SOLRETOR.URETIM3.API.Core.Entity
{
    public enum IstasyonFaaliyet : short
    {
        Pasif = 0, Aktif = 1
    }
}
