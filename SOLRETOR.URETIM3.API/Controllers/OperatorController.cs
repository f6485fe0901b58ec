/*
 * Serves the operator list and a single operator by id to authenticated callers; each action
 * builds a fresh OperatorDatabase from this.Veritabani() and returns its result as the response
 * body.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using SOLRETOR.URETIM3.API.Business;
using SOLRETOR.URETIM3.API.Core.Entity;

namespace SOLRETOR.URETIM3.API.Controllers
{
    [Authorize]
    [ApiController]
    [Route("api/[controller]")]
    public class OperatorController: ControllerBase
    {
        /// <summary>
        /// Operatörleri Listeler
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public ActionResult<IEnumerable<Operator>> Get()
        {
            var db = new OperatorDatabase(this.Veritabani());
            return db.Operatorler();
        }

        /// <summary>
        /// Operatör Detay
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet("{id}")]
        public ActionResult<Operator> Get(int id)
        {
            var db = new OperatorDatabase(this.Veritabani());
            // The route id goes to db.Operator with no range check, and whatever it returns
            // becomes the response value.
            return db.Operator(id);
        }
    }
}
