/*
 * Request parameter object with a nullable Id and string filters from CariKodu to Ulke, plus the
 * SadeceAktifUretimEmriOlanlar flag; ProjeTarihi is a string, not a date type, so its format is
 * not checked here.
 */
namespace SOLRETOR.URETIM3.API.Core.RequestParameters
{
    public class SOLRETORSiparisParametre
    {
        public int? Id { get; set; }
        public string CariKodu { get; set; }
        public string ProjeTarihi { get; set; }
        public string ProjeNo { get; set; }
        public string ProjeKodu { get; set; }
        public string SiparisNumarasi { get; set; }
        public string BelgeNo { get; set; }
        public string OzelKod { get; set; }
        public string OzelKod2 { get; set; }
        public string OzelKod3 { get; set; }
        public string Ulke { get; set; }
        public bool SadeceAktifUretimEmriOlanlar { get; set; }
    }
}
