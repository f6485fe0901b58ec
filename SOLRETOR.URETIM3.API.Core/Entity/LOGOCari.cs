/*
 * Plain data holder for one record: an integer Id, a code, three description strings and five
 * special-code strings, with no table or column attributes.
 */
namespace SOLRETOR.URETIM3.API.Core.Entity
{
    public class LOGOCari
    {
        public int Id { get; set; }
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
