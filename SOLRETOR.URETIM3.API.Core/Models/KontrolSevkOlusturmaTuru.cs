/*
 * HammaddeVeMamul is Hammadde | Mamul, which is 3. Iade, Sevk and CerceveSevkVeTum follow as 4, 5
 * and 6.
 */
namespace SOLRETOR.URETIM3.API.Core.Models
{
    public enum KontrolSevkOlusturmaTuru
    {
        Hammadde = 1, Mamul = 2, HammaddeVeMamul = Hammadde | Mamul,
        Iade = 4, Sevk = 5, CerceveSevkVeTum = 6
    }
}
