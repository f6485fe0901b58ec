/*
 * Covers the operation endpoints: the signed-in user's station list and its filters, one operation
 * by id, the stations of a production step with selection and quantities, and movement history
 * filters. Station lines go in through Line with raw SQL. Results are narrowed to the ids each
 * test inserted, because the shared database also holds rows from other tests.
 */
using System;
using System.Linq;
using System.Net;
using Xunit;

namespace SOLRETOR.URETIM3.API.Tests
{
    [Collection("api")]
    public class OperasyonTests
    {
        private const string W = ApiFixture.Work;
        private readonly ApiFixture _api;

        public OperasyonTests(ApiFixture api)
        {
            _api = api;
        }

        /// <summary>
        /// Raw SQL is needed because columns such as [ISTASYONREFLINE#0] cannot be anonymous-type
        /// property names, which Insert relies on. The station id fills both line references as
        /// well as ISTRECORDREF, ISPREVSTATION and WSREF. firm goes to LINEEXP, cari to
        /// INVOICELINEEXP, proje to PROJECTREF and order to ISORDER.
        /// </summary>
        private void Line(int station, int user, string firm, string cari, int proje, int order, int mamul = 0) =>
            _api.Execute(W, "INSERT INTO LG_UR_IORLINE ([ISTASYONREFLINE#0], [ISTASYONREFLINE#1], ISTRECORDREF, ISPREVSTATION, STATUS, LINEEXP, INVOICELINEEXP, PROJECTREF, ISORDER, WSREF, KULLANICIREF, MamulId) " +
                "VALUES (@station, @station, @station, @station, 1, @firm, @cari, @proje, @order, @station, @user, @mamul)", new { station, firm, cari, proje, order, user, mamul });

        [Fact]
        public void MyOperationsAreListedAndFiltered()
        {
            int a = _api.Insert(W, "LG_UR_WSSTATION", new { NAME = "Op-Kesim", CODE = "K" });
            int b = _api.Insert(W, "LG_UR_WSSTATION", new { NAME = "Op-Boya", CODE = "B" });
            int c = _api.Insert(W, "LG_UR_WSSTATION", new { NAME = "Op-Baska", CODE = "X" });
            Line(a, _api.UserId, "2", "C-1", 61, 2);
            Line(b, _api.UserId, "1", "C-2", 62, 1);
            // Line c belongs to user 990001, so c must stay out of the current user's list.
            Line(c, 990001, "2", "C-1", 61, 3);
            int[] Ids(string q) => _api.Get("api/Operasyon" + q).Select(o => (int)o["id"]).Where(id => id == a || id == b || id == c).ToArray();
            // b has ISORDER 1 and a has 2, and the expected order, b before a, follows that
            // column.
            Assert.Equal(new[] { b, a }, Ids(""));
            Assert.Equal("Op-Boya", (string)_api.Get("api/Operasyon").First(o => (int)o["id"] == b)["aciklama"]);
            // a and b differ in every filtered column: LINEEXP "2" against "1", INVOICELINEEXP
            // "C-1" against "C-2", and PROJECTREF 61 against 62. Each filter must therefore keep
            // exactly one of them.
            Assert.Equal(new[] { b }, Ids("?firmaNo=2"));
            Assert.Equal(new[] { a }, Ids("?cariKod=C-2"));
            Assert.Equal(new[] { a }, Ids("?projeId=61"));
        }

        [Fact]
        public void OneOperationIsFoundById()
        {
            int id = _api.Insert(W, "OPERASYON", new { NO = 12, ACK = "Kaynak", FASON = (short)1, SURE = 45 });
            var op = _api.Get($"api/Operasyon/{id}");
            Assert.Equal("Kaynak", (string)op["aciklama"]);
            Assert.Equal(45, (int)op["sure"]);
            Assert.Equal(HttpStatusCode.NoContent, _api.Client.GetAsync("api/Operasyon/999999").Result.StatusCode);
        }

        [Fact]
        public void StationsOfAnOperationComeWithSelectionAndQuantities()
        {
            int uretim = _api.Insert(W, "URETIM", new { UNO = "OPS-1", FIRMNR = "1" });
            int mamul = _api.Insert(W, "URETIMMAMUL", new { UREF = uretim, MKOD = "M", MIKTAR = 20.0 });
            // The step gets a fixed ID so the station row two lines down can reuse it as
            // LOGICALREF, which makes station A1 and the step share one number.
            int adim = _api.Insert(W, "URETIM_ROTA_OPERASYON_ISTASYON", new { ID = 770001, URETIM_REFERANSI = uretim, OPERASYON = "Kesim", OPERASYON_SIRA_NUMARASI = 1 });
            // Records 7 produced, 1 rejected and 0.5 revised for this step and product. The 7 and
            // 0.5 are read back as the first station's quantities.
            _api.Insert(W, "PURETIM", new { URTROYID = adim, MAMULID = mamul, MIKTAR = 7.0, RETMIKTAR = 1.0, REVIZEMIKTAR = 0.5 });
            _api.Execute(W, "INSERT INTO LG_UR_WSSTATION (LOGICALREF, NAME, CODE) VALUES (@id, 'Kaynak', 'A1')", new { id = adim });
            int routed = _api.Insert(W, "LG_UR_WSSTATION", new { NAME = "Taslama", CODE = "B1" });
            _api.Insert(W, "LG_UR_WSSTATION", new { NAME = "Baska", CODE = "C1" });
            Line(adim, _api.UserId, "9", "C-9", 71, 1, mamul);
            // B1 enters the list through this routing row, whose PREVWSREF is the step. C1 has no
            // line and no routing, so it must not appear.
            _api.Insert(W, "LG_UR_WSSTATIONROUTING", new { STATIONREF = routed, PREVWSREF = adim, STATUS = (short)1, LINEEXP = "9", INVOICELINEEXP = "C-1", PROJECTREF = 72 });
            _api.Insert(W, "LG_UR_IUK", new { ISTASYONREF = routed, KATREF = 1, KATSECIK = (short)2, KULLANICITIPI = (short)1, KULLANICIREF = 990001 });

            var stations = _api.Get($"api/Operasyon/{adim}/Operasyon?firmaNo=1");
            Assert.Equal(new[] { "A1", "B1" }, stations.Select(s => (string)s["kod"]));
            Assert.Equal(new[] { 1, 2 }, stations.Select(s => (int)s["cins"]));
            Assert.True((bool)stations[0]["secim"]);
            Assert.False((bool)stations[1]["secim"]);
            Assert.Equal(7.0, (double)stations[0]["mamulUretilenMiktar"]);
            Assert.Equal(0.5, (double)stations[0]["mamulRevizeEdilenMiktar"]);
            Assert.Empty(_api.Get($"api/Operasyon/{adim}/Operasyon?firmaNo=9"));
            Assert.Equal(new[] { "B1" }, _api.Get($"api/Operasyon/{adim}/Operasyon?firmaNo=1&cariKod=C-9").Select(s => (string)s["kod"]));
            Assert.Equal(new[] { "A1" }, _api.Get($"api/Operasyon/{adim}/Operasyon?firmaNo=1&projeId=71").Select(s => (string)s["kod"]));
        }

        [Fact]
        public void MovementHistoryIsFiltered()
        {
            _api.Insert(W, "OPRSHRKT", new { ISLEM = 1, URTREF = 8801, ISTID = 11, ROTAID = 21, OPRSID = 31, TARIH = DateTime.Now, GECENZAMANTURU = (short)0 });
            _api.Insert(W, "OPRSHRKT", new { ISLEM = 2, URTREF = 8801, ISTID = 12, ROTAID = 21, OPRSID = 32, TARIH = DateTime.Now, GECENZAMANTURU = (short)0 });
            _api.Insert(W, "OPRSHRKT", new { ISLEM = 1, URTREF = 8802, ISTID = 11, ROTAID = 22, OPRSID = 31, TARIH = DateTime.Now, GECENZAMANTURU = (short)0 });
            // Counts only rows of 8801 and 8802, so other tests' movements do not change the
            // totals. Traced on the three rows: UretimId=8801 matches rows one and two,
            // IstasyonId=11 matches rows one and three, and RotaId=21 with OperasyonId=32 matches
            // only row two, so combined filters narrow together.
            int Count(string q) => _api.Get("api/Operasyon/Hareket?" + q).Count(h => (int)h["uretimId"] == 8801 || (int)h["uretimId"] == 8802);
            Assert.Equal(2, Count("UretimId=8801"));
            Assert.Equal(2, Count("IstasyonId=11"));
            Assert.Equal(1, Count("RotaId=21&OperasyonId=32"));
            Assert.Equal(1, Count("UretimId=8802&OperasyonId=31"));
        }
    }
}
