/*
 * Short-backed field types with explicit values 0 to 9. Values 0 to 5 match GerekceTur and
 * OperasyonRetSebepTur by name and number.
 */
namespace SOLRETOR.URETIM3.API.Core.Entity
{
    public enum ProsesKaliteFormAlanTuru : short
    {
        Yazi = 0,
        TamSayi = 1,
        VirgulluSayi = 2,
        EvetHayir = 3,
        Tarih = 4,
        Secenek = 5,
        EklenebilirGoruntu = 6,
        Baslik = 7,
        SabitGoruntu = 8,
        ResimSec = 9,
    }
}
