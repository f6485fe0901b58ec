/*
 * Tests for the endpoints that change production orders: order status, approved and rejected
 * quantities, operation status movements, and product and material line edits. Order seeds one
 * URETIM row, one product with a given quantity and produced amount, and two route steps:
 * operation 10 "Kesim" at sequence 1 and operation 20 "Boya" at sequence 2. Send builds the raw
 * HTTP request, Ok requires a success code, and Cell reads single values back from the work
 * database. Together they let each test check effects directly in the tables rather than through
 * the API.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using Xunit;

namespace SOLRETOR.URETIM3.API.Tests
{
    [Collection("api")]
    public class UretimDegisiklikTests
    {
        private const string W = ApiFixture.Work;
        private readonly ApiFixture _api;

        public UretimDegisiklikTests(ApiFixture api)
        {
            _api = api;
        }

        /// <summary>
        /// Callers pass the result through Convert so that the assertions do not depend on the
        /// scalar's exact numeric type.
        /// </summary>
        private object Cell(string sql, object p) => _api.Scalar(W, sql, p);

        private HttpResponseMessage Send(HttpMethod method, string url, object body = null)
        {
            var request = new HttpRequestMessage(method, url) { Content = body == null ? null : ApiFixture.Json(body) };
            // Blocks on .Result, so each call finishes before the next database check runs.
            return _api.Client.SendAsync(request).Result;
        }

        private void Ok(HttpMethod method, string url, object body = null)
        {
            var response = Send(method, url, body);
            // When the call fails, the message carries the URL, the numeric status and the
            // response body.
            Assert.True(response.IsSuccessStatusCode, $"{url}: {(int)response.StatusCode} {response.Content.ReadAsStringAsync().Result}");
        }

        private (int uretim, int mamul, int adim1, int adim2) Order(double miktar, double uretilen)
        {
            // A random six-hex suffix gives each call its own order number. Mail_Durum starts at 0
            // so that a later change to -1 can be observed.
            int uretim = _api.Insert(W, "URETIM", new { UNO = "CHG-" + Guid.NewGuid().ToString("N").Substring(0, 6), FIRMNR = "1", DRM = (short)0, AMBAR = "0", Mail_Durum = 0 });
            int mamul = _api.Insert(W, "URETIMMAMUL", new { UREF = uretim, MKOD = "MAMUL", MIKTAR = miktar, TMIKTAR = uretilen });
            int adim1 = _api.Insert(W, "URETIM_ROTA_OPERASYON_ISTASYON", new { URETIM_REFERANSI = uretim, ROTA_ID = 1, OPERASYON_ID = 10, OPERASYON = "Kesim", OPERASYON_SIRA_NUMARASI = 1, ISTASYON_ID = 100, ISTASYON = "Lazer" });
            int adim2 = _api.Insert(W, "URETIM_ROTA_OPERASYON_ISTASYON", new { URETIM_REFERANSI = uretim, ROTA_ID = 1, OPERASYON_ID = 20, OPERASYON = "Boya", OPERASYON_SIRA_NUMARASI = 2, ISTASYON_ID = 200, ISTASYON = "Boyahane" });
            return (uretim, mamul, adim1, adim2);
        }

        [Fact]
        public void OrderStatusChangeSetsTheStartOnlyWhenStarted()
        {
            var (uretim, _, _, _) = Order(10, 0);
            Ok(HttpMethod.Put, $"api/Uretim/{uretim}/Durum/Basladi");
            Assert.Equal(1L, Convert.ToInt64(Cell("SELECT DRM FROM URETIM WHERE ID = @id", new { id = uretim })));
            // BTARIH is set to a fixed past value. The later assertion can then show that a status
            // other than "Basladi" leaves the start time unchanged.
            _api.Execute(W, "UPDATE URETIM SET BTARIH = '2020-01-01 00:00:00.000' WHERE ID = @id", new { id = uretim });
            Ok(HttpMethod.Put, $"api/Uretim/{uretim}/Durum/2");
            Assert.Equal(2L, Convert.ToInt64(Cell("SELECT DRM FROM URETIM WHERE ID = @id", new { id = uretim })));
            Assert.Equal(new DateTime(2020, 1, 1), (DateTime)Cell("SELECT BTARIH FROM URETIM WHERE ID = @id", new { id = uretim }));
            // An unknown order id is expected to give 500, not 404.
            Assert.Equal(HttpStatusCode.InternalServerError, Send(HttpMethod.Put, "api/Uretim/999999/Durum/1").StatusCode);
        }

        [Fact]
        public void ProducedAndRejectedQuantitiesAreRecordedAndTotalled()
        {
            var (_, mamul, adim1, _) = Order(10, 0);
            // Approving 4 and rejecting 1 in one call is expected to write two PURETIM rows. One
            // holds MIKTAR 4 and the user's id, and the other holds RETMIKTAR 1 with the reason.
            // The call also sets HerIkiGundeBirUretim to 1 on the product.
            Ok(HttpMethod.Put, $"api/Uretim/Mamul/{mamul}?urtroyId={adim1}&aciklama=ilk&miktarOnay=4&miktarRet=1&retSebep=Catlak&retAciklama=kenar");
            Assert.Equal(2L, Convert.ToInt64(Cell("SELECT COUNT(*) FROM PURETIM WHERE MAMULID = @m", new { m = mamul })));
            Assert.Equal("Catlak", Cell("SELECT RETSEBEP FROM PURETIM WHERE MAMULID = @m AND RETMIKTAR = 1", new { m = mamul }));
            Assert.Equal(_api.UserId, Convert.ToInt32(Cell("SELECT KULID FROM PURETIM WHERE MAMULID = @m AND MIKTAR = 4", new { m = mamul })));
            Assert.Equal(1L, Convert.ToInt64(Cell("SELECT HerIkiGundeBirUretim FROM URETIMMAMUL WHERE ID = @m", new { m = mamul })));

            // Totals for step 1: product quantity 10, completed 4, rejected 1.
            var toplam = _api.Get($"api/Uretim/Mamul/{mamul}/Operasyon/{adim1}/TamamlananMiktar");
            Assert.Equal(10.0, (double)toplam["mamulMiktari"]);
            Assert.Equal(4.0, (double)toplam["tamamlananMiktar"]);
            Assert.Equal(1.0, (double)toplam["retEdilenMiktar"]);
            // A product id of 0 is rejected with 400.
            Assert.Equal(HttpStatusCode.BadRequest, _api.Client.GetAsync($"api/Uretim/Mamul/0/Operasyon/{adim1}/TamamlananMiktar").Result.StatusCode);
        }

        [Fact]
        public void ApprovalBeyondTheRemainderSettlesReworkAndIsWrittenOnce()
        {
            // The product has 10 ordered and 8 already produced, so 2 remain. Each step gets a
            // rejection row of 2 to act as rework.
            var (_, mamul, adim1, adim2) = Order(10, 8);
            _api.Insert(W, "PURETIM", new { MAMULID = mamul, URTROYID = adim1, MIKTAR = 0.0, RETMIKTAR = 2.0, REVIZEMIKTAR = 0.0 });
            int ret = _api.Insert(W, "PURETIM", new { MAMULID = mamul, URTROYID = adim2, MIKTAR = 0.0, RETMIKTAR = 2.0, REVIZEMIKTAR = 0.0 });
            // Three are approved against a remainder of 2. The test expects step 1 to get a single
            // row with MIKTAR 2, and the step 2 rejection row to have REVIZEMIKTAR raised to 1 for
            // the extra unit.
            Ok(HttpMethod.Put, $"api/Uretim/Mamul/{mamul}?urtroyId={adim1}&aciklama=rework&miktarOnay=3&miktarRet=0");
            Assert.Equal(1L, Convert.ToInt64(Cell("SELECT COUNT(*) FROM PURETIM WHERE URTROYID = @s AND MIKTAR > 0", new { s = adim1 })));
            Assert.Equal(2.0, Convert.ToDouble(Cell("SELECT MIKTAR FROM PURETIM WHERE URTROYID = @s AND MIKTAR > 0", new { s = adim1 })));
            Assert.Equal(1.0, Convert.ToDouble(Cell("SELECT REVIZEMIKTAR FROM PURETIM WHERE ID = @id", new { id = ret })));
        }

        [Fact]
        public void OperationStartAndCompletionLogMovementsAndStampTheOrder()
        {
            var (uretim, _, adim1, adim2) = Order(10, 0);
            // Operator references 3 and 7 are expected to be stored as the text "3;7" on the
            // movement row.
            var body = new { Gerekce = "Plan", GerekceDeger = "", OperatorReferanslari = new[] { 3, 7 }, KullaniciId = _api.UserId };
            Ok(HttpMethod.Put, $"api/Uretim/Operasyon/{adim1}/Durum/Baslatildi", body);
            Assert.Equal(1L, Convert.ToInt64(Cell("SELECT DURUM FROM URETIM_ROTA_OPERASYON_ISTASYON WHERE ID = @id", new { id = adim1 })));
            Assert.NotEqual(DBNull.Value, Cell("SELECT BTARIH FROM URETIM WHERE ID = @id", new { id = uretim }));
            Assert.Equal("3;7", Cell("SELECT OPRTLST FROM OPRSHRKT WHERE URTREF = @u AND OPRSID = 10", new { u = uretim }));
            // Starting an operation sets the order's BTARIH but leaves ETARIH empty.
            Assert.Equal(DBNull.Value, Cell("SELECT ETARIH FROM URETIM WHERE ID = @id", new { id = uretim }));

            // All movements are backdated to 2020. The duration of the completion movement then
            // has to come out above 365 days.
            _api.Execute(W, "UPDATE OPRSHRKT SET TARIH = '2020-01-01 00:00:00.000' WHERE URTREF = @u", new { u = uretim });
            // The other operation id is passed with the completion. Step 2's movement is expected
            // with SUREGUN 0, while step 1's completion movement (ISLEM 2) holds the elapsed days.
            Ok(HttpMethod.Put, $"api/Uretim/Operasyon/{adim1}/Durum/Tamamlandi?digerUretimOperasyonIdler={adim2}", body);
            Assert.NotEqual(DBNull.Value, Cell("SELECT ETARIH FROM URETIM WHERE ID = @id", new { id = uretim }));
            var son = _api.Scalar(W, "SELECT SUREGUN FROM OPRSHRKT WHERE URTREF = @u AND OPRSID = 10 AND ISLEM = 2", new { u = uretim });
            Assert.True(Convert.ToInt32(son) > 365);
            Assert.Equal(0L, Convert.ToInt64(Cell("SELECT SUREGUN FROM OPRSHRKT WHERE URTREF = @u AND OPRSID = 20", new { u = uretim })));
        }

        [Fact]
        public void TimeAfterAWaitingMovementIsDowntime()
        {
            var (uretim, _, adim1, _) = Order(10, 0);
            var body = new { Gerekce = "", GerekceDeger = "", OperatorReferanslari = new int[0], KullaniciId = _api.UserId };
            Ok(HttpMethod.Put, $"api/Uretim/Operasyon/{adim1}/Durum/Beklemede", body);
            Ok(HttpMethod.Put, $"api/Uretim/Operasyon/{adim1}/Durum/Baslatildi", body);
            // The start movement that follows a wait is marked with GECENZAMANTURU 1, and the wait
            // movement itself is marked 0.
            Assert.Equal(1L, Convert.ToInt64(Cell("SELECT GECENZAMANTURU FROM OPRSHRKT WHERE URTREF = @u AND ISLEM = 1", new { u = uretim })));
            Assert.Equal(0L, Convert.ToInt64(Cell("SELECT GECENZAMANTURU FROM OPRSHRKT WHERE URTREF = @u AND ISLEM = 4", new { u = uretim })));
        }

        private (int malzeme, int birim) LogoMaterial(string code)
        {
            // Seeds a unit and an item in the LOGO database rather than the work one. The unit's
            // UNITSETREF of 9 is what later shows up as birimSetiId.
            int birim = _api.Insert("LOGO", "LOGO_FIRMA_001_UNITS", new { CODE = "KG-" + code, NAME = "Kilogram", UNITSETREF = 9, LINENR = (short)1, MAINUNIT = (short)1, CONVFACT1 = 1.0, CONVFACT2 = 2.0 });
            int malzeme = _api.Insert("LOGO", "LOGO_FIRMA_001_ITEMS", new { CODE = code, NAME = code + " adi", CARDTYPE = (short)1, ACTIVE = (short)0, BIRIM1REF = birim });
            return (malzeme, birim);
        }

        [Fact]
        public void FinishedProductQuantityAndMaterialAreEdited()
        {
            var (uretim, mamul, _, _) = Order(10, 0);
            var (malzeme, birim) = LogoMaterial("PROFIL");
            // The new quantity is part of the path. Changing it is also expected to set the
            // order's Mail_Durum to -1.
            Ok(HttpMethod.Patch, $"api/Uretim/Mamul/{mamul}/Miktar/12.5");
            Assert.Equal(12.5, Convert.ToDouble(Cell("SELECT MIKTAR FROM URETIMMAMUL WHERE ID = @id", new { id = mamul })));
            Assert.Equal(-1L, Convert.ToInt64(Cell("SELECT Mail_Durum FROM URETIM WHERE ID = @id", new { id = uretim })));
            // The unit id goes in the body. The product row then shows the item's code, the unit
            // code and the unit's set id.
            Ok(HttpMethod.Patch, $"api/Uretim/Mamul/{mamul}/Malzeme/{malzeme}", new { BirimId = birim });
            var row = _api.Get($"api/Uretim/{uretim}/Mamul").Single();
            Assert.Equal(malzeme, (int)row["malzemeId"]);
            Assert.Equal("PROFIL", (string)row["malzemeKodu"]);
            Assert.Equal("KG-PROFIL", (string)row["birim"]);
            Assert.Equal(birim, (int)row["birimId"]);
            Assert.Equal(9, (int)row["birimSetiId"]);
        }

        [Fact]
        public void MaterialLinesAreAddedEditedAndDeleted()
        {
            var (uretim, _, _, _) = Order(10, 0);
            var (malzeme, birim) = LogoMaterial("BOYA-X");
            var (diger, digerBirim) = LogoMaterial("ASTAR-X");
            Ok(HttpMethod.Post, $"api/Uretim/{uretim}/Detay", new { MalzemeId = malzeme, BirimId = birim, Miktar = 3.5 });
            var line = _api.Get($"api/Uretim/{uretim}")["detaylar"].Single();
            Assert.Equal("BOYA-X", (string)line["kod"]);
            Assert.Equal(3.5, (double)line["miktar"]);
            Assert.Equal("KG-BOYA-X", (string)line["birim"]);
            int detay = (int)line["id"];

            // Four separate PATCH calls change quantity, scrap, the control flag and the material.
            // A single read afterwards checks all of them.
            Ok(HttpMethod.Patch, $"api/Uretim/Detay/{detay}/Miktar/4");
            Ok(HttpMethod.Patch, $"api/Uretim/Detay/{detay}/Fire/0.5");
            Ok(HttpMethod.Patch, $"api/Uretim/Detay/{detay}/Kontrol/1");
            Ok(HttpMethod.Patch, $"api/Uretim/Detay/{detay}/Malzeme/{diger}", new { BirimId = digerBirim });
            line = _api.Get($"api/Uretim/{uretim}")["detaylar"].Single();
            Assert.Equal(4.0, (double)line["miktar"]);
            Assert.Equal(0.5, (double)line["fireMiktari"]);
            Assert.Equal(1, (int)line["kontrol"]);
            Assert.Equal("ASTAR-X", (string)line["kod"]);
            Assert.Equal(digerBirim, (int)line["birimId"]);

            // Deleting through an unrelated order id still returns success but leaves the line in
            // place. Only the owning order id removes it.
            Ok(HttpMethod.Delete, $"api/Uretim/{uretim + 1000}/Detay/{detay}");
            Assert.Single(_api.Get($"api/Uretim/{uretim}")["detaylar"]);
            Ok(HttpMethod.Delete, $"api/Uretim/{uretim}/Detay/{detay}");
            Assert.Empty(_api.Get($"api/Uretim/{uretim}")["detaylar"]);
        }
    }
}
