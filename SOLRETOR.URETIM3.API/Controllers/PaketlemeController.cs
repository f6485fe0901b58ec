/*
 * Returns the packages defined for a production or for a project as TanimliPaketViewModel lists;
 * each route builds its own PaketlemeDatabase, and only the production route checks its id first.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using SOLRETOR.URETIM3.API.Business;
using SOLRETOR.URETIM3.API.Core.Models;
using SOLRETOR.URETIM3.API.Core.RequestParameters;

namespace SOLRETOR.URETIM3.API.Controllers
{
    [ApiController]
    [Authorize]
    [Route("api/[controller]")]
    public class PaketlemeController: ControllerBase
    {
        /// <summary>
        /// Üretime tanımlı paketleri listeler
        /// </summary>
        /// <param name="uretimId"></param>
        /// <returns></returns>
        [HttpGet("uretim/{uretimId}")]
        public ActionResult<List<TanimliPaketViewModel>> UretimePaketleri(int uretimId)
        {
            // Ids of zero or below are refused before any database work, so uretim/0 throws here
            // instead of running a query, and the exception leaves the action unhandled.
            if (uretimId <= 0) throw new ArgumentOutOfRangeException("ÜretimId");
            var db = new PaketlemeDatabase(this.Veritabani());
            return db.UretimeTanimliPaketleriAl(uretimId);
        }

        [HttpGet("proje/{projeId}")]
        public ActionResult<List<TanimliPaketViewModel>> ProjeUretimPaketleri(int projeId)
        {
            var db = new PaketlemeDatabase(this.Veritabani());
            return db.ProjeyeTanimliPaketleriAl(projeId);
        }
    }
}
