/*
 * Read-only endpoints for Istasyon data. Each action creates an IstasyonDatabase from
 * this.Veritabani() and passes this.KullaniciId() first, followed by the caller's filters, then
 * returns the result as it comes back.
 */
using Microsoft.AspNetCore.Mvc;
using SOLRETOR.URETIM3.API.Core.Entity;
using SOLRETOR.URETIM3.API.Core.Models;
using SOLRETOR.URETIM3.API.Business;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Authorization;
using SOLRETOR.URETIM3.API.Core.Consts;
using System.Security.Claims;
using System.Runtime.CompilerServices;

namespace SOLRETOR.URETIM3.API.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    [Authorize]
    public class IstasyonController : ControllerBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        [HttpGet]
        public ActionResult<IEnumerable<Istasyon>> Get(
                [FromQuery]int? firmaNo,
                [FromQuery]string cariKod,
                [FromQuery]int? projeId,
                [FromQuery]int? uretimId)
        {
            var db = new IstasyonDatabase(this.Veritabani());

            // All filters are optional here and are passed through as-is, with no range check on
            // firmaNo.
            var istasyonlar = db.Istasyonlar(this.KullaniciId(), firmaNo, cariKod, projeId, uretimId);

            return istasyonlar;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [HttpGet("{id}/Operasyon")]
        public ActionResult<IEnumerable<IstasyonOperasyonu>> IstasyonOperasyonlari(
                        [FromRoute]int id,
                        [FromQuery, Required]int firmaNo,
                        [FromQuery]int? uretimId,
                        [FromQuery]int? projeId,
                        [FromQuery]string cariKod,
                        [FromQuery]OperasyonDurumuFlag? durumlar)
        {
            // firmaNo is required and must lie in 0–999 inclusive; for example -1 or 1000 returns
            // 400 before any database object is created.
            if (firmaNo < 0 || firmaNo > 999)
            {
                return BadRequest();
            }

            var db = new IstasyonDatabase(this.Veritabani());

            // durumlar is an optional OperasyonDurumuFlag and is passed through unchanged, along
            // with the other nullable filters.
            return db.IstasyonOperasyonlari(this.KullaniciId(), firmaNo, id, uretimId, projeId, cariKod, durumlar);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [HttpGet("{id}/Operasyon/SureciBekleyenler")]
        public ActionResult<IEnumerable<IstasyonSiradaBekleyenIsEmri>> SiradaBekleyenIsEmri(
                        [FromRoute]int id,
                        [FromQuery, Required]int firmaNo,
                        [FromQuery]int? projeId,
                        [FromQuery]string cariKod)
        {
            // The same 0–999 check on firmaNo as in IstasyonOperasyonlari.
            if (firmaNo < 0 || firmaNo > 999)
            {
                return BadRequest();
            }

            var db = new IstasyonDatabase(this.Veritabani());

            // The route segment SureciBekleyenler maps to OncekiOperasyonuBekleyenOperasyonlar;
            // uretimId and durumlar are not accepted on this route.
            var sonuc = db.OncekiOperasyonuBekleyenOperasyonlar(this.KullaniciId(), firmaNo, id, projeId, cariKod);

            return sonuc;
        }
    }
}
