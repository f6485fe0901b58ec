/*
 * Request parameter object with a nullable Id, Kod, Aciklama and five OzelKod strings, plus
 * SadeceUretimEmriOlanlar; unset strings stay null and the flag defaults to false.
 */
namespace SOLRETOR.URETIM3.API.Core.RequestParameters
{
    public class LOGOCariParametre
    {
        public int? Id { get; set; }
        public string Kod { get; set; }
        public string Aciklama { get; set; }
        public string OzelKod { get; set; }
        public string OzelKod2 { get; set; }
        public string OzelKod3 { get; set; }
        public string OzelKod4 { get; set; }
        public string OzelKod5 { get; set; }
        public bool SadeceUretimEmriOlanlar { get; set; }
    }
}
