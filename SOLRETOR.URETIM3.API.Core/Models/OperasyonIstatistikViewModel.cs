/*
 * Extends the operation entity with five integer counters, one per status named in its properties,
 * all defaulting to zero.
 */
namespace SOLRETOR.URETIM3.API.Core.Models
{
    public class OperasyonIstatistikViewModel : Entity.Operasyon

    {
        public int Beklemede { get; set; }
        public int Basladi { get; set; }
        public int Durduruldu { get; set; }
        public int Tamamlandi { get; set; }
        public int Park { get; set; }
    }
}
