/*
 * Plain record of two integer identifiers and one string, with no behaviour or validation.
 */
using System.ComponentModel.DataAnnotations;
namespace SOLRETOR.URETIM3.API.Core.Models
{
    public class KullaniciKolonYetki
    {
        public int KULLANICIID { get; set; }
        public int COLYETID { get; set; }
        public string COLADI { get; set; }
    }
}
