/*
 * Adds five integer status counters to the Istasyon entity; nothing here sets them, so each stays
 * zero until a caller does.
 */
using SOLRETOR.URETIM3.API.Core.Entity;

namespace SOLRETOR.URETIM3.API.Core.Models
{
    public class IstasyonIstatistikViewModel : Istasyon
    {
        public int Beklemede { get; set; }
        public int Basladi { get; set; }
        public int Durduruldu { get; set; }
        public int Tamamlandi { get; set; }
        public int Park { get; set; }
    }
}
