/*
 * Four short-backed values numbered 0 to 3, each with a Display label. YeniUretim is 0, so it is
 * what an unset field holds.
 */
using System.ComponentModel.DataAnnotations;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    public enum OperasyonIslemTuru : short
    {
        [Display(Name = "Yeni Üretim")]
        YeniUretim,
        [Display(Name = "Revize (Tadilat)")]
        RevizeTadilat,
        [Display(Name = "Revize (Tekrar Üretim)")]
        RevizeTekrarUretim,
        [Display(Name = "İptal")]
        Iptal
    }
}
