/*
 * Reports the stored version and checks a given version string against it. Both actions use the
 * shared DatabaseBaseUretim.MasterUretimVeritabani instead of the per-request Veritabani(), and
 * the class carries no [Authorize] attribute of its own.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using SOLRETOR.URETIM3.API.Business;
using System;
using System.Runtime.CompilerServices;

namespace SOLRETOR.URETIM3.API.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public class VersionController : ControllerBase
    {

        [MethodImpl(MethodImplOptions.NoInlining)]
        [HttpGet]
        public string Version()
        {
            VersionDatabase db = new VersionDatabase(DatabaseBaseUretim.MasterUretimVeritabani);
            return db.GetVersion();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [HttpGet("{version}")]
        public bool VersionKontrolEt(string version)
        {
            VersionDatabase db = new VersionDatabase(DatabaseBaseUretim.MasterUretimVeritabani);
            // The answer to the version check comes entirely from VersiyonKontrolEt.
            return db.VersiyonKontrolEt(version);
        }
    }
}
