using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using SOLRETOR.URETIM3.API.Business;
using SOLRETOR.URETIM3.API.Core.Entity;
using SOLRETOR.URETIM3.API.Core.Models;
using System.Security.Claims;
using System.Runtime.CompilerServices;

namespace SOLRETOR.URETIM3.API.Controllers
{
    [Authorize]
    [ApiController]
    [Route("api/[controller]")]
    public class KontrolFormController : ControllerBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        [HttpGet("Modul/{modul}/Form/{formId}/{referansId}")]
        public KontrolForm Get(KontrolFormModul modul, int formId, int referansId)
        {
            var db = new KontrolFormDatabase(this.Veritabani());

            var kontrolForm = db.FirstOrDefault(modul, formId, referansId);

            if (kontrolForm != null) return kontrolForm;

            else return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [HttpGet("Olustur/{referans}")]
        public ActionResult<KontrolFormViewModel> YeniOlustur(
                    int referans, [FromQuery, Required]KontrolFormModul modul,
                    [FromQuery]KontrolSevkOlusturmaTuru tur = KontrolSevkOlusturmaTuru.CerceveSevkVeTum)
        {
            if (referans < 0) throw new ArgumentOutOfRangeException("Referans");

            var kontrolSevkDb = new KontrolSevkDatabase(this.Veritabani());
            var siparisDb = new SOLRETORSiparisDatabase(this.Veritabani());
            var paketlemeDb = new PaketlemeDatabase(this.Veritabani());
            var uretimDb = new UretimDatabase(this.Veritabani());

            var uretimVm = new KontrolFormViewModel
            {
                Modul = modul,
                ReferansId = referans
            };

            if (modul == KontrolFormModul.Siparis || modul == KontrolFormModul.SiparisPaketleme)
            {
                var siparis = siparisDb.FirstOrDefault(referans);

                if (siparis == null) return null;

                uretimVm.SiparisNumarasi = siparis.SiparisNumarasi;
                uretimVm.SiparisBelgeNumarasi = siparis.BelgeNumarasi;
                uretimVm.SiparisTarihi = siparis.SiparisTarihi;
                uretimVm.SiparisFirmasi = siparis.Cari;
                uretimVm.SiparisAciklamasi = siparis.Aciklama;
            }
            else if (modul == KontrolFormModul.Uretim || modul == KontrolFormModul.UretimPaketleme)
            {
                var uretim = uretimDb.Uretim(referans);

                if (uretim == null) return null;

                uretimVm.SiparisNumarasi = uretim.UretimNumarasi;
                uretimVm.SiparisBelgeNumarasi = uretim.BelgeNumarasi;
                uretimVm.SiparisTarihi = uretim.TerminTarihi;
                uretimVm.SiparisFirmasi = uretim.CariKod + " - " + uretim.CariUnvan;
                uretimVm.SiparisAciklamasi = uretim.Aciklama;
            }
            else
            {
                throw new InvalidOperationException(
                    string.Format("{0} desteklenmeyen bir türdür", modul));
            }

            if (modul == KontrolFormModul.Siparis)
            {
                uretimVm.SevkListesi.AddRange(kontrolSevkDb.SiparisIleSevkBilgileriAl(referans, tur));
            }
            else if (modul == KontrolFormModul.Uretim)
            {
                uretimVm.SevkListesi.AddRange(kontrolSevkDb.UretimIleSevkBilgileriAl(referans, tur));
            }
            else if (modul == KontrolFormModul.SiparisPaketleme)
            {
                uretimVm.PaketListesi.AddRange(paketlemeDb.ProjeyeTanimliPaketleriAl(referans));
            }
            else if (modul == KontrolFormModul.UretimPaketleme)
            {
                uretimVm.PaketListesi.AddRange(paketlemeDb.UretimeTanimliPaketleriAl(referans));
            }
            else
            {
                throw new InvalidOperationException(
                    string.Format("{0} desteklenmeyen bir türdür", modul));
            }

            return uretimVm;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [HttpPost]
        public IActionResult Create([FromBody]KontrolForm kontrolForm)
        {
            var nameIdentifier = User.FindFirst(x => x.Type == ClaimTypes.NameIdentifier);

            try
            {
                var kontrolFormDb = new KontrolFormDatabase(this.Veritabani());

                if (kontrolForm.Modul == KontrolFormModul.Siparis)
                {
                    var var = kontrolFormDb.FirstOrDefault(KontrolFormModul.Siparis, kontrolForm.FormTanimId, kontrolForm.ReferansId);
                    if (var != null)
                    {
                        return StatusCode(400, new { Error = "Söz konusu sipariş için zaten kayıtlı bir kontrol formu vardır." });
                    }
                }

                kontrolForm.OlusturmaTarihi = DateTime.Now;
                kontrolForm.OlusturanKullaniciId = int.Parse(nameIdentifier.Value);
                kontrolFormDb.Ekle(kontrolForm);

                return Ok();
            }
            catch (Exception e)
            {
                Program.LOGGER.LogError(e.Message);
                return StatusCode(500, new { Error = e.Message });
            }
        }
    }
}
