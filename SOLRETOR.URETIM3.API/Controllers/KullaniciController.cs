/*
 * User endpoints: listing all users, fetching one by id, and a Giris lookup by user name and
 * password. Every Kullanici returned has Sifre blanked first. KullaniciDatabase is created without
 * arguments here, unlike the other controllers, which pass this.Veritabani().
 */
using Microsoft.AspNetCore.Mvc;
using SOLRETOR.URETIM3.API.Core.Entity;
using System.Collections.Generic;
using SOLRETOR.URETIM3.API.Business;
using Microsoft.AspNetCore.Authorization;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;

namespace SOLRETOR.URETIM3.API.Controllers
{
    [Authorize]
    [ApiController]
    [Route("api/[controller]")]
    public class KullaniciController : ControllerBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        [HttpGet()]
        public ActionResult<IEnumerable<Kullanici>> Get()
        {
            KullaniciDatabase db = new KullaniciDatabase();

            List<Kullanici> kullanicilar = db.Kullanicilar();

            // Sifre is cleared on each list item before the list is serialized.
            kullanicilar.ForEach(x => x.Sifre = string.Empty);

            return kullanicilar;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [HttpGet("{id}")]
        public ActionResult<Kullanici> Get(int id)
        {
            KullaniciDatabase db = new KullaniciDatabase();

            var kullanici = db.Kullanici(id);
            // An unknown id gives null, so there is nothing to clear and the response has no
            // value.
            if (kullanici != null) kullanici.Sifre = string.Empty;

            return kullanici;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [HttpPost("Giris")]
        public ActionResult<Kullanici> Get([FromForm, Required]string kullaniciAdi, [FromForm]string sifre)
        {
            KullaniciDatabase db = new KullaniciDatabase();

            // The credentials arrive as form fields; a missing sifre is treated as an empty
            // string, and no match gives a null result.
            var kullanici = db.KullaniciBul(kullaniciAdi, sifre ?? string.Empty);
            if (kullanici != null) kullanici.Sifre = string.Empty;

            return kullanici;
        }
    }
}
