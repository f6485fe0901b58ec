/*
 * Carries one material record's id, code, description and barcode as plain settable properties.
 */
namespace SOLRETOR.URETIM3.API.Core.Models
{
    public class LOGOMalzemeBarkodViewModel
    {
        public int Id { get; set; }
        public string Kod { get; set; }
        public string Aciklama { get; set; }
        public string Barkod { get; set; }
    }
}
