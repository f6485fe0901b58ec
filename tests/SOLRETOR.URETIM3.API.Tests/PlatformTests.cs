/*
 * Integration tests for sign-in and token checks, the ping and version endpoints, and the user
 * endpoints. Sign-in posts credentials to api/Token and decodes the returned JWT. The version test
 * uses a client without a token. The user tests check that no password is ever returned.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Microsoft.IdentityModel.Tokens;
using Xunit;

namespace SOLRETOR.URETIM3.API.Tests
{
    [Collection("api")]
    public class PlatformTests
    {
        private readonly ApiFixture _api;

        public PlatformTests(ApiFixture api)
        {
            _api = api;
        }

        [Fact]
        public void SignInGivesTokenWithUserAndWorkCatalog()
        {
            var response = _api.Client.PostAsync("api/Token", ApiFixture.Json(new { Username = "operator", Password = "secret" })).Result;
            var token = new JwtSecurityTokenHandler().ReadJwtToken(response.Content.ReadAsStringAsync().Result);
            // sub holds the user id and tcaOper names the work catalog. The token must expire
            // within a day.
            Assert.Equal(_api.UserId.ToString(), token.Claims.First(c => c.Type == "sub").Value);
            Assert.Equal(ApiFixture.Work, token.Claims.First(c => c.Type == "tcaOper").Value);
            Assert.InRange(token.ValidTo, DateTime.UtcNow, DateTime.UtcNow.AddDays(1));

            var key = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(Core.Consts.Settings.TOKEN_SECRET_KEY));
            // The token is re-signed with the API's own secret but has no exp claim. Sent from a
            // new client that carries only this bearer token, it must still get 401, so a token
            // without expiry is refused.
            var forever = new JwtSecurityToken(claims: token.Claims.Where(c => c.Type != "exp"), signingCredentials: new SigningCredentials(key, SecurityAlgorithms.HmacSha256));
            var request = new HttpRequestMessage(HttpMethod.Get, "api/Kullanici");
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", new JwtSecurityTokenHandler().WriteToken(forever));
            Assert.Equal(HttpStatusCode.Unauthorized, _api.Factory.CreateClient().SendAsync(request).Result.StatusCode);
        }

        [Fact]
        public void SignInRejectsEmptyNameAndUnknownPassword()
        {
            // An empty name is refused with 400. A wrong password gets 500 with a message
            // containing "Bulunamad".
            var empty = _api.Client.PostAsync("api/Token", ApiFixture.Json(new { Username = "", Password = "secret" })).Result;
            Assert.Equal(HttpStatusCode.BadRequest, empty.StatusCode);
            var wrong = _api.Client.PostAsync("api/Token", ApiFixture.Json(new { Username = "operator", Password = "wrong" })).Result;
            Assert.Equal(HttpStatusCode.InternalServerError, wrong.StatusCode);
            Assert.Contains("Bulunamad", wrong.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void PingAnswers()
        {
            Assert.Equal(HttpStatusCode.OK, _api.Client.GetAsync("api/Ping").Result.StatusCode);
        }

        [Fact]
        public void VersionIsReadAndComparedWithoutSigningIn()
        {
            // Replaces every service parameter, so only the Api.Version row can supply the
            // version. The Other row holds a larger value to show the lookup goes by key.
            _api.Execute("SOLRETOR", "DELETE FROM AA_SERVICE_PARAMETERS; INSERT INTO AA_SERVICE_PARAMETERS ([Key], [Value]) VALUES ('Other', '9.9.9'), ('Api.Version', '1.4.2')");
            var anonymous = _api.Factory.CreateClient();
            Assert.Equal("1.4.2", anonymous.GetStringAsync("api/Version").Result);
            // Against 1.4.2, 1.3.10 gives true and 1.10.0 gives false, so version parts are
            // compared as numbers; as text, 1.10.0 would sort before 1.4.2.
            Assert.Equal("true", anonymous.GetStringAsync("api/Version/1.3.10").Result);
            Assert.Equal("false", anonymous.GetStringAsync("api/Version/1.10.0").Result);
        }

        [Fact]
        public void UsersAreListedWithPasswordsBlanked()
        {
            // A second user. It is listed with donemNo 2, while sifre comes back empty in the list
            // and for the single read.
            int other = _api.Insert("RMES", "KULLANICI", new { KULLANICI = "planner", SIFRE = "pw2", YETKI = "USER", FIRMANO = (short)1, DONEMNO = (short)2 });
            var users = _api.Get("api/Kullanici");
            Assert.Contains(users, u => (string)u["ad"] == "planner" && (short)u["donemNo"] == 2);
            Assert.All(users, u => Assert.Equal("", (string)u["sifre"]));
            var one = _api.Get($"api/Kullanici/{other}");
            Assert.Equal("planner", (string)one["ad"]);
            Assert.Equal("", (string)one["sifre"]);
            // An unknown user id is answered with 204 No Content.
            Assert.Equal(HttpStatusCode.NoContent, _api.Client.GetAsync("api/Kullanici/999999").Result.StatusCode);
        }

        [Fact]
        public void PasswordCheckFindsTheUser()
        {
            // Sends the credentials as form fields, not JSON.
            HttpResponseMessage Giris(string sifre) => _api.Client.PostAsync("api/Kullanici/Giris",
                new FormUrlEncodedContent(new Dictionary<string, string> { ["kullaniciAdi"] = "operator", ["sifre"] = sifre })).Result;
            var user = Newtonsoft.Json.Linq.JToken.Parse(Giris("secret").Content.ReadAsStringAsync().Result);
            Assert.Equal(_api.UserId, (int)user["id"]);
            Assert.Equal("", (string)user["sifre"]);
            // A wrong password gives 204 No Content. The same check sent as a GET with credentials
            // in the query string must not succeed.
            Assert.Equal(HttpStatusCode.NoContent, Giris("wrong").StatusCode);
            Assert.False(_api.Client.GetAsync("api/Kullanici/Giris?kullaniciAdi=operator&sifre=secret").Result.IsSuccessStatusCode);
        }
    }
}
