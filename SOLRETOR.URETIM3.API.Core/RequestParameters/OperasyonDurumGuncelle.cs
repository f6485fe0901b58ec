/*
 * Request body carrying optional Gerekce and GerekceDeger strings plus OperatorReferanslari and
 * KullaniciId, both marked Required for data-annotation validation.
 */
using System.ComponentModel.DataAnnotations;

namespace SOLRETOR.URETIM3.API.Core.RequestParameters
{
    public class OperasyonDurumGuncelle
    {
        public string Gerekce { get; set; }
        public string GerekceDeger { get; set; }
        [Required]
        public int[] OperatorReferanslari { get; set; }
        [Required]
        public int KullaniciId { get; set; }
    }
}
