/*
 * Lists OzelKod records for authenticated callers, either all of them or only those of one
 * OzelKodTip; each action opens a new OzelKodDatabase.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using SOLRETOR.URETIM3.API.Business;
using SOLRETOR.URETIM3.API.Core.Entity;

namespace SOLRETOR.URETIM3.API.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    [Authorize]
    public class OzelKodController: ControllerBase
    {
        [HttpGet]
        public ActionResult<List<OzelKod>> Get()
        {
            var db = new OzelKodDatabase(this.Veritabani());
            return db.ToList();
        }

        /// <summary>
        /// The tip segment binds to the OzelKodTip enum, by name or by number, and selects the
        /// ToList overload that filters.
        /// </summary>
        [HttpGet("{tip}")]
        public ActionResult<List<OzelKod>> Get(OzelKodTip tip)
        {
            var db = new OzelKodDatabase(this.Veritabani());
            return db.ToList(tip);
        }
    }
}
