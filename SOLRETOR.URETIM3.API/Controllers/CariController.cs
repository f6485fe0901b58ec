/*
 * Returns the account list for one firm. On each request it builds a LOGOCariDatabase from the
 * caller's "tcaOper" claim, then passes the path's firm number and the query-string filters to
 * ToList.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using SOLRETOR.URETIM3.API.Business;
using SOLRETOR.URETIM3.API.Core.Entity;
using SOLRETOR.URETIM3.API.Core.RequestParameters;
using System.Collections.Generic;
using System.Linq;

namespace SOLRETOR.URETIM3.API.Controllers
{
    [Route("api/[controller]")]
    [Authorize]
    [ApiController]
    public class CariController : ControllerBase
    {
        [HttpGet("Firma/{firmaNo}")]
        public List<LOGOCari> Get(int firmaNo, [FromQuery] LOGOCariParametre parametre)
        {
            LOGOCariDatabase cariDatabase = new LOGOCariDatabase(this.Veritabani());

            return cariDatabase.ToList(firmaNo, parametre);
        }
    }
}
