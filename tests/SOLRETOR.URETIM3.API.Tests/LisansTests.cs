/*
 * Drives the licence endpoints in three ways: against a licence service started on a free port,
 * against a URL where nothing listens, and with a wrong key. Settings.LISANS_SERVIS_URL and
 * Stubs.Strings.CryptoDataKey are static, so each test sets what it needs instead of relying on
 * test order.
 */
using System;
using System.Net;
using SOLRETOR.URETIM3.API.Core.Consts;
using SOLRETOR.URETIM3.API.Core.Cryptography;
using SOLRETOR.URETIM3.API.Core.License;
using Newtonsoft.Json;
using Xunit;

namespace SOLRETOR.URETIM3.API.Tests
{
    [Collection("api")]
    public class LisansTests
    {
        private const string Anahtar = "anahtar=API_ANAHTARI_PLACEHOLDER";
        private readonly ApiFixture _api;

        public LisansTests(ApiFixture api)
        {
            _api = api;
            // This static key is also the one used when the stale-cache test encrypts a file by
            // hand.
            Stubs.Strings.CryptoDataKey = "key chosen by the test";
        }

        [Fact]
        public void RefusingServiceGivesNoLicenceNoCompanyNoDealerAndRefusesUpload()
        {
            int port = ApiFixture.FreePort();
            var service = LisansServisStandIn.Program.Start(port);
            Settings.LISANS_SERVIS_URL = $"http://localhost:{port}/api/";
            try
            {
                Assert.Equal("0", _api.Client.GetStringAsync($"api/Lisans/Durum/SN-1?{Anahtar}").Result);
                Assert.Equal(HttpStatusCode.NoContent, _api.Client.GetAsync($"api/Lisans/Firma/1234567890?{Anahtar}").Result.StatusCode);
                Assert.Equal("", _api.Client.GetStringAsync($"api/Lisans/Bayi/B01?{Anahtar}").Result);
                var upload = _api.Client.PostAsync($"api/Lisans?{Anahtar}", ApiFixture.Json(new { SERINO = "SN-2", FIRMA = "Test" })).Result;
                Assert.Equal("LISANS_REDDEDILDI", upload.Content.ReadAsStringAsync().Result);
            }
            finally
            {
                // Stopped in finally, so a failed assert does not leave the port bound.
                service.Stop();
            }
        }

        [Fact]
        public void WrongKeyIsRejected()
        {
            Assert.Equal(HttpStatusCode.BadRequest, _api.Client.GetAsync("api/Lisans/Durum/SN-1?anahtar=yanlis").Result.StatusCode);
        }

        [Fact]
        public void UnreachableServiceFallsBackToTheCache()
        {
            // With nothing listening on this port, every service call fails, so the answers below
            // come from the local cache alone. A serial number with no cache gives 0.
            Settings.LISANS_SERVIS_URL = $"http://localhost:{ApiFixture.FreePort()}/api/";
            Assert.Equal("0", _api.Client.GetStringAsync($"api/Lisans/Durum/SN-NONE?{Anahtar}").Result);

            new Lisans { SERINO = "SN-TRIAL", LSN = LisansConst.DENEME, TARIH = "01-01-2026" }.SaveCache();
            Assert.Equal(((int)LisansStatu.Deneme).ToString(), _api.Client.GetStringAsync($"api/Lisans/Durum/SN-TRIAL?{Anahtar}").Result);

            // LSN 30 with a date 40 days back: 40 exceeds 30, so the expected status is expired.
            new Lisans { SERINO = "SN-DAYS", LSN = "30", TARIH = DateTime.Now.AddDays(-40).ToString("dd-MM-yyyy") }.SaveCache();
            Assert.Equal(((int)LisansStatu.SuresiDolmus).ToString(), _api.Client.GetStringAsync($"api/Lisans/Durum/SN-DAYS?{Anahtar}").Result);

            var stale = new Lisans { SERINO = "SN-STALE", LSN = LisansConst.TAMAM, TARIH = "01-01-2026" };
            stale.SaveCache();
            // The cache file is written directly, at assembly folder, then CacheDir, then serial
            // number, as encrypted JSON. That way the stored last-check date is the one 16 days
            // back, and with the service unreachable the request must answer 500.
            stale.SonLisansKontrolTarihi = DateTime.Now.AddDays(-16);
            string path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(Lisans).Assembly.Location), Stubs.Strings.CacheDir, "SN-STALE");
            System.IO.File.WriteAllText(path, new PasswordManager().Encrypt(JsonConvert.SerializeObject(stale), Stubs.Strings.CryptoDataKey));
            Assert.Equal(HttpStatusCode.InternalServerError, _api.Client.GetAsync($"api/Lisans/Durum/SN-STALE?{Anahtar}").Result.StatusCode);
        }
    }
}
