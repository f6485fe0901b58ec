using System.ComponentModel.DataAnnotations;

namespace SOLRETOR.URETIM3.API.Core.Entity
{
    /// <summary>
    /// OperasyonDurumuFlag shifts 1 by these values, so reordering changes its bits.
    /// </summary>
    public enum OperasyonDurumu : short
    {
        [Display(Name = "İptal edildi")]
        IptalEdildi,
        [Display(Name = "Başlatıldı")]
        Baslatildi,
        [Display(Name = "Tamamlandı")]
        Tamamlandi,
        [Display(Name = "Durduruldu")]
        Durduruldu,
        /// <summary>
        /// An operation not started yet, the state it is created in.
        /// </summary>
        Basit = IptalEdildi,
        Beklemede = 4
    }
}
