/*
 * Returns operation movements filtered by query-string parameters, through a database object built
 * per request from the caller's "tcaOper" claim. The fixed route takes the place of the
 * controller-name token.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using SOLRETOR.URETIM3.API.Business;
using SOLRETOR.URETIM3.API.Core.Entity;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace SOLRETOR.URETIM3.API
{
    [Route("api/Operasyon/Hareket")]
    [ApiController]
    [Authorize]
    public class OperasyonHareketiController : ControllerBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        [HttpGet]
        public IEnumerable<OperasyonHareketi> Get([FromQuery] OperasyonHareketiParametreleri parametreler)
        {
            var database = new OperasyonHareketiDatabase(this.Veritabani());

            return database.OperasyonHareketleri(parametreler);
        }
    }
}
