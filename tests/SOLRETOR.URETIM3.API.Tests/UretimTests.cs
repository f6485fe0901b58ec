/*
 * Integration tests for the read endpoints of production orders: lists by firm, date-range search
 * with filters, orders by sales order, one full order, products, and pictures. InsertOrders seeds
 * a pair of orders per tag that differ in firm (71 and 72), date (10 and 20 May 2026), status (1
 * and 2) and control unit (2 and 1). Only the first order gets the two material lines and both
 * route steps, and its "Boya" step is tied to a recipe. Lookups filter by the tag or by the
 * returned ids, so rows seeded by other tests do not change the results.
 */
using System;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;
using Xunit;

namespace SOLRETOR.URETIM3.API.Tests
{
    [Collection("api")]
    public class UretimTests
    {
        private const string W = ApiFixture.Work;
        private readonly ApiFixture _api;

        public UretimTests(ApiFixture api)
        {
            _api = api;
        }

        /// <summary>Two orders of firms 71 and 72 for sales order 9001, with lines, products, route operations and a recipe.</summary>
        private (int first, int second, int tarif) InsertOrders(string tag)
        {
            int tarif = _api.Insert(W, "TARIF", new { KOD = "T-" + tag, ACK = "Boya tarifi", ICERIK = "RAL 9005" });
            // Each searchable field of the first order carries the tag. That way every filter in
            // the date search can single it out.
            int first = _api.Insert(W, "URETIM", new { UNO = tag + "-001", BNO = "B-" + tag, FIRMNR = "71", DRM = (short)1, MIKTAR = 10.0, TARIH = new DateTime(2026, 5, 10), OZKOD1 = "OK-" + tag, CRKOD = "120." + tag, PRJ = "PRJ-" + tag, DIZNO = "DOC-" + tag, Siparis_Id = 9001, Siparis_No = "SIP-" + tag, Kontrol_Birimi = (short)2, TEKLIFREF = 0 });
            int second = _api.Insert(W, "URETIM", new { UNO = tag + "-002", BNO = "B2-" + tag, FIRMNR = "72", DRM = (short)2, MIKTAR = 5.0, TARIH = new DateTime(2026, 5, 20), OZKOD1 = "X", CRKOD = "320.01", PRJ = "P2", DIZNO = "D2", Siparis_Id = 9001, Siparis_No = "S2", Kontrol_Birimi = (short)1, TEKLIFREF = 0 });
            _api.Insert(W, "URETIMDETAY", new { URREF = first, KOD = "SAC", ACK = "Sac levha", MIKTAR = 4.0 });
            _api.Insert(W, "URETIMDETAY", new { URREF = first, KOD = "BOYA", ACK = "Boya", MIKTAR = 1.5 });
            _api.Insert(W, "URETIMDETAY", new { URREF = second, KOD = "VIDA", ACK = "Vida", MIKTAR = 8.0 });
            _api.Insert(W, "URETIMMAMUL", new { UREF = first, MKOD = "DOLAP-" + tag, MACK = "Dolap", MIKTAR = 10.0 });
            _api.Insert(W, "URETIMMAMUL", new { UREF = second, MKOD = "RAF-" + tag, MACK = "Raf", MIKTAR = 5.0 });
            _api.Insert(W, "URETIM_ROTA_OPERASYON_ISTASYON", new { URETIM_REFERANSI = first, OPERASYON = "Kesim", OPERASYON_SIRA_NUMARASI = 1, ISTASYON = "Lazer", DURUM = (short)0 });
            _api.Insert(W, "URETIM_ROTA_OPERASYON_ISTASYON", new { URETIM_REFERANSI = first, OPERASYON = "Boya", OPERASYON_SIRA_NUMARASI = 2, ISTASYON = "Boyahane", DURUM = (short)0, TARIF_ID = tarif });
            return (first, second, tarif);
        }

        /// <summary>
        /// Sorted so that the comparisons do not depend on the order the API returns rows in.
        /// </summary>
        private static string[] Numbers(JToken orders) => orders.Select(u => (string)u["uretimNumarasi"]).OrderBy(n => n).ToArray();

        [Fact]
        public void OrdersOfAFirmComeWithLinesProductsAndOnRequestOperations()
        {
            var (first, _, _) = InsertOrders("L1");
            // Operations are expected only when operasyonlariDahilEt is true. Without it the same
            // order comes back with an empty operasyonlar list.
            var orders = _api.Get("api/Uretim?firmaNo=71&operasyonlariDahilEt=true");
            var order = orders.Single(u => (int)u["id"] == first);
            Assert.Equal(new[] { "BOYA", "SAC" }, order["detaylar"].Select(d => (string)d["kod"]).OrderBy(k => k));
            Assert.Equal("DOLAP-L1", (string)order["mamuller"].Single()["malzemeKodu"]);
            Assert.Equal(2, order["operasyonlar"].Count());
            // Every row returned, including rows from other tests, has to belong to firm 71.
            Assert.All(orders, u => Assert.Equal("71", (string)u["logoFirmaNumarasi"]));
            Assert.Empty(_api.Get("api/Uretim?firmaNo=71").Single(u => (int)u["id"] == first)["operasyonlar"]);
        }

        [Fact]
        public void DateSearchFiltersNarrowTheOrders()
        {
            InsertOrders("S1");
            string[] Found(string url) => Numbers(_api.Get(url)).Where(n => n.StartsWith("S1-")).ToArray();
            const string range = "api/Uretim/2026-05-01/2026-05-31";
            Assert.Equal(new[] { "S1-001", "S1-002" }, Found(range));
            // Starting the range on 15 May drops the first order, dated 10 May.
            Assert.Equal(new[] { "S1-002" }, Found("api/Uretim/2026-05-15/2026-05-31"));
            foreach (var filter in new[] { "uretimNo=S1-001", "belgeNo=B-S1", "ozelKod=OK-S1", "cariKod=120.S1", "siparisNo=SIP-S1", "projeKodu=PRJ-S1", "dokumanIzlemeNo=DOC-S1", "firmaNo=71", "kontrolBirimi=2" })
                Assert.Equal(new[] { "S1-001" }, Found($"{range}?{filter}"));
            // Status filters behave as one bit per status (1 << DRM). The value 2 selects DRM 1, 4
            // selects DRM 2, and 6 = 2 | 4 selects both.
            Assert.Equal(new[] { "S1-001" }, Found($"{range}?uretimDurumlari=2"));
            Assert.Equal(new[] { "S1-002" }, Found($"{range}?uretimDurumlari=4"));
            Assert.Equal(new[] { "S1-001", "S1-002" }, Found($"{range}?uretimDurumlari=6"));
            Assert.Equal(new[] { "S1-002" }, Found("api/Uretim/tarih/2026-05-01/2026-05-31?firmaNo=72"));
        }

        [Fact]
        public void OrdersOfASalesOrderComeInFull()
        {
            var (first, second, _) = InsertOrders("P1");
            // Both orders move to a sales order id that no other test seeds, so the result holds
            // exactly these two.
            _api.Execute(W, "UPDATE URETIM SET Siparis_Id = 9101 WHERE ID IN (@a, @b)", new { a = first, b = second });
            var orders = _api.Get("api/Uretim/Siparis/9101");
            Assert.Equal(new[] { "P1-001", "P1-002" }, Numbers(orders));
            var one = orders.Single(u => (int)u["id"] == second);
            Assert.Equal("VIDA", (string)one["detaylar"].Single()["kod"]);
            Assert.Equal("RAF-P1", (string)one["mamuller"].Single()["malzemeKodu"]);
        }

        [Fact]
        public void OneOrderInFullAttachesTheRecipeOfItsOperations()
        {
            var (first, _, tarif) = InsertOrders("O1");
            var order = _api.Get($"api/Uretim/{first}");
            Assert.Equal("O1-001", (string)order["uretimNumarasi"]);
            Assert.Equal(2, order["detaylar"].Count());
            var boya = order["operasyonlar"].Single(o => (string)o["operasyon"] == "Boya");
            Assert.Equal("RAL 9005", (string)boya["tarifTanim"]["icerik"]);
            // A step with no TARIF_ID comes back with a null tarifTanim, not a missing one.
            Assert.Equal(JTokenType.Null, order["operasyonlar"].Single(o => (string)o["operasyon"] == "Kesim")["tarifTanim"].Type);
            // An unknown id gives 204 with no body, not 404.
            Assert.Equal(HttpStatusCode.NoContent, _api.Client.GetAsync("api/Uretim/999999").Result.StatusCode);
        }

        [Fact]
        public void FinishedProductsOfAnOrder()
        {
            var (_, second, _) = InsertOrders("M1");
            Assert.Equal(new[] { "RAF-M1" }, _api.Get($"api/Uretim/{second}/Mamul").Select(m => (string)m["malzemeKodu"]));
        }

        [Fact]
        public void PicturesOfAnOrderWithAndWithoutFilters()
        {
            var (first, second, _) = InsertOrders("R1");
            // The bytes only need to come back unchanged; the veri field returns them as base64.
            byte[] png = { 0x89, 0x50, 0x4E, 0x47 };
            _api.Insert(W, "RESIMDATA2", new { TIP = (short)2, DATAREF = first, MREF = 11, ACK = "mamul", RDATA = png });
            _api.Insert(W, "RESIMDATA2", new { TIP = (short)5, DATAREF = first, MREF = 12, ACK = "hammadde", RDATA = png });
            _api.Insert(W, "RESIMDATA2", new { TIP = (short)7, DATAREF = first, MREF = 12, ACK = "malzeme", RDATA = png });
            string[] Found(string url) => _api.Get(url).Select(r => (string)r["aciklama"]).OrderBy(a => a).ToArray();
            // Without filters the list holds types 2 and 5 but not 7. A malzemeReferansi of 12
            // returns both rows with MREF 12, whatever their type.
            Assert.Equal(new[] { "hammadde", "mamul" }, Found($"api/Uretim/{first}/MalzemeResim"));
            Assert.Equal(new[] { "hammadde" }, Found($"api/Uretim/{first}/MalzemeResim?tur=5"));
            Assert.Equal(new[] { "hammadde", "malzeme" }, Found($"api/Uretim/{first}/MalzemeResim?malzemeReferansi=12"));
            Assert.Equal(Convert.ToBase64String(png), (string)_api.Get($"api/Uretim/{first}/MalzemeResim?tur=2").Single()["veri"]);

            // Linking the second order to offer 4242 makes its type 3 picture for that offer
            // appear in the order's list.
            _api.Execute(W, "UPDATE URETIM SET TEKLIFREF = 4242 WHERE ID = @id", new { id = second });
            _api.Insert(W, "RESIMDATA2", new { TIP = (short)3, DATAREF = 4242, MREF = 0, ACK = "teklif", RDATA = png });
            Assert.Equal(new[] { "teklif" }, Found($"api/Uretim/{second}/MalzemeResim"));
        }
    }
}
