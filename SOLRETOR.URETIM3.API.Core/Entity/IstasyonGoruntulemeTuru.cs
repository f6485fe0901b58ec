/*
 * Three short-backed values numbered 0 to 2, each with a Display label. Goruntulenmez is 0, so an
 * unset field reads as it.
 */
using System.ComponentModel.DataAnnotations;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    public enum IstasyonGoruntulemeTuru : short
    {
        [Display(Name = "Görüntülenmez")]
        Goruntulenmez,
        [Display(Name = "Hemen Görüntülenir")]
        HemenGoruntulenir,
        [Display(Name = "Seçilen Tarihte Görüntülenir")]
        SecilenTarihteGoruntulenir
    }
}
