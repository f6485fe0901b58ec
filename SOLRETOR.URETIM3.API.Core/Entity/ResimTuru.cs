/*
 * Short-backed values from 1: the Mamul kinds are 1 to 3, the Hammadde kinds 4 to 6, and Malzeme
 * 7.
 */
namespace SOLRETOR.URETIM3.API.Core.Entity
{
    public enum ResimTuru : short
    {
        ReceteMamul = 1,
        UretimMamul,
        TeklifMamul,

        ReceteHammadde,
        UretimHammadde,
        TeklifHammadde,

        Malzeme
    }
}
