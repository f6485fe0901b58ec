/*
 * Lists operations and the station operations under one operation, reading through an
 * OperasyonDatabase built per request from this.Veritabani(). The list queries pass
 * this.KullaniciId() as their first argument.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using SOLRETOR.URETIM3.API.Business;
using SOLRETOR.URETIM3.API.Core.Entity;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SOLRETOR.URETIM3.API.Controllers
{
    [Route("api/[controller]")]
    [Authorize]
    [ApiController]
    public class OperasyonController : ControllerBase
    {
        /// <summary>
        /// Every filter is optional and reaches Operasyonlar as null when absent.
        /// </summary>
        [HttpGet]
        public ActionResult<IEnumerable<Operasyon>> Get([FromQuery] int? firmaNo, [FromQuery] string cariKod, [FromQuery] int? projeId)
        {
            var veritabani = new OperasyonDatabase(this.Veritabani());
            return new ActionResult<IEnumerable<Operasyon>>(veritabani.Operasyonlar(this.KullaniciId(), firmaNo, cariKod, projeId));
        }

        [HttpGet("{id}")]
        public ActionResult<Operasyon> Get(int id)
        {
            var veritabani = new OperasyonDatabase(this.Veritabani());
            return veritabani.Operasyon(id);
        }

        /// <summary>
        /// Unlike the list query, firmaNo is required here, so a request without it is rejected by
        /// model validation before this action runs.
        /// </summary>
        [HttpGet("{id}/Operasyon")]
        public ActionResult<IEnumerable<IstasyonOperasyonu>> OperasyonOperasyonlari(int id, [Required][FromQuery] int firmaNo, [FromQuery] int? projeId, [FromQuery] string cariKod)
        {
            var veritabani = new OperasyonDatabase(this.Veritabani());
            return new ActionResult<IEnumerable<IstasyonOperasyonu>>(veritabani.IstasyonOperasyonlari(this.KullaniciId(), firmaNo, id, projeId, cariKod));
        }
    }
}
