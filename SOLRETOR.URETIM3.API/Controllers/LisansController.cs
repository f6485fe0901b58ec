/*
 * Serves licence lookups and licence registration through a remote licence service, and every
 * action first answers 400 when the anahtar query value differs from a fixed key. BayiAl, FirmaAl
 * and YeniLisansKaydet pass their requests on to a new LisansServis built from the configured URL.
 * LisansDurum also keeps a local cache: a successful fetch is saved, and when the service call
 * throws, the cached licence for that serial is used instead until the cache reports its time
 * limit exceeded. The licence's LSN field then decides the status, either as one of the fixed
 * constants or as a day count starting from TARIH.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using SOLRETOR.URETIM3.API.Business;
using SOLRETOR.URETIM3.API.Core.Consts;
using SOLRETOR.URETIM3.API.Core.License;
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;

namespace SOLRETOR.URETIM3.API.Controllers
{
    [Authorize]
    [Route("api/[controller]")]
    [ApiController]
    public class LisansController : ControllerBase
    {
        [HttpGet("Bayi/{kod}")]
        public async Task<ActionResult<string>> BayiAl(string kod, [Required][FromQuery]string anahtar)
        {
            if (anahtar != "API_ANAHTARI_PLACEHOLDER")
            {
                return BadRequest();
            }
            var servis = new LisansServis(Settings.LISANS_SERVIS_URL);
            return await servis.BayiXmlAsync("LISANS_SERVIS_ANAHTARI_PLACEHOLDER", kod);
        }

        [HttpGet("Firma/{vergiNo}")]
        public async Task<ActionResult<Core.Models.LisansFirmaModel>> FirmaAl(string vergiNo, [FromQuery][Required] string anahtar)
        {
            if (anahtar != "API_ANAHTARI_PLACEHOLDER")
            {
                return BadRequest();
            }
            var servis = new LisansServis(Settings.LISANS_SERVIS_URL);
            return await servis.FirmaXmlAsync("LISANS_SERVIS_ANAHTARI_PLACEHOLDER", vergiNo);
        }

        [HttpGet("Durum/{serino}")]
        public async Task<ActionResult<LisansStatu>> LisansDurum(string serino, [Required][FromQuery]string anahtar)
        {
            if (anahtar != "API_ANAHTARI_PLACEHOLDER")
            {
                return BadRequest();
            }
            var servis = new LisansServis(Settings.LISANS_SERVIS_URL);
            Lisans lisans;

            try
            {
                lisans = await servis.LisansAlXmlAsync("LISANS_SERVIS_ANAHTARI_PLACEHOLDER", serino);
                // Only a non-null result is cached, so a missing licence leaves any earlier cached
                // copy in place.
                lisans?.SaveCache();
            }
            catch (Exception ex)
            {
                Program.LOGGER.LogError(ex.ToString());
                // Any exception falls back to the cache, and a null from the cache ends in
                // LisansYok below.
                lisans = Lisans.Load(serino);

                if (lisans != null && lisans.CacheSureLimitiAsildiMi())
                {
                    Program.LOGGER.LogError(@"5 KERE LİSANS SERVİS URL'İNE ULAŞILAMADI. " + Settings.LISANS_SERVIS_URL);
                    throw new Exception("Lisans Durumu Kontrol edilirken bağlantı sorunu oluştu. Lütfen Yönetici ile iletişime geçiniz.");
                }
            }

            // No licence from the service or cache is reported as LisansYok rather than as an error.
            if (lisans == null)
            {
                return LisansStatu.LisansYok;
            }

            string res = lisans.LSN;
            switch (res)
            {
                case (LisansConst.ESKI):
                    return LisansStatu.LisansYok;
                case (LisansConst.DENEME):
                    return LisansStatu.Deneme;

                case (LisansConst.TAMAM):
                    return LisansStatu.Sinirsiz;
            }

            // Any LSN that is not one of the three constants must be a whole day count, or
            // int.Parse throws. TARIH must match dd-MM-yyyy exactly.
            int gunSayisi = int.Parse(lisans.LSN);
            DateTime tarih = DateTime.ParseExact(lisans.TARIH, "dd-MM-yyyy", null);

            // For example, LSN "30" with TARIH forty days back ends ten days ago, giving
            // SuresiDolmus. With TARIH twenty days back the result is Sureli.
            if (tarih.AddDays(gunSayisi) < DateTime.Now)
            {
                return LisansStatu.SuresiDolmus;
            }

            return LisansStatu.Sureli;
        }

        [HttpPost]
        public async Task<ActionResult<string>> YeniLisansKaydet([Required][FromQuery]string anahtar, [FromBody][Required] Lisans lisans)
        {
            if (anahtar != "API_ANAHTARI_PLACEHOLDER")
            {
                return BadRequest();
            }

            // Missing fields default to today, in the same dd-MM-yyyy format that LisansDurum
            // parses, and to a 365-day term.
            if (lisans.TARIH == null)
            {
                lisans.TARIH = DateTime.Now.ToString("dd-MM-yyyy");
            }

            if (lisans.LSN == null)
            {
                lisans.LSN = "365";
            }

            lisans.PROGRAMKODU = "PROGRAM_KODU_PLACEHOLDER";
            lisans.PROGRAM = "SOLRETOR URETIM";
            var servis = new LisansServis(Settings.LISANS_SERVIS_URL);
            var res = await servis.LisansVerXmlAsync("LISANS_SERVIS_ANAHTARI_PLACEHOLDER", lisans);
            // An LSN_EXIST reply becomes an empty string and an empty reply becomes a marker text,
            // so the caller can tell the two apart.
            if (res == "LSN_EXIST")
            {
                return string.Empty;
            }
            if (res == string.Empty)
            {
                return "hata_xml_bos_geldi";
            }
            return res;
        }
    }
}
