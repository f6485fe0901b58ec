/*
 * Returns operation rejection reasons, either for one operation or as the ToList result for a null
 * id list.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using SOLRETOR.URETIM3.API.Business;
using SOLRETOR.URETIM3.API.Core.Entity;
using System.Collections.Generic;

namespace SOLRETOR.URETIM3.API.Controllers
{
    [Authorize]
    [Route("api/[controller]")]
    public class OperasyonRetSebepController : ControllerBase
    {
        [HttpGet]
        public List<OperasyonRetSebep> Get([FromQuery]int operasyonId)
        {
            var veritabani = new OperasyonRetSebepDatabase(this.Veritabani());
            // A missing or zero operasyonId binds as 0, so it and negative values take the
            // null-list path, and the cast selects that overload.
            if (operasyonId > 0)
                return veritabani.ToList(operasyonId);

            return veritabani.ToList((IEnumerable<int>)null);
        }
    }
}
