/*
 * Integration tests for control forms, shipment-control lines and packages. They seed production
 * orders (URETIM), sales orders (RSTSIPARIS), LOGO items with barcodes and KONTROLSEVK lines. They
 * then call the KontrolForm, KontrolSevk and Paketleme endpoints and check the returned JSON, or
 * read stored columns back through Cell. Which hand-set MODUL and Durum values each query returns
 * shows how module and type names in the URLs select lines.
 */
using System;
using System.Linq;
using System.Net;
using Xunit;

namespace SOLRETOR.URETIM3.API.Tests
{
    [Collection("api")]
    public class KontrolFormTests
    {
        private const string W = ApiFixture.Work;
        private readonly ApiFixture _api;

        public KontrolFormTests(ApiFixture api)
        {
            _api = api;
        }

        /// <summary>
        /// Runs a scalar SQL query on the work catalog, so a test can check a stored column
        /// directly instead of going through the API.
        /// </summary>
        private object Cell(string sql, object p) => _api.Scalar(W, sql, p);

        /// <summary>
        /// Inserts a production order for firm 1 with customer code 120.05 and name Musteri AS, and
        /// returns its id.
        /// </summary>
        private int Uretim(string no) => _api.Insert(W, "URETIM", new { UNO = no, BNO = "BLG-" + no, FIRMNR = "1", CRKOD = "120.05", UNVAN = "Musteri AS", UACK = "Kapi uretimi", TTARIH = new DateTime(2026, 7, 1) });

        /// <summary>A LOGO item with a barcode and a shipment line of the shipment module for it.</summary>
        private int Line(int referans, short modul, short durum, string code)
        {
            // The item and its unit-barcode row both get "869" plus the code, which is the single
            // value the line's barkodlar list should return.
            int item = _api.Insert("LOGO", "LOGO_FIRMA_001_ITEMS", new { CODE = code, NAME = code, CARDTYPE = (short)1, ACTIVE = (short)0, BARCODE = "869" + code });
            _api.Insert("LOGO", "LOGO_FIRMA_001_UNITBARCODE", new { ITEMREF = item, BARCODE = "869" + code });
            // Only MODUL, Durum and the code vary between calls. The returned item id is the
            // line's LOGICALREF and comes back as malzemeId.
            _api.Insert(W, "KONTROLSEVK", new { MODUL = modul, FORMTANIMREF = 77, UREF = referans, TUR = (short)1, LOGICALREF = item, CODE = code, NAME = code + " adi", MIKTAR = 5.0, MIKTARKONTROL = 0.0, BIRIM = "ADET", ONAY = false, Durum = durum, LOGOFirmaNumarasi = 1 });
            return item;
        }

        [Fact]
        public void FormPreparedForAProductionOrderCarriesHeaderAndLinesWithBarcodes()
        {
            int uretim = Uretim("KF-1");
            int item = Line(uretim, 4, 1, "KAPI-KOLU");
            // Same module but Durum 0. This line is returned only when tur=Iade is asked for.
            Line(uretim, 4, 0, "IADE-KOLU");
            var form = _api.Get($"api/KontrolForm/Olustur/{uretim}?modul=Uretim");
            Assert.Equal("KF-1", (string)form["siparisNumarasi"]);
            // For a production order the firm is CRKOD and UNVAN joined with " - ". For a sales
            // order, below, it is the CARI code alone.
            Assert.Equal("120.05 - Musteri AS", (string)form["siparisFirmasi"]);
            var line = form["sevkListesi"].Single();
            Assert.Equal("KAPI-KOLU", (string)line["kod"]);
            Assert.Equal(item, (int)line["malzemeId"]);
            Assert.Equal(new[] { "869KAPI-KOLU" }, line["barkodlar"].Select(b => (string)b));
            Assert.Equal("IADE-KOLU", (string)_api.Get($"api/KontrolForm/Olustur/{uretim}?modul=Uretim&tur=Iade")["sevkListesi"].Single()["kod"]);
            Assert.Equal("KAPI-KOLU", (string)_api.Get($"api/KontrolSevk/Uretim/Olustur/{uretim}")[0]["kod"]);
            // Lines of MODUL 1 and MODUL 0. With tur=Sevk the Uretim endpoint must return only the
            // MODUL 1 line, excluding both the MODUL 0 line and the earlier MODUL 4 lines.
            Line(uretim, 1, 1, "URETIM-SEVK");
            Line(uretim, 0, 1, "SIPARIS-SEVK");
            Assert.Equal("URETIM-SEVK", (string)_api.Get($"api/KontrolSevk/Uretim/Olustur/{uretim}?tur=Sevk").Single()["kod"]);
        }

        [Fact]
        public void FormPreparedForASalesOrderCarriesItsHeaderAndShipmentLines()
        {
            int siparis = _api.Insert(W, "RSTSIPARIS", new { SIPARISNO = "KFS-1", BELGENO = "BLG-KFS", CARI = "120.09", ACIKLAMA1 = "Proje siparisi", SIPARISTARIHI = new DateTime(2026, 6, 1) });
            // A MODUL 0 line, returned for modul=Siparis with tur=Sevk.
            Line(siparis, 0, 1, "SEVK-KALEM");
            var form = _api.Get($"api/KontrolForm/Olustur/{siparis}?modul=Siparis&tur=Sevk");
            Assert.Equal("KFS-1", (string)form["siparisNumarasi"]);
            Assert.Equal("120.09", (string)form["siparisFirmasi"]);
            Assert.Equal("SEVK-KALEM", (string)form["sevkListesi"].Single()["kod"]);
        }

        [Fact]
        public void SavedProductionFormReadsBackWithItsLines()
        {
            int uretim = Uretim("KF-2");
            var body = new
            {
                Modul = 1, FormTanimId = 5, ReferansId = uretim, KargoFirma = "Kargo AS", KargoNetAgirlik = 12.5,
                SevkListesi = new[] { new { Modul = 1, FormTanimRef = 5, ReferansId = uretim, LOGICALREF = 3, CODE = "PANEL", NAME = "Panel", Miktar = 2.0, KontrolMiktari = 2.0, Onay = true } }
            };
            // Posting the form also stores its SevkListesi lines in KONTROLSEVK. A non-DBNull
            // OLUS_TRH shows the creation date was filled in.
            var response = _api.Client.PostAsync("api/KontrolForm", ApiFixture.Json(body)).Result;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.NotEqual(DBNull.Value, Cell("SELECT OLUS_TRH FROM KONTROLSEVK WHERE UREF = @u AND CODE = 'PANEL'", new { u = uretim }));

            // Read back by module name, form definition 5 and production id. olusturanKullaniciId
            // must equal the posting user.
            var form = _api.Get($"api/KontrolForm/Modul/Uretim/Form/5/{uretim}");
            Assert.Equal("Kargo AS", (string)form["kargoFirma"]);
            Assert.Equal(_api.UserId, (int)form["olusturanKullaniciId"]);
            Assert.Equal("PANEL", (string)form["sevkListesi"].Single()["code"]);
            // Form definition 6 has no saved form for this order, so the answer is 204 No Content.
            Assert.Equal(HttpStatusCode.NoContent, _api.Client.GetAsync($"api/KontrolForm/Modul/Uretim/Form/6/{uretim}").Result.StatusCode);
        }

        [Fact]
        public void SecondFormForTheSameSalesOrderIsRefused()
        {
            // No RSTSIPARIS row is needed for the first post to succeed. A second post with the
            // same module, form definition and reference is refused with 400.
            var body = new { Modul = 0, FormTanimId = 8, ReferansId = 880001 };
            Assert.Equal(HttpStatusCode.OK, _api.Client.PostAsync("api/KontrolForm", ApiFixture.Json(body)).Result.StatusCode);
            Assert.Equal(HttpStatusCode.BadRequest, _api.Client.PostAsync("api/KontrolForm", ApiFixture.Json(body)).Result.StatusCode);
        }

        [Fact]
        public void PackagesAreListedAndTheirControlQuantitiesSaved()
        {
            int uretim = Uretim("KF-3");
            // A defined package of this production order in project 7301, starting with a control
            // quantity of 0.0.
            int paket = _api.Insert(W, "TANIMLIPAKET", new { MODUL = (short)0, REF = uretim, PAKETID = 31, PAKETBIRIMI = "KOLI", UretimId = uretim, ProjeId = 7301, KontrolMiktari = 0.0 });
            _api.Insert(W, "TANIMLIPAKETV2ICERIK", new { TPID = paket, ICERIK = "Mentese", ACK = "2 adet", MIKTAR = 2.0 });
            // A content row pointing at another TPID, which must not appear in this package's
            // icerikler.
            _api.Insert(W, "TANIMLIPAKETV2ICERIK", new { TPID = paket + 1000, ICERIK = "Baska", ACK = "", MIKTAR = 1.0 });

            var paketler = _api.Get($"api/Paketleme/uretim/{uretim}");
            Assert.Equal(31, (int)paketler.Single()["paketId"]);
            Assert.Equal(new[] { "Mentese" }, paketler.Single()["icerikler"].Select(i => (string)i["icerik"]));
            Assert.Equal(paket, (int)_api.Get("api/Paketleme/proje/7301").Single()["id"]);
            // The UretimPaketleme form lists the package with its unit KOLI.
            Assert.Equal("KOLI", (string)_api.Get($"api/KontrolForm/Olustur/{uretim}?modul=UretimPaketleme")["paketListesi"].Single()["paketBirimi"]);

            // A Modul 3 form whose Paketler entries write KontrolMiktari into TANIMLIPAKET: 4.0
            // for this package.
            var body = new { Modul = 3, FormTanimId = 9, ReferansId = uretim, Paketler = new[] { new { Id = paket, KontrolMiktari = 4.0 } } };
            Assert.Equal(HttpStatusCode.OK, _api.Client.PostAsync("api/KontrolForm", ApiFixture.Json(body)).Result.StatusCode);
            Assert.Equal(4.0, Convert.ToDouble(Cell("SELECT KontrolMiktari FROM TANIMLIPAKET WHERE ID = @id", new { id = paket })));

            // The second package id does not exist. The post fails with 500 and the first package
            // keeps 4.0 instead of taking 9.0, so the package updates are all-or-nothing.
            var bad = new { Modul = 3, FormTanimId = 9, ReferansId = uretim, Paketler = new[] { new { Id = paket, KontrolMiktari = 9.0 }, new { Id = paket + 5000, KontrolMiktari = 1.0 } } };
            Assert.Equal(HttpStatusCode.InternalServerError, _api.Client.PostAsync("api/KontrolForm", ApiFixture.Json(bad)).Result.StatusCode);
            Assert.Equal(4.0, Convert.ToDouble(Cell("SELECT KontrolMiktari FROM TANIMLIPAKET WHERE ID = @id", new { id = paket })));
        }

        [Fact]
        public void ShipmentLinesAreSavedWithTheirCreationDate()
        {
            int uretim = Uretim("KF-4");
            var lines = new[]
            {
                new { Modul = 1, ReferansId = uretim, LOGICALREF = 1, CODE = "A", NAME = "A", Miktar = 1.0 },
                new { Modul = 1, ReferansId = uretim, LOGICALREF = 2, CODE = "B", NAME = "B", Miktar = 3.0 }
            };
            // Lines posted as a bare array to api/KontrolSevk. Both rows must get a current
            // OLUS_TRH, which is checked by counting them.
            Assert.Equal(HttpStatusCode.OK, _api.Client.PostAsync("api/KontrolSevk", ApiFixture.Json(lines)).Result.StatusCode);
            Assert.Equal(2L, Convert.ToInt64(Cell("SELECT COUNT(*) FROM KONTROLSEVK WHERE UREF = @u AND OLUS_TRH > '2026-01-01'", new { u = uretim })));
        }
    }
}
