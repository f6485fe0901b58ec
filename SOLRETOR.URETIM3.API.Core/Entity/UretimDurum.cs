/*
 * Five short-backed states numbered 0 to 4, each with a Display label. UretimDurumFlag builds one
 * bit per state from these numbers.
 */
using System.ComponentModel.DataAnnotations;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    public enum UretimDurum : short
    {
        [Display(Name = "Beklemede")]
        Beklemede,
        [Display(Name = "Başladı")]
        Basladi,
        [Display(Name = "Tamamlandı")]
        Tamamlandi,
        [Display(Name = "Durduruldu")]
        Durduruldu,
        [Display(Name = "İptal")]
        Iptal = 4
    }
}
