/*
 * Answers any GET on api/Ping with an empty 200 response and carries no [Authorize] attribute,
 * unlike the other controllers.
 */
using Microsoft.AspNetCore.Mvc;

namespace SOLRETOR.URETIM3.API.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public class PingController: ControllerBase
    {
        /// <summary>
        /// Sunucuya ayakta haber verir
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public IActionResult Get()
        {
            return this.Ok();
        }
    }
}
