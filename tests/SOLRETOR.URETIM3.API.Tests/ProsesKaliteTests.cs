/*
 * Exercises the process quality control forms from start to finish. A definition with five fields
 * is seeded through Form, read back blank, filled and posted, reopened by record id, edited and
 * posted again, and finally counted through the production search. The JObject returned by a GET
 * is changed in place and posted back, so the API's own JSON shape is what gets sent.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace SOLRETOR.URETIM3.API.Tests
{
    [Collection("api")]
    public class ProsesKaliteTests
    {
        private const string W = ApiFixture.Work;
        private readonly ApiFixture _api;

        public ProsesKaliteTests(ApiFixture api)
        {
            _api = api;
        }

        /// <summary>A form with a text, a number, an options and a photo field, in that order.</summary>
        private int Form(string name)
        {
            // Fields go in with SIRA 2, 1, 3, 4, 5. The blank form's order Not, Olcum, Renk, Foto,
            // Sabit therefore shows sorting by SIRA rather than by insertion.
            int form = _api.Insert(W, "PROSESKALITEFORM", new { ACK = name, MAMULRESIMLERINIGOSTER = true, OZELLIKLERIGORUNTULE = false });
            _api.Insert(W, "PROSESKALITEFORMALAN", new { FORMID = form, ACK = "Olcum", TUR = (short)2, VARSAYILANDEGER = "0", SIRA = (short)2, BASLANGICDEGER = 1.5m, BITISDEGER = 2.5m });
            _api.Insert(W, "PROSESKALITEFORMALAN", new { FORMID = form, ACK = "Not", TUR = (short)0, VARSAYILANDEGER = "yok", SIRA = (short)1 });
            int secenek = _api.Insert(W, "PROSESKALITEFORMALAN", new { FORMID = form, ACK = "Renk", TUR = (short)5, VARSAYILANDEGER = "", SIRA = (short)3 });
            // Kirmizi and Mavi belong to the Renk field through FORMALANID and come back as plain
            // strings in insert order.
            _api.Insert(W, "PROSESKALITEFORMALANSECENEK", new { FORMALANID = secenek, ACK = "Kirmizi" });
            _api.Insert(W, "PROSESKALITEFORMALANSECENEK", new { FORMALANID = secenek, ACK = "Mavi" });
            _api.Insert(W, "PROSESKALITEFORMALAN", new { FORMID = form, ACK = "Foto", TUR = (short)6, VARSAYILANDEGER = "", SIRA = (short)4 });
            _api.Insert(W, "PROSESKALITEFORMALAN", new { FORMID = form, ACK = "Sabit", TUR = (short)8, VARSAYILANDEGER = "", SIRA = (short)5 });
            return form;
        }

        [Fact]
        public void FormDefinitionsAreListed()
        {
            Form("Tanim formu");
            Assert.Contains(_api.Get("api/ProsesKaliteKontrolForm/tanimlar"), f => (string)f["formAdi"] == "Tanim formu" && (bool)f["mamulResimleriniGoruntule"]);
        }

        [Fact]
        public void BlankFormHasDefaultsAndOptionsInOrder()
        {
            int form = Form("Bos form");
            // 55 is a production id with no saved record, so every field shows its default value
            // and a null degerId.
            var blank = _api.Get($"api/ProsesKaliteKontrolForm/{form}/55");
            Assert.Equal("Bos form", (string)blank["formAdi"]);
            var alanlar = blank["alanVeDegerler"];
            Assert.Equal(new[] { "Not", "Olcum", "Renk", "Foto", "Sabit" }, alanlar.Select(a => (string)a["alanAciklamasi"]));
            Assert.Equal("yok", (string)alanlar[0]["deger"]);
            Assert.Equal(1.5m, (decimal)alanlar[1]["baslangicDeger"]);
            Assert.Equal(new[] { "Kirmizi", "Mavi" }, alanlar[2]["secenekler"].Select(s => (string)s));
            Assert.Empty(alanlar[3]["goruntuler"]);
            Assert.Equal(JTokenType.Null, alanlar[0]["degerId"].Type);
        }

        [Fact]
        public void EntryIsSavedEditedListedAndCounted()
        {
            int form = Form("Kayit formu");
            // The production date falls inside the month searched at the end of this test.
            int uretim = _api.Insert(W, "URETIM", new { UNO = "PK-1", FIRMNR = "1", TARIH = new DateTime(2026, 8, 5) });
            var blank = (JObject)_api.Get($"api/ProsesKaliteKontrolForm/{form}/{uretim}");
            var alanlar = blank["alanVeDegerler"];
            alanlar[0]["deger"] = "ilk not";
            alanlar[1]["deger"] = "2.1";
            alanlar[2]["deger"] = "Mavi";
            // Images are sent as Isim and Data, with the data Base64 encoded, and come back under
            // the camel-case name isim.
            alanlar[3]["goruntuler"] = new JArray(new JObject { ["Isim"] = "on.jpg", ["Data"] = Convert.ToBase64String(new byte[] { 1, 2, 3 }) });
            blank["sonuc"] = 1;
            Assert.True((bool)JToken.Parse(_api.Client.PostAsync("api/ProsesKaliteKontrolForm", ApiFixture.Json(blank)).Result.Content.ReadAsStringAsync().Result));

            // Single requires exactly one record for this form and production, and that record
            // must name the signed-in fixture user as the saver.
            var kayit = _api.Get($"api/ProsesKaliteKontrolForm/kayitlar/{form}/{uretim}").Single();
            Assert.Equal(_api.UserId, (int)kayit["kaydedenKullaniciId"]);
            Assert.Equal(1, (int)kayit["sonuc"]);
            int kayitId = (int)kayit["id"];

            var saved = (JObject)_api.Get($"api/ProsesKaliteKontrolForm/{form}/{uretim}?kayitId={kayitId}");
            var values = saved["alanVeDegerler"];
            Assert.Equal(new[] { "ilk not", "2.1", "Mavi" }, values.Take(3).Select(a => (string)a["deger"]));
            Assert.Equal("on.jpg", (string)values[3]["goruntuler"].Single()["isim"]);
            Assert.Equal(JTokenType.Null, values[4]["degerId"].Type);
            // On save, four of the five fields got a degerId, while Sabit, the fifth, kept none
            // even though it was posted with the rest.
            Assert.Equal(4, values.Count(a => a["degerId"].Type != JTokenType.Null));

            values[0]["deger"] = "duzeltildi";
            values[3]["goruntuler"] = new JArray();
            saved["sonuc"] = 0;
            // Posting the reloaded object with its ids must update the existing record. The Single
            // call below still finds just one record, now with the editor set and sonuc 0.
            Assert.True(_api.Client.PostAsync("api/ProsesKaliteKontrolForm", ApiFixture.Json(saved)).Result.IsSuccessStatusCode);
            var edited = _api.Get($"api/ProsesKaliteKontrolForm/{form}/{uretim}?kayitId={kayitId}")["alanVeDegerler"];
            Assert.Equal("duzeltildi", (string)edited[0]["deger"]);
            Assert.Empty(edited[3]["goruntuler"]);
            kayit = _api.Get($"api/ProsesKaliteKontrolForm/kayitlar/{form}/{uretim}").Single();
            Assert.Equal(_api.UserId, (int)kayit["duzenleyenKullaniciId"]);
            Assert.Equal(0, (int)kayit["sonuc"]);

            // The search reports, per production, how many records were saved for the given form:
            // 1 for form, and 0 for form + 1000, while the production itself is still listed.
            var orders = _api.Get($"api/Uretim/Ara/KontrolForm/ProsesKalite/2026-08-01/2026-08-31?formId={form}&uretimNo=PK-1");
            Assert.Equal(1, (int)orders.Single()["kayitliProsesKaliteKontrolFormAdedi"]);
            Assert.Equal(0, (int)_api.Get($"api/Uretim/Ara/KontrolForm/ProsesKalite/2026-08-01/2026-08-31?formId={form + 1000}&uretimNo=PK-1").Single()["kayitliProsesKaliteKontrolFormAdedi"]);
        }
    }
}
