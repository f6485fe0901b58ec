/*
 * Holds one material record as plain settable properties: an integer id, two short values, a code,
 * three description fields and five special-code fields, with no logic of its own.
 */
namespace SOLRETOR.URETIM3.API.Core.Models
{
    public class LOGOMalzemeViewModel
    {
        public int Id { get; set; }
        public short Izleme { get; set; }
        public short Tur { get; set; }
        public string Kod { get; set; }
        public string Aciklama { get; set; }
        public string Aciklama2 { get; set; }
        public string Aciklama3 { get; set; }
        public string OzelKod { get; set; }
        public string OzelKod2 { get; set; }
        public string OzelKod3 { get; set; }
        public string OzelKod4 { get; set; }
        public string OzelKod5 { get; set; }
    }
}
