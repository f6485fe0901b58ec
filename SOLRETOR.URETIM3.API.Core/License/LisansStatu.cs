/*
 * Six int-backed values numbered 0 to 5 in order, with LisansYok as 0 and the default.
 */
namespace SOLRETOR.URETIM3.API.Core.License
{
    public enum LisansStatu
    {
        LisansYok, SuresiDolmus, Sureli, BayiSeti, Sinirsiz, Deneme
    }
}
