/*
 * Exposes read-only GET endpoints, for authorized callers, that list LOGO firms, search materials
 * within one firm using query-string filters, and list the units of one material. Each action
 * builds a fresh database helper and returns its result unchanged, so no state is kept between
 * requests.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using SOLRETOR.URETIM3.API.Business;
using SOLRETOR.URETIM3.API.Core.Entity;
using SOLRETOR.URETIM3.API.Core.Models;
using System.Collections.Generic;

namespace SOLRETOR.URETIM3.API.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class LOGOController : ControllerBase
    {
        [HttpGet("Firma")]
        public ActionResult<IEnumerable<LOGOFirma>> Firma()
        {
            var veritabani = new LOGODatabase();
            return new ActionResult<IEnumerable<LOGOFirma>>(veritabani.Firmalar());
        }

        /// <summary>
        /// firmaNo comes from the route, while the fields of the filter model are bound from the
        /// query string.
        /// </summary>
        [HttpGet("Firma/{firmaNo}/Malzeme")]
        public List<LOGOMalzemeViewModel> Malzeme(int firmaNo, [FromQuery] LogoMalzemeBulFilterModel filtre)
        {
            var veritabani = new LOGOMalzemeDatabase();
            return veritabani.MalzemeBul(firmaNo, filtre);
        }

        [HttpGet("Firma/{firmaNo}/Malzeme/{malzemeId}/Birim")]
        public List<LOGOBirim> MalzemeBirimleri(int firmaNo, int malzemeId)
        {
            var veritabani = new LOGOBirimDatabase();
            return veritabani.MalzemeIdIleBul(firmaNo, malzemeId);
        }
    }
}
