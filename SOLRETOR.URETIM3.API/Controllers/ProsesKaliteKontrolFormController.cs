/*
 * Reads and saves process quality-control forms. It lists form definitions, lists the saved
 * records of a form for one production, fetches one form view, and stores a filled form under the
 * caller's id from GetUserId(). Every action opens a new ProsesKaliteKontrolFormDatabase.
 */
using System.Collections.Generic;
using SOLRETOR.URETIM3.API.Business;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using SOLRETOR.URETIM3.API.Core.Models;
using SOLRETOR.URETIM3.API.Core.Entity;

namespace SOLRETOR.URETIM3.API.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    [Authorize]
    public class ProsesKaliteKontrolFormController: ControllerBase
    {
        [HttpGet("kayitlar/{formId}/{uretimId}")]
        public ActionResult<List<ProsesKaliteKontrolFormKaydiViewModel>> Kayitlar(int formId, int uretimId)
        {
            var db = new ProsesKaliteKontrolFormDatabase(this.Veritabani());
            return db.Kayitlar(formId, uretimId);
        }

        [HttpGet("{formId}/{uretimId}")]
        public ActionResult<ProsesKaliteKontrolFormViewModel> Get(int formId, int uretimId, [FromQuery] int? kayitId)
        {
            var db = new ProsesKaliteKontrolFormDatabase(this.Veritabani());
            // db.Get takes uretimId before formId, which is the reverse of the route order, and
            // kayitId arrives as null when the query omits it.
            return db.Get(uretimId, formId, kayitId);
        }

        [HttpGet("tanimlar")]
        public ActionResult<List<ProsesKaliteForm>> Tanimlar()
        {
            var db = new ProsesKaliteKontrolFormDatabase(this.Veritabani());
            return db.Tanimlar();
        }

        [HttpPost]
        public ActionResult<bool> Kaydet([FromBody] ProsesKaliteKontrolFormViewModel data)
        {
            var db = new ProsesKaliteKontrolFormDatabase(this.Veritabani());
            db.Kaydet(data, this.GetUserId());
            return true;
        }
    }
}
