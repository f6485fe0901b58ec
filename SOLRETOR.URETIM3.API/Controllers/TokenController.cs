/*
 * Issues a signed JWT for a username and password. The body is checked first, then the user is
 * looked up through KullaniciDatabase. The user's FirmaNo and DonemNo go to
 * CalismaAlaniVeritabaniBul to get tcaOper, which is stored in the claims beside mcaOper. The
 * claims are signed with HMAC-SHA256 and returned as the bare token string.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.IdentityModel.Tokens;
using SOLRETOR.URETIM3.API.Business;
using SOLRETOR.URETIM3.API.Core.Consts;
using SOLRETOR.URETIM3.API.Core.Entity;

namespace SOLRETOR.URETIM3.API.Controllers
{
    /// <summary>
    /// Open to anonymous callers because this is where a token is obtained; without
    /// [ApiController], an empty or unreadable body leaves userInfo null instead of producing an
    /// automatic 400.
    /// </summary>
    [Route("api/[controller]")]
    [AllowAnonymous]
    public class TokenController: ControllerBase
    {
        [HttpPost]
        public IActionResult Get([FromBody] UserInfo userInfo)
        {
            if (userInfo == null)
                return StatusCode(400, "Model null");
            if (string.IsNullOrWhiteSpace(userInfo.Username))
                return StatusCode(400, "Kullanıcı adı boş olamaz");
            // Only null is refused for Password, so an empty string still reaches the lookup,
            // while a whitespace-only Username is already stopped above.
            if (userInfo.Password == null)
                return StatusCode(400, "Şifre null olamaz");

            var kullaniciDB = new KullaniciDatabase();
            var calismaAlaniDB = new CalismaAlaniDatabase();

            Kullanici kullanici = null;
            try
            {
                kullanici = kullaniciDB.KullaniciBul(userInfo.Username, userInfo.Password);
            }
            catch (Exception Ex)
            {
                Program.LOGGER.LogError(Ex.Message);
                return StatusCode(500, Ex.Message);
            }

            // A null from KullaniciBul skips this block and ends at the final 500 response.
            if (kullanici != null)
            {
                // Both numbers must be positive because they are passed to
                // CalismaAlaniVeritabaniBul and written into the claims.
                if (kullanici.FirmaNo <= 0 || kullanici.DonemNo <= 0)
                {
                    return StatusCode(500, "Kullanıcı bilgileri geçersiz");
                }

                var mcaOper = calismaAlaniDB.MasterCalismaAlaniAl();
                var tcaOper = calismaAlaniDB.CalismaAlaniVeritabaniBul(kullanici.FirmaNo, kullanici.DonemNo);
                Claim[] claims = new[]
                {
                    new Claim("sub", kullanici.Id.ToString()),
                    new Claim("loginName", userInfo.Username),
                    new Claim("userName", userInfo.Username),
                    new Claim("jti", Guid.NewGuid().ToString()),
                    new Claim("firmaNo", kullanici.FirmaNo.ToString()),
                    new Claim("donemNo", kullanici.DonemNo.ToString()),
                    new Claim("mcaOper", mcaOper),
                    new Claim("tcaOper", tcaOper)
                };

                try
                {
                    // Singning Key'i oluştur
                    var key = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(Settings.TOKEN_SECRET_KEY));
                    var creds = new SigningCredentials(key, SecurityAlgorithms.HmacSha256);
                    // The token lasts 12 hours from UtcNow, so one issued at 08:00 UTC expires at
                    // 20:00 UTC; no issuer or audience is set.
                    var token = new JwtSecurityToken(claims: claims, expires: DateTime.UtcNow.AddHours(12), signingCredentials: creds);
                    var jwtString = new JwtSecurityTokenHandler().WriteToken(token);
                    return new ObjectResult(jwtString);
                }
                catch (Exception Ex)
                {
                    Program.LOGGER.LogError(Ex.Message);
                    return StatusCode(500, Ex.Message);
                }
            }

            return StatusCode(500, "Kullanıcı Bulunamadı");
        }
    }
}
