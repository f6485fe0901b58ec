/*
 * Holds seven double quantities; none is derived from another here, so each must be set by the
 * code that fills the object.
 */
namespace SOLRETOR.URETIM3.API.Core.Models
{
    public class OperasyonMiktarBilgileri
    {
        public double MamulMiktari { get; set; }
        public double TamamlananMiktar { get; set; }
        public double TamamlanmasiGerekenMiktar { get; set; }
        public double SevkEdilenMiktar { get; set; }
        public double RetEdilenMiktar { get; set; }
        public double RevizeEdilenMiktar { get; set; }
        public double RevizeEdilmesiGerekenMiktar { get; set; }
    }
}
