/*
 * Holds one company record's integer id and its title, tax, contact and address details as plain
 * string properties; nothing is checked or transformed, so values are kept exactly as assigned.
 */
namespace SOLRETOR.URETIM3.API.Core.Models
{
    public class LisansFirmaModel
    {
        public int Id { get; set; }
        public string Unvan { get; set; }
        public string Yetkili { get; set; }
        public string VergiNo { get; set; }
        public string VergiDairesi { get; set; }
        public string Telefon { get; set; }
        public string GSM { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        public string Web { get; set; }
        public string Il { get; set; }
        public string Ilce { get; set; }
        public string Adres { get; set; }
    }
}
