/*
 * Serves read-only lists of form types and form definitions, either all of them or filtered by one
 * form type. Each action builds a new database object from the caller's "tcaOper" claim, so every
 * query uses that request's claim value and no state is shared between requests.
 */
using System.Linq;
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Authorization;
using SOLRETOR.URETIM3.API.Core.Entity;
using SOLRETOR.URETIM3.API.Business;

namespace SOLRETOR.URETIM3.API.Controllers
{
    [Authorize]
    [ApiController]
    [Route("api/[controller]")]
    public class FormController : ControllerBase
    {
        [HttpGet("FormTuru")]
        public IEnumerable<FormTuru> GetFormTuru()
        {
            FormTuruDatabase formTuruDatabase = new FormTuruDatabase(this.Veritabani());

            return formTuruDatabase.ToList();
        }

        [HttpGet("FormTuru/{id}/FormTanimi")]
        public IEnumerable<FormTanimi> GetFormTuruneTanimliFormlar(int id)
        {
            FormTanimiDatabase formTanimiDatabase = new FormTanimiDatabase(this.Veritabani());

            // The route id is the only filter passed to Where.
            var formTanimlari = formTanimiDatabase.Where(id);

            return formTanimlari;
        }

        [HttpGet("FormTanimi")]
        public IEnumerable<FormTanimi> GetFormTanimlari()
        {
            FormTanimiDatabase formTanimiDatabase = new FormTanimiDatabase(this.Veritabani());

            var formTanimlari = formTanimiDatabase.ToList();

            return formTanimlari;
        }
    }
}
