/*
 * Integration tests that seed sales order rows into RSTSIPARIS through the shared fixture and
 * check which of them the SOLRETORSiparis search endpoints return. The Siparis helper builds every
 * column from the order number, so each filter value in a test can be traced back to one seeded
 * row. Results are cut down to the test's own number prefix, so rows left by other tests in the
 * same database do not affect the assertions.
 */
using System;
using System.Linq;
using Xunit;

namespace SOLRETOR.URETIM3.API.Tests
{
    [Collection("api")]
    public class SiparisTests
    {
        private const string W = ApiFixture.Work;
        private readonly ApiFixture _api;

        public SiparisTests(ApiFixture api)
        {
            _api = api;
        }

        /// <summary>
        /// The last two characters of the number become the day of April for both dates, so "SR25"
        /// gives ProjeTarihi "2026-04-25" and BelgeTarihi 25 April 2026. int.Parse throws if those
        /// characters are not digits. AktivUretimEmriVarmi is true only for numbers ending in "1".
        /// </summary>
        private int Siparis(string no, object extra = null)
        {
            return _api.Insert(W, "RSTSIPARIS", new
            {
                SIPARISNO = no, PRJKOD = "PRJ-" + no, CARI = "CARI-" + no, BELGENO = "BLG-" + no, OZELKOD = "A-" + no, OZELKOD2 = "B-" + no, OZELKOD3 = "C-" + no,
                ULKE = "ULKE-" + no, ProjeTarihi = "2026-04-" + no.Substring(no.Length - 2), AktivUretimEmriVarmi = no.EndsWith("1"), ProjeAciklamasi = "Aciklama " + no,
                BelgeTarihi = new DateTime(2026, 4, int.Parse(no.Substring(no.Length - 2))), UretimAdet = 3, UretimFasonGonderilenAdet = 1, RotaId = (short)4, OLUS_TRH = DateTime.Now
            });
        }

        [Fact]
        public void EachFilterOfTheSearchNarrowsTheSalesOrders()
        {
            int first = Siparis("SQ11");
            Siparis("SQ12");
            // SQ11 gets a linked URETIM row as well as the active flag, and SQ12 gets neither, so
            // the active-only filter at the end of the list can tell them apart.
            _api.Insert(W, "URETIM", new { UNO = "SQ11-U", FIRMNR = "1", Siparis_Id = first });
            string[] Found(string query) => _api.Get("api/SOLRETORSiparis?" + query).Select(s => (string)s["siparisNumarasi"]).Where(n => n.StartsWith("SQ1")).OrderBy(n => n).ToArray();
            // The test expects a ProjeNo of "SQ1" to match both orders, so this filter matches on
            // part of the number.
            Assert.Equal(new[] { "SQ11", "SQ12" }, Found("ProjeNo=SQ1"));
            // "ProjeTarihi=04-11" is expected to hit the stored "2026-04-11" text.
            foreach (var filter in new[] { $"Id={first}", "CariKodu=CARI-SQ11", "ProjeKodu=PRJ-SQ11", "SiparisNumarasi=SQ11", "BelgeNo=BLG-SQ11", "OzelKod=A-SQ11", "OzelKod2=B-SQ11", "OzelKod3=C-SQ11", "Ulke=ULKE-SQ11", "ProjeTarihi=04-11", "ProjeNo=SQ11", "SadeceAktifUretimEmriOlanlar=true" })
                Assert.Equal(new[] { "SQ11" }, Found(filter));
        }

        [Fact]
        public void DateRangeSearchUsesControlUnitAndTextFilters()
        {
            Siparis("SR21");
            Siparis("SR25");
            int other = Siparis("SR22");
            // SR22 moves to RotaId 2 while the other two keep 4. The test expects a search without
            // kontrolBirimi to leave SR22 out even though day 22 is inside the range.
            _api.Execute(W, "UPDATE RSTSIPARIS SET RotaId = 2 WHERE ID = @id", new { id = other });
            string[] Found(string url) => _api.Get(url).Select(s => (string)s["siparisNumarasi"]).Where(n => n.StartsWith("SR2")).OrderBy(n => n).ToArray();
            Assert.Equal(new[] { "SR21", "SR25" }, Found("api/SOLRETORSiparis/2026-04-20/2026-04-25"));
            // An end date of the 24th drops SR25, while the 25th keeps it, so the end day is
            // inclusive.
            Assert.Equal(new[] { "SR21" }, Found("api/SOLRETORSiparis/2026-04-20/2026-04-24"));
            Assert.Equal(new[] { "SR22" }, Found("api/SOLRETORSiparis/2026-04-20/2026-04-25?kontrolBirimi=2"));
            foreach (var filter in new[] { "projeKodu=PRJ-SR25", "projeAciklamasi=Aciklama SR25", "siparisNo=SR25", "belgeNo=BLG-SR25" })
                Assert.Equal(new[] { "SR25" }, Found("api/SOLRETORSiparis/2026-04-20/2026-04-25?" + filter));
            var order = _api.Get("api/SOLRETORSiparis/2026-04-25/2026-04-25").Single(s => (string)s["siparisNumarasi"] == "SR25");
            Assert.Equal("CARI-SR25", (string)order["cari"]);
            Assert.Equal("ULKE-SR25", (string)order["ulke"]);
        }
    }
}
