/*
 * Lists SOLRETORSiparis orders for authenticated callers in two ways. One uses a query-bound
 * SOLRETORSiparisParametre object. The other uses a date range in the route plus optional text
 * filters and a control unit in the query. Both pass the work to a new SOLRETORSiparisDatabase.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using SOLRETOR.URETIM3.API.Business;
using SOLRETOR.URETIM3.API.Core.Entity;
using SOLRETOR.URETIM3.API.Core.RequestParameters;

namespace SOLRETOR.URETIM3.API.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    [Authorize]
    public class SOLRETORSiparisController: ControllerBase
    {
        [HttpGet]
        public ActionResult<List<SOLRETORSiparis>> Get([FromQuery] [Required] SOLRETORSiparisParametre parametreler)
        {
            var db = new SOLRETORSiparisDatabase(this.Veritabani());
            return db.ToList(parametreler);
        }

        [HttpGet("{baslangicTarihi}/{bitisTarihi}")]
        public ActionResult<IEnumerable<SOLRETORSiparis>> Get(DateTime baslangicTarihi, DateTime bitisTarihi, [FromQuery] string projeKodu, [FromQuery] string projeAciklamasi, [FromQuery] string siparisNo, [FromQuery] string belgeNo, [FromQuery] UretimKontrolBirimi? kontrolBirimi)
        {
            // A missing or Yok kontrolBirimi falls back to KAT3, so kontrolBirimi.Value cannot
            // throw. For example, a request with no kontrolBirimi in the query is listed as KAT3.
            if (kontrolBirimi is null || kontrolBirimi == UretimKontrolBirimi.Yok)
            kontrolBirimi = UretimKontrolBirimi.KAT3;

            var db = new SOLRETORSiparisDatabase(this.Veritabani());
            return db.Listele(projeKodu, projeAciklamasi, siparisNo, belgeNo, baslangicTarihi, bitisTarihi, kontrolBirimi.Value);
        }
    }
}
