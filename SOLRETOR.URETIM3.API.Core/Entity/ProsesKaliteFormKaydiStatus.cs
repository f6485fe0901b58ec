/*
 * Short-backed result with Basarisiz as 0, so an unset status reads as Basarisiz.
 */
using System.ComponentModel.DataAnnotations;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    public enum ProsesKaliteFormKaydiStatus : short
    {
        [Display(Name = "Başarısız")]
        Basarisiz,
        [Display(Name = "Başarılı")]
        Basarili
    }
}
