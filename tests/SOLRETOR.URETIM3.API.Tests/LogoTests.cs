/*
 * Integration tests for the LOGO-facing endpoints: firms with their periods, materials with
 * filters and units, customer accounts, and refusal of out-of-range firm numbers. Rows go into the
 * LOGO catalog's firm 001 tables, and production orders into the work catalog, so firm 1 queries
 * read what each test inserted.
 */
using System;
using System.Linq;
using System.Net;
using Xunit;

namespace SOLRETOR.URETIM3.API.Tests
{
    [Collection("api")]
    public class LogoTests
    {
        private readonly ApiFixture _api;

        public LogoTests(ApiFixture api)
        {
            _api = api;
        }

        [Fact]
        public void CompaniesComeWithTheirPeriods()
        {
            _api.Insert("LOGO", "L_CAPIFIRM", new { NR = (short)1, NAME = "Birinci Firma" });
            _api.Insert("LOGO", "L_CAPIFIRM", new { NR = (short)2, NAME = "Ikinci Firma" });
            _api.Insert("LOGO", "L_CAPIPERIOD", new { FIRMNR = (short)1, NR = (short)1, BEGDATE = new DateTime(2026, 1, 1), ENDDATE = new DateTime(2026, 12, 31) });
            // Firm 2 has only period 3, so its donemler must be exactly { 3 }, with firm 1's
            // period left out.
            _api.Insert("LOGO", "L_CAPIPERIOD", new { FIRMNR = (short)2, NR = (short)3, BEGDATE = new DateTime(2025, 1, 1), ENDDATE = new DateTime(2025, 12, 31) });
            var firmalar = _api.Get("api/LOGO/Firma");
            var ikinci = firmalar.Single(f => (string)f["firmaAdi"] == "Ikinci Firma");
            Assert.Equal(new short[] { 3 }, ikinci["donemler"].Select(d => (short)d["donemNumarasi"]));
        }

        [Fact]
        public void MaterialsAreFilteredAndTheirUnitsListed()
        {
            // The item points at ADET and KOLI through BIRIM1REF and BIRIM2REF. Only those two are
            // expected as its units, not KG of unit set 6.
            int adet = _api.Insert("LOGO", "LOGO_FIRMA_001_UNITS", new { CODE = "ADET", NAME = "Adet", UNITSETREF = 5, LINENR = (short)1, MAINUNIT = (short)1, CONVFACT1 = 1.0, CONVFACT2 = 1.0 });
            int koli = _api.Insert("LOGO", "LOGO_FIRMA_001_UNITS", new { CODE = "KOLI", NAME = "Koli", UNITSETREF = 5, LINENR = (short)2, MAINUNIT = (short)0, CONVFACT1 = 12.0, CONVFACT2 = 1.0 });
            _api.Insert("LOGO", "LOGO_FIRMA_001_UNITS", new { CODE = "KG", NAME = "Kilogram", UNITSETREF = 6, LINENR = (short)1, MAINUNIT = (short)1, CONVFACT1 = 1.0, CONVFACT2 = 1.0 });
            int vida = _api.Insert("LOGO", "LOGO_FIRMA_001_ITEMS", new { CODE = "VIDA-M8", NAME = "Vida M8", CARDTYPE = (short)1, ACTIVE = (short)0, SPECODE = "BAGLANTI", BIRIM1REF = adet, BIRIM2REF = koli });
            // SOMUN-M8 has CARDTYPE 2 and VIDA-ESKI has ACTIVE 1. The OzelKod filter keeps
            // SOMUN-M8 but drops VIDA-ESKI, so the inactive item is left out while card type 2
            // stays.
            _api.Insert("LOGO", "LOGO_FIRMA_001_ITEMS", new { CODE = "SOMUN-M8", NAME = "Somun M8", CARDTYPE = (short)2, ACTIVE = (short)0, SPECODE = "BAGLANTI" });
            _api.Insert("LOGO", "LOGO_FIRMA_001_ITEMS", new { CODE = "VIDA-ESKI", NAME = "Eski vida", CARDTYPE = (short)1, ACTIVE = (short)1, SPECODE = "BAGLANTI" });

            var baglanti = _api.Get("api/LOGO/Firma/1/Malzeme?OzelKod=BAGLANTI");
            Assert.Equal(new[] { "SOMUN-M8", "VIDA-M8" }, baglanti.Select(m => (string)m["kod"]).OrderBy(k => k));
            // Kod=VIDA yields VIDA-M8 alone, because the inactive VIDA-ESKI is dropped.
            var vidalar = _api.Get("api/LOGO/Firma/1/Malzeme?Kod=VIDA");
            Assert.Equal(vida, (int)vidalar.Single()["id"]);
            Assert.Equal("Vida M8", (string)_api.Get($"api/LOGO/Firma/1/Malzeme?Id={vida}").Single()["aciklama"]);

            var birimler = _api.Get($"api/LOGO/Firma/1/Malzeme/{vida}/Birim");
            Assert.Equal(new[] { "ADET", "KOLI" }, birimler.Select(b => (string)b["code"]).OrderBy(c => c));
            // CONVFACT1 is looked up ignoring case, so the check does not depend on how the JSON
            // names that property. It expects KOLI's inserted 12.0.
            Assert.Equal(12.0, (double)((Newtonsoft.Json.Linq.JObject)birimler.Single(b => (string)b["code"] == "KOLI")).GetValue("CONVFACT1", StringComparison.OrdinalIgnoreCase));
        }

        [Fact]
        public void FirmNumberOutOfRangeIsRefused()
        {
            // Firm 1000 on materials and -1 on customers both end in 500 rather than an empty
            // list.
            Assert.Equal(HttpStatusCode.InternalServerError, _api.Client.GetAsync("api/LOGO/Firma/1000/Malzeme").Result.StatusCode);
            Assert.Equal(HttpStatusCode.InternalServerError, _api.Client.GetAsync("api/Cari/Firma/-1").Result.StatusCode);
        }

        [Fact]
        public void CustomerAccountsAreFilteredByTextAndByOpenProductionOrders()
        {
            // Accounts of CARDTYPE 1 and 3 must be listed. The CARDTYPE 2 account 320.01 must not
            // be.
            _api.Insert("LOGO", "LOGO_FIRMA_001", new { CODE = "120.01", DEFINITION_ = "Alici Ltd", SPECODE = "IST", CARDTYPE = (short)1, ACTIVE = (short)0 });
            _api.Insert("LOGO", "LOGO_FIRMA_001", new { CODE = "120.02", DEFINITION_ = "Karma AS", SPECODE = "ANK", CARDTYPE = (short)3, ACTIVE = (short)0 });
            _api.Insert("LOGO", "LOGO_FIRMA_001", new { CODE = "320.01", DEFINITION_ = "Satici AS", SPECODE = "IST", CARDTYPE = (short)2, ACTIVE = (short)0 });
            // 120.02's order keeps the base Isleme_Tarihi, while 120.01's has a later one.
            // SadeceUretimEmriOlanlar returns just 120.02, so only orders with that base value
            // count as open.
            _api.Insert(ApiFixture.Work, "URETIM", new { UNO = "CARI-1", FIRMNR = "1", CRKOD = "120.02", Isleme_Tarihi = new DateTime(1900, 1, 1) });
            _api.Insert(ApiFixture.Work, "URETIM", new { UNO = "CARI-2", FIRMNR = "1", CRKOD = "120.01", Isleme_Tarihi = new DateTime(2026, 3, 1) });

            var all = _api.Get("api/Cari/Firma/1");
            Assert.Contains(all, c => (string)c["kod"] == "120.01");
            Assert.Contains(all, c => (string)c["kod"] == "120.02");
            Assert.DoesNotContain(all, c => (string)c["kod"] == "320.01");
            Assert.Equal(new[] { "120.01" }, _api.Get("api/Cari/Firma/1?OzelKod=IST").Select(c => (string)c["kod"]));
            Assert.Equal(new[] { "120.02" }, _api.Get("api/Cari/Firma/1?SadeceUretimEmriOlanlar=true").Select(c => (string)c["kod"]));

            // Adds 500 open orders whose customer codes have no LOGO account. The filter must
            // still return only 120.02, and the rows are deleted afterwards so other tests do not
            // see them.
            _api.Execute(ApiFixture.Work, "INSERT INTO URETIM (UNO, CRKOD, Isleme_Tarihi) VALUES " + string.Join(",", Enumerable.Range(0, 500).Select(i => $"('ACIK-{i}', 'ACIK-{i}', '1900-01-01')")));
            Assert.Equal(new[] { "120.02" }, _api.Get("api/Cari/Firma/1?SadeceUretimEmriOlanlar=true").Select(c => (string)c["kod"]));
            _api.Execute(ApiFixture.Work, "DELETE FROM URETIM WHERE UNO LIKE 'ACIK-%'");
        }
    }
}
