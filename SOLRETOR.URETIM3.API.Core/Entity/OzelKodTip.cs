/*
 * Three short-backed values starting at 1, so OzelKod3 is 3 and 0 has no name.
 */
namespace SOLRETOR.URETIM3.API.Core.Entity
{
    public enum OzelKodTip : short
    {
        OzelKod1 = 1, OzelKod2, OzelKod3
    }
}
