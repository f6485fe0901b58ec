/*
 * Int-backed values from 1: Hammadde 1, Masraf 2 and Hizmet 3, with 0 unnamed.
 */
namespace SOLRETOR.URETIM3.API.Core.Entity
{
    public enum UretimDetayTuru
    {
        Hammadde = 1, Masraf, Hizmet
    }
}
