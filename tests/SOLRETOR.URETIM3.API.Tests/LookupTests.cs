/*
 * Seeds rows in the Work catalog and reads the lookup endpoints for routes, operators, special
 * codes, reason codes, reject reasons and forms. Rows from other tests in the shared database can
 * show up too, so most lists are checked with Contains or DoesNotContain. The asserts also pin the
 * JSON names the API gives the columns, such as ACK read back as aciklama and NO as numara.
 */
using System.Linq;
using System.Net;
using Xunit;

namespace SOLRETOR.URETIM3.API.Tests
{
    [Collection("api")]
    public class LookupTests
    {
        private readonly ApiFixture _api;
        private const string W = ApiFixture.Work;

        public LookupTests(ApiFixture api)
        {
            _api = api;
        }

        [Fact]
        public void RoutesAreListedAndFoundById()
        {
            // Insert returns the new row's identity, which is used below as the id in the route
            // URL.
            int kesim = _api.Insert(W, "ROTA", new { NO = 10, ACK = "Kesim rotasi", SRC = 1, SURE = 30, OZKOD = "K" });
            _api.Insert(W, "ROTA", new { NO = 20, ACK = "Boya rotasi", SRC = 2, SURE = 45, OZKOD = "B" });
            var all = _api.Get("api/Rota");
            Assert.Contains(all, r => (string)r["aciklama"] == "Boya rotasi" && (int)r["numara"] == 20);
            Assert.Equal("Kesim rotasi", (string)_api.Get($"api/Rota/{kesim}")["aciklama"]);
            // An unknown id answers 204 No Content with no body.
            Assert.Equal(HttpStatusCode.NoContent, _api.Client.GetAsync("api/Rota/99999").Result.StatusCode);
        }

        [Fact]
        public void OperatorIsFoundByItsOwnId()
        {
            int ali = _api.Insert(W, "OPERATOR", new { OPERATOR = "Ali" });
            int veli = _api.Insert(W, "OPERATOR", new { OPERATOR = "Veli" });
            Assert.Contains(_api.Get("api/Operator"), o => (string)o["ad"] == "Ali");
            Assert.Equal("Veli", (string)_api.Get($"api/Operator/{veli}")["ad"]);
            // The id read back must equal the inserted identity, so both the lookup and its result
            // use the operator's own row id.
            Assert.Equal(ali, (int)_api.Get($"api/Operator/{ali}")["id"]);
            Assert.Equal(HttpStatusCode.NoContent, _api.Client.GetAsync("api/Operator/99999").Result.StatusCode);
        }

        [Fact]
        public void SpecialCodesAreFilteredByType()
        {
            _api.Insert(W, "OZELKOD", new { TIP = (short)1, KOD = "OK1-A", ACK = "bir" });
            _api.Insert(W, "OZELKOD", new { TIP = (short)2, KOD = "OK2-A", ACK = "iki" });
            Assert.Contains(_api.Get("api/OzelKod"), k => (string)k["kod"] == "OK2-A");
            var tip2 = _api.Get("api/OzelKod/2");
            Assert.Contains(tip2, k => (string)k["kod"] == "OK2-A");
            // Assert.All fails if the type filter lets through any code whose tip is not 2.
            Assert.All(tip2, k => Assert.Equal(2, (int)k["tip"]));
        }

        [Fact]
        public void ReasonCodesSkipDeletedRowsAndFilterByAction()
        {
            // ISLEM decides the lists. Baslat must give Malzeme yok (1) and Mola (3), and Durdur
            // must give Ariza (2) and Mola (3), so a row with 3 appears in both. Silinmis also has
            // 3 but is marked IsDeleted, so it appears in neither.
            int baslat = _api.Insert(W, "GEREKCE", new { ACK = "Malzeme yok", TUR = (short)5, ZORUNLU = true, ISLEM = (short)1, VTEXT = "" });
            _api.Insert(W, "GEREKCE", new { ACK = "Ariza", TUR = (short)0, ZORUNLU = false, ISLEM = (short)2, VTEXT = "" });
            _api.Insert(W, "GEREKCE", new { ACK = "Mola", TUR = (short)0, ZORUNLU = false, ISLEM = (short)3, VTEXT = "" });
            _api.Insert(W, "GEREKCE", new { ACK = "Silinmis", TUR = (short)0, ZORUNLU = false, ISLEM = (short)3, VTEXT = "", IsDeleted = true });
            _api.Insert(W, "GEREKCESECENEK", new { GREF = baslat, ACK = "Sac" });
            // Eski is marked deleted, so Sac must be the only option left under Malzeme yok.
            _api.Insert(W, "GEREKCESECENEK", new { GREF = baslat, ACK = "Eski", IsDeleted = true });
            var all = _api.Get("api/Gerekce");
            Assert.Contains(all, g => (string)g["aciklama"] == "Ariza");
            Assert.DoesNotContain(all, g => (string)g["aciklama"] == "Silinmis");
            var starts = _api.Get("api/Gerekce/Baslat");
            // Sorted before comparing, so the order the API returns does not matter.
            Assert.Equal(new[] { "Malzeme yok", "Mola" }, starts.Select(g => (string)g["aciklama"]).OrderBy(a => a));
            Assert.Equal(new[] { "Ariza", "Mola" }, _api.Get("api/Gerekce/Durdur").Select(g => (string)g["aciklama"]).OrderBy(a => a));
            var malzeme = starts.Single(g => (string)g["aciklama"] == "Malzeme yok");
            Assert.Equal(new[] { "Sac" }, malzeme["degerler"].Select(d => (string)d["aciklama"]));
        }

        [Fact]
        public void RejectReasonsOfAnOperationIncludeUnboundOnes()
        {
            // OPERASYONLAR holds "+id" entries. 502 is in "+501,+502" but not in "+503", so only
            // Hurda comes back for operasyonId=502.
            int hurda = _api.Insert(W, "OPERASYONRETSEBEP", new { TUR = (short)0, ACK = "Hurda", VTEXT = "", ZORUNLU = false, AKTIF = true, OPERASYONLAR = "+501,+502" });
            _api.Insert(W, "OPERASYONRETSEBEP", new { TUR = (short)0, ACK = "Baska operasyon", VTEXT = "", ZORUNLU = false, AKTIF = true, OPERASYONLAR = "+503" });
            _api.Insert(W, "OPERASYONRETSEBEPSECENEK", new { REF = hurda, ACK = "Catlak" });
            var reasons = _api.Get("api/OperasyonRetSebep?operasyonId=502");
            var found = reasons.Single(r => (string)r["aciklama"] == "Hurda");
            Assert.Equal("Catlak", (string)found["secenekler"][0]["aciklama"]);
            Assert.DoesNotContain(reasons, r => (string)r["aciklama"] == "Baska operasyon");
        }

        [Fact]
        public void FormTypesAndDefinitionsSkipDeletedRows()
        {
            int tur = _api.Insert(W, "FORMTURU", new { FORMTURU = "Kalite", ACK = "Kalite formlari" });
            int diger = _api.Insert(W, "FORMTURU", new { FORMTURU = "Sevk", ACK = "Sevk formlari" });
            _api.Insert(W, "FORMTURU", new { FORMTURU = "Eski", ACK = "", IsDeleted = true });
            // Of the three definitions, only Giris kontrol is both of type tur and not deleted,
            // and it carries its type nested as formTuru.
            _api.Insert(W, "FORMTANIMI", new { TURREF = tur, ACK = "Giris kontrol", MODUL = 1 });
            _api.Insert(W, "FORMTANIMI", new { TURREF = diger, ACK = "Sevk kontrol", MODUL = 1 });
            _api.Insert(W, "FORMTANIMI", new { TURREF = tur, ACK = "Silinen form", MODUL = 1, IsDeleted = true });
            Assert.DoesNotContain(_api.Get("api/Form/FormTuru"), t => (string)t["ad"] == "Eski");
            var ofType = _api.Get($"api/Form/FormTuru/{tur}/FormTanimi");
            Assert.Equal(new[] { "Giris kontrol" }, ofType.Select(f => (string)f["aciklama"]));
            Assert.Equal("Kalite", (string)ofType[0]["formTuru"]["ad"]);
            var all = _api.Get("api/Form/FormTanimi");
            Assert.Contains(all, f => (string)f["aciklama"] == "Sevk kontrol");
            Assert.DoesNotContain(all, f => (string)f["aciklama"] == "Silinen form");
        }
    }
}
