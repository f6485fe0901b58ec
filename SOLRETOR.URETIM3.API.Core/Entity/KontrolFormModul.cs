/*
 * Five short-backed values numbered 0 to 4 in declaration order, each with a Display label. There
 * is no [Flags], so a value of 3 prints as UretimPaketleme and not as a combination.
 */
using System.ComponentModel.DataAnnotations;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    public enum KontrolFormModul : short
    {
        [Display(Name = "Sipariş")]
        Siparis,
        [Display(Name = "Üretim")]
        Uretim,
        [Display(Name = "Sipariş Paketleme")]
        SiparisPaketleme,
        [Display(Name = "Üretim Paketleme")]
        UretimPaketleme,
        [Display(Name = "Sevkiyat")]
        Sevkiyat,
    }
}
