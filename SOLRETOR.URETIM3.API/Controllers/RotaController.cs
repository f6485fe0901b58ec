/*
 * Serves the route list and one route by id to authenticated callers; each action builds a new
 * RotaDatabase from this.Veritabani() and returns its result directly as the body.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using SOLRETOR.URETIM3.API.Business;
using SOLRETOR.URETIM3.API.Core.Entity;

namespace SOLRETOR.URETIM3.API.Controllers
{
    [ApiController]
    [Authorize]
    [Route("api/[controller]")]
    public class RotaController: ControllerBase
    {
        /// <summary>
        /// Rotaları Listeler
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public ActionResult<IEnumerable<Rota>> Get()
        {
            var db = new RotaDatabase(this.Veritabani());
            return db.Rotalar();
        }

        /// <summary>
        /// Rota Detay
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet("{id}")]
        public ActionResult<Rota> Get(int id)
        {
            var db = new RotaDatabase(this.Veritabani());
            // The route id goes to db.Rota unchecked, and whatever it returns becomes the response
            // value.
            return db.Rota(id);
        }
    }
}
