/*
 * Six short-backed values 0 to 5, with the same names and numbers as GerekceTur but no Display
 * labels.
 */
namespace SOLRETOR.URETIM3.API.Core
{
    public enum OperasyonRetSebepTur : short
    {
        Yazi,
        TamSayi,
        VirgulluSayi,
        EvetHayir,
        Tarih,
        Secenek,
    }
}
