/*
 * Exposes shipment-control data: UretimKontrolSevkAl prepares unsaved KontrolSevkViewModel rows
 * for a production record, and Create stores a posted list of KontrolSevk rows.
 */
using Microsoft.AspNetCore.Mvc;
using SOLRETOR.URETIM3.API.Business;
using SOLRETOR.URETIM3.API.Core.Entity;
using SOLRETOR.URETIM3.API.Core.Models;
using System.Collections.Generic;
using System;
using Microsoft.AspNetCore.Authorization;
using System.Runtime.CompilerServices;

namespace SOLRETOR.URETIM3.API.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class KontrolSevkController : ControllerBase
    {
        #region Uretim Sevkleri

        [MethodImpl(MethodImplOptions.NoInlining)]
        [HttpGet("Uretim/Olustur/{uretimId}")]
        public IEnumerable<KontrolSevkViewModel> UretimKontrolSevkAl(int uretimId, [FromQuery]KontrolSevkOlusturmaTuru tur = KontrolSevkOlusturmaTuru.CerceveSevkVeTum)
        {
            // A negative uretimId throws and the exception is not caught here; tur defaults to
            // CerceveSevkVeTum when it is omitted.
            if (uretimId < 0) throw new ArgumentOutOfRangeException("UretimId");

            var kontrolSevkDb = new KontrolSevkDatabase(this.Veritabani());

            return kontrolSevkDb.UretimIleSevkBilgileriAl(uretimId, tur);
        }

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        [HttpPost]
        public IActionResult Create([FromBody]List<KontrolSevk> liste)
        {
            try
            {
                var kontrolSevkDb = new KontrolSevkDatabase(this.Veritabani());

                // The whole list goes to KontrolSevkDatabase in one Ekle call.
                kontrolSevkDb.Ekle(liste);

                return Ok();
            }
            catch(Exception Ex)
            {
                Program.LOGGER.LogError(Ex.Message);
                // The error is logged, but the 500 response carries no body, so the client does
                // not receive the message.
                return StatusCode(500);
            }
        }
    }
}
