/*
 * Lists reasons, either all of them or those for one operation. Each request builds a new
 * GerekceDatabase from the caller's "tcaOper" claim.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Authorization;
using SOLRETOR.URETIM3.API.Core.Entity;
using SOLRETOR.URETIM3.API.Business;

namespace SOLRETOR.URETIM3.API.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class GerekceController : ControllerBase
    {
        [HttpGet]
        public IEnumerable<Gerekce> Get()
        {
            GerekceDatabase database = new GerekceDatabase(this.Veritabani());

            var gerekceler = database.ToList();

            return gerekceler;
        }

        /// <summary>
        /// The path segment is model-bound to GerekceIslem, and ApiController returns 400 when the
        /// segment cannot be converted.
        /// </summary>
        [HttpGet("{islem}")]
        public IEnumerable<Gerekce> Get(GerekceIslem islem)
        {
            GerekceDatabase database = new GerekceDatabase(this.Veritabani());

            var gerekceler = database.ToList(islem);

            return gerekceler;
        }
    }
}
