/*
 * Integration tests for the station endpoints, run on the shared ApiFixture of the "api"
 * collection. Each test inserts stations, job orders and queue or operation rows into the work
 * catalog W. It then reads api/Istasyon, a station's Operasyon queue or its SureciBekleyenler
 * list. Rows tied to OtherUser check that results are limited to the caller, and firmaNo=1000
 * checks refusal of an out-of-range firm.
 */
using System;
using System.Linq;
using System.Net;
using Xunit;

namespace SOLRETOR.URETIM3.API.Tests
{
    [Collection("api")]
    public class IstasyonTests
    {
        private const string W = ApiFixture.Work;
        /// <summary>
        /// A user id different from _api.UserId. Rows tied to it must never show up for the
        /// fixture's client.
        /// </summary>
        private const int OtherUser = 990001;
        private readonly ApiFixture _api;

        public IstasyonTests(ApiFixture api)
        {
            _api = api;
        }

        /// <summary>
        /// Inserts a job order for firm 1 and returns its id, so queue rows can be linked to a
        /// customer code, project and production id for the filter checks.
        /// </summary>
        private int IsEmri(int grup, string cari, int proje, int uretim) =>
            _api.Insert(W, "IsEmirleri", new { MamulGrupId = grup, LOGOFirmaNumarasi = 1, CariKod = cari, ProjeId = proje, UretimId = uretim });

        /// <summary>
        /// Inserts one work-queue view row. durum goes into both OperasyonDurum and
        /// IsEmriOperasyonuDurumu, and sira into both Siralama and BUTUN_SIRALAMA, keeping each
        /// pair equal. The material code becomes "M-" plus the operation id.
        /// </summary>
        private void Gorunum(int kullanici, int istasyon, int isEmri, int durum, int operasyon, int sira, int uretim = 0) =>
            _api.Insert(W, "IstasyonIstatistikGorunumu", new
            {
                KullaniciId = kullanici, IstasyonId = istasyon, FirmaNo = 1, IsEmriId = isEmri, OperasyonDurum = durum, IsEmriOperasyonuDurumu = durum,
                IsEmriOperasyonuId = operasyon, IstasyonAdi = "Pres", OperasyonAdi = "Bukum", Siralama = sira, BUTUN_SIRALAMA = sira, UI1 = uretim,
                R1 = 12.0, IsEmirleriIcinToplamMiktar = 24.0, MalzemeKodu = "M-" + operasyon, CariKod = "C", TerminTarihi = new DateTime(2026, 9, 1), IstasyonOperasyonDurduruldu = false
            });

        [Fact]
        public void MyStationsCarryJobOrderCountsPerState()
        {
            int grup = 7101;
            int mine = _api.Insert(W, "IST", new { NO = 1, ACK = "Pres-1", OZKOD = "P", FAL = (short)1, YetkiliKullaniciId = _api.UserId, Durum = 1, MamulGrupId = grup });
            // Same group but owned by OtherUser, so this station must not appear in the caller's
            // list.
            int others = _api.Insert(W, "IST", new { NO = 2, ACK = "Pres-2", OZKOD = "P", FAL = (short)1, YetkiliKullaniciId = OtherUser, Durum = 1, MamulGrupId = grup });
            // Five active IstasyonDurumlari rows with states 0 to 4, one per counter read below:
            // beklemede, basladi, tamamlandi, durduruldu and park.
            for (int k = 0; k < 5; k++) _api.Insert(W, "IstasyonDurumlari", new { IstasyonId = mine, Durum = k, Aktif = true });
            int e1 = IsEmri(grup, "C-A", 31, 401), e2 = IsEmri(grup, "C-B", 32, 402), e3 = IsEmri(grup, "C-B", 32, 403);
            Gorunum(_api.UserId, mine, e1, 0, 1, 1);
            Gorunum(_api.UserId, mine, e2, 1, 2, 2);
            Gorunum(_api.UserId, mine, e3, 1, 3, 3);
            Gorunum(_api.UserId, mine, e3, 2, 4, 4);
            // OtherUser's waiting row on the other station must not raise the caller's beklemede
            // count above 1.
            Gorunum(OtherUser, others, e1, 0, 5, 5);

            var all = _api.Get("api/Istasyon");
            var station = all.Single(s => (int)s["id"] == mine);
            Assert.Equal("Pres-1", (string)station["aciklama"]);
            // Counts come from the caller's rows by state: one at 0 (e1), two at 1 (e2 and e3),
            // one at 2 (e3), and none at 3 or 4.
            Assert.Equal(new[] { 1, 2, 1, 0, 0 }, new[] { "beklemede", "basladi", "tamamlandi", "durduruldu", "park" }.Select(n => (int)station[n]));
            Assert.DoesNotContain(all, s => (int)s["id"] == others);

            // With cariKod=C-B only e2 and e3 remain. Dropping e1's waiting row brings beklemede
            // to 0, while basladi stays at 2 and tamamlandi at 1.
            var filtered = _api.Get("api/Istasyon?cariKod=C-B&firmaNo=1").Single(s => (int)s["id"] == mine);
            Assert.Equal(new[] { 0, 2, 1 }, new[] { "beklemede", "basladi", "tamamlandi" }.Select(n => (int)filtered[n]));
            // uretimId=401 keeps only e1, whose single row is waiting, so beklemede is 1.
            Assert.Equal(1, (int)_api.Get("api/Istasyon?uretimId=401").Single(s => (int)s["id"] == mine)["beklemede"]);
            // An unknown project removes the station from the list altogether instead of listing
            // it with zero counts.
            Assert.DoesNotContain(_api.Get("api/Istasyon?projeId=999999"), s => (int)s["id"] == mine);
        }

        [Fact]
        public void StationWorkQueueIsFilteredAndCarriesProducedQuantity()
        {
            int istasyon = 7201;
            int e1 = IsEmri(7202, "Q-A", 41, 501), e2 = IsEmri(7202, "Q-B", 42, 502);
            // Operation 72011 gets sira 2 and 72012 gets sira 1, so the expected order 72012,
            // 72011 reverses insertion.
            Gorunum(_api.UserId, istasyon, e1, 0, 72011, 2, 501);
            Gorunum(_api.UserId, istasyon, e2, 1, 72012, 1, 502);
            // Same station and job order, but owned by OtherUser, so 72013 must be left out of the
            // queue.
            Gorunum(OtherUser, istasyon, e2, 1, 72013, 3, 502);
            _api.Insert(W, "IsEmirleriAciklamalari", new { IsEmrId = e2, Aciklama = "not" });
            // Two production rows for operation 72012. The queue sums them: 3.0 + 2.0 = 5.0.
            _api.Insert(W, "PURETIM", new { URTROYID = 72012, MIKTAR = 3.0 });
            _api.Insert(W, "PURETIM", new { URTROYID = 72012, MIKTAR = 2.0 });

            var queue = _api.Get($"api/Istasyon/{istasyon}/Operasyon?firmaNo=1");
            Assert.Equal(new[] { 72012, 72011 }, queue.Select(o => (int)o["id"]));
            Assert.Equal(5.0, (double)queue[0]["mamulUretilenMiktar"]);
            Assert.Equal(1, (int)queue[0]["aciklamaSayisi"]);
            Assert.Equal(12.0, (double)queue[0]["mamulMiktari"]);
            Assert.Equal("M-72012", (string)queue[0]["malzemeKodu"]);
            // Each filter keeps one row: production 501 and customer Q-A pick e1's 72011, while
            // project 42 picks e2's 72012.
            Assert.Equal(new[] { 72011 }, _api.Get($"api/Istasyon/{istasyon}/Operasyon?firmaNo=1&uretimId=501").Select(o => (int)o["id"]));
            Assert.Equal(new[] { 72012 }, _api.Get($"api/Istasyon/{istasyon}/Operasyon?firmaNo=1&projeId=42").Select(o => (int)o["id"]));
            Assert.Equal(new[] { 72011 }, _api.Get($"api/Istasyon/{istasyon}/Operasyon?firmaNo=1&cariKod=Q-A").Select(o => (int)o["id"]));
            // A state given by name keeps only the row at state 1. The numeric durumlar value 34
            // keeps both rows, in the same order.
            Assert.Equal(new[] { 72012 }, _api.Get($"api/Istasyon/{istasyon}/Operasyon?firmaNo=1&durumlar=Basladi").Select(o => (int)o["id"]));
            Assert.Equal(new[] { 72012, 72011 }, _api.Get($"api/Istasyon/{istasyon}/Operasyon?firmaNo=1&durumlar=34").Select(o => (int)o["id"]));
            // Firm 1000 is answered with 400 Bad Request rather than an empty list.
            Assert.Equal(HttpStatusCode.BadRequest, _api.Client.GetAsync($"api/Istasyon/{istasyon}/Operasyon?firmaNo=1000").Result.StatusCode);
        }

        [Fact]
        public void JobsWaitingAtAStationAreListedInOrder()
        {
            int istasyon = _api.Insert(W, "IST", new { NO = 3, ACK = "Boya", YetkiliKullaniciId = _api.UserId, Durum = 1, MamulGrupId = 7302 });
            int others = _api.Insert(W, "IST", new { NO = 4, ACK = "Boya-2", YetkiliKullaniciId = OtherUser, Durum = 1, MamulGrupId = 7302 });
            int e1 = IsEmri(7302, "W-A", 51, 601), e2 = IsEmri(7302, "W-B", 52, 602);
            // Two main operations at the station. e2's has Siralama 1 and e1's has 2, so the
            // waiting list reads U-602 then U-601, and index 1 carries e1's previous station
            // Kesim.
            _api.Insert(W, "IsEmirleriOperasyonlari", new { IsEmriId = e1, IstasyonId = istasyon, AltOperasyonMu = false, Siralama = 2, UNO = "U-601", OncekiIstasyon = "Kesim", OncekiOperasyonDurumu = (short)1, MIKTAR = 4.0, BTARIH = new DateTime(2026, 9, 2) });
            _api.Insert(W, "IsEmirleriOperasyonlari", new { IsEmriId = e2, IstasyonId = istasyon, AltOperasyonMu = false, Siralama = 1, UNO = "U-602", OncekiIstasyon = "Kaynak", OncekiOperasyonDurumu = (short)2, MIKTAR = 6.0 });
            // A sub-operation (AltOperasyonMu true), which must stay out of the waiting list.
            _api.Insert(W, "IsEmirleriOperasyonlari", new { IsEmriId = e2, IstasyonId = istasyon, AltOperasyonMu = true, Siralama = 3, UNO = "ALT" });
            var waiting = _api.Get($"api/Istasyon/{istasyon}/Operasyon/SureciBekleyenler?firmaNo=1");
            Assert.Equal(new[] { "U-602", "U-601" }, waiting.Select(w => (string)w["uno"]));
            Assert.Equal("Kesim", (string)waiting[1]["oncekiIstasyon"]);
            // projeId=51 matches e1's project, leaving only U-601. cariKod=W-B matches e2, leaving
            // U-602.
            Assert.Equal(new[] { "U-601" }, _api.Get($"api/Istasyon/{istasyon}/Operasyon/SureciBekleyenler?firmaNo=1&projeId=51").Select(w => (string)w["uno"]));
            Assert.Equal(new[] { "U-602" }, _api.Get($"api/Istasyon/{istasyon}/Operasyon/SureciBekleyenler?firmaNo=1&cariKod=W-B").Select(w => (string)w["uno"]));
            // The job orders belong to firm 1, so asking for firm 2 gives an empty list.
            Assert.Empty(_api.Get($"api/Istasyon/{istasyon}/Operasyon/SureciBekleyenler?firmaNo=2"));
            // An operation at OtherUser's station. Asking for that station still returns nothing
            // to the caller.
            _api.Insert(W, "IsEmirleriOperasyonlari", new { IsEmriId = e1, IstasyonId = others, AltOperasyonMu = false, Siralama = 1, UNO = "U-603" });
            Assert.Empty(_api.Get($"api/Istasyon/{others}/Operasyon/SureciBekleyenler?firmaNo=1"));
            Assert.Equal(HttpStatusCode.BadRequest, _api.Client.GetAsync($"api/Istasyon/{istasyon}/Operasyon/SureciBekleyenler?firmaNo=1000").Result.StatusCode);
        }
    }
}
