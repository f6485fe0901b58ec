/*
 * Reads, prepares and saves KontrolForm records. Get returns a stored form by modul, formId and
 * referansId. YeniOlustur builds an unsaved KontrolFormViewModel: it fills the header from an
 * order (Siparis) or a production (Uretim) record, then fills either SevkListesi or PaketListesi
 * depending on modul. Create stamps the creator and time on the posted form and inserts it,
 * rejecting a second form for the same order in the Siparis module.
 */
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

            // A missing form gives null, which the response carries with no body.
            return db.FirstOrDefault(modul, formId, referansId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [HttpGet("Olustur/{referans}")]
        public ActionResult<KontrolFormViewModel> YeniOlustur(
                    int referans, [FromQuery, Required]KontrolFormModul modul,
                    [FromQuery]KontrolSevkOlusturmaTuru tur = KontrolSevkOlusturmaTuru.CerceveSevkVeTum)
        {
            // Zero is accepted; a negative referans throws, and the exception is not caught in
            // this action.
            if (referans < 0) throw new ArgumentOutOfRangeException("Referans");

            // All four database objects are created whatever modul is, each from its own
            // this.Veritabani() call.
            var kontrolSevkDb = new KontrolSevkDatabase(this.Veritabani());
            var siparisDb = new SOLRETORSiparisDatabase(this.Veritabani());
            var paketlemeDb = new PaketlemeDatabase(this.Veritabani());
            var uretimDb = new UretimDatabase(this.Veritabani());

            var kontrolFormVm = new KontrolFormViewModel
            {
                Modul = modul,
                ReferansId = referans
            };

            // The first stage chooses where the header comes from: both Siparis modules read the
            // order, and both Uretim modules read the production record. Any other modul throws
            // here.
            if (modul == KontrolFormModul.Siparis || modul == KontrolFormModul.SiparisPaketleme)
            {
                var siparis = siparisDb.FirstOrDefault(referans);

                // An unknown reference returns a null result rather than an error.
                if (siparis == null) return null;

                kontrolFormVm.SiparisNumarasi = siparis.SiparisNumarasi;
                kontrolFormVm.SiparisBelgeNumarasi = siparis.BelgeNumarasi;
                kontrolFormVm.SiparisTarihi = siparis.SiparisTarihi;
                kontrolFormVm.SiparisFirmasi = siparis.Cari;
                kontrolFormVm.SiparisAciklamasi = siparis.Aciklama;
            }
            else if (modul == KontrolFormModul.Uretim || modul == KontrolFormModul.UretimPaketleme)
            {
                var uretim = uretimDb.Uretim(referans);

                if (uretim == null) return null;

                kontrolFormVm.SiparisNumarasi = uretim.UretimNumarasi;
                kontrolFormVm.SiparisBelgeNumarasi = uretim.BelgeNumarasi;
                // For production records TerminTarihi fills SiparisTarihi, and the company is
                // built from code and title, e.g. CariKod "C01" and CariUnvan "ABC" give "C01 -
                // ABC".
                kontrolFormVm.SiparisTarihi = uretim.TerminTarihi;
                kontrolFormVm.SiparisFirmasi = uretim.CariKod + " - " + uretim.CariUnvan;
                kontrolFormVm.SiparisAciklamasi = uretim.Aciklama;
            }
            else
            {
                throw new InvalidOperationException(
                    string.Format("{0} desteklenmeyen bir türdür", modul));
            }

            // The second stage fills the lists: Siparis and Uretim use tur to fill SevkListesi,
            // while the two Paketleme modules fill PaketListesi and ignore tur.
            if (modul == KontrolFormModul.Siparis)
            {
                kontrolFormVm.SevkListesi.AddRange(kontrolSevkDb.SiparisIleSevkBilgileriAl(referans, tur));
            }
            else if (modul == KontrolFormModul.Uretim)
            {
                kontrolFormVm.SevkListesi.AddRange(kontrolSevkDb.UretimIleSevkBilgileriAl(referans, tur));
            }
            else if (modul == KontrolFormModul.SiparisPaketleme)
            {
                kontrolFormVm.PaketListesi.AddRange(paketlemeDb.ProjeyeTanimliPaketleriAl(referans));
            }
            else if (modul == KontrolFormModul.UretimPaketleme)
            {
                kontrolFormVm.PaketListesi.AddRange(paketlemeDb.UretimeTanimliPaketleriAl(referans));
            }
            else
            {
                throw new InvalidOperationException(
                    string.Format("{0} desteklenmeyen bir türdür", modul));
            }

            return kontrolFormVm;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [HttpPost]
        public IActionResult Create([FromBody]KontrolForm kontrolForm)
        {
            // The claim is read outside the try, but it is parsed inside, so a missing or
            // non-numeric NameIdentifier ends up as a 500 carrying the exception message.
            var nameIdentifier = User.FindFirst(x => x.Type == ClaimTypes.NameIdentifier);

            try
            {
                var kontrolFormDb = new KontrolFormDatabase(this.Veritabani());

                // The duplicate check only applies to the Siparis module and matches on
                // FormTanimId plus ReferansId; forms in other modules can repeat.
                if (kontrolForm.Modul == KontrolFormModul.Siparis)
                {
                    var kayitliForm = kontrolFormDb.FirstOrDefault(KontrolFormModul.Siparis, kontrolForm.FormTanimId, kontrolForm.ReferansId);
                    if (kayitliForm != null)
                    {
                        return StatusCode(400, new { Error = "Söz konusu sipariş için zaten kayıtlı bir kontrol formu vardır." });
                    }
                }

                // The creation time and creator are always set on the server, overwriting any
                // values the client sent.
                kontrolForm.OlusturmaTarihi = DateTime.Now;
                kontrolForm.OlusturanKullaniciId = int.Parse(nameIdentifier.Value);
                kontrolFormDb.Ekle(kontrolForm);

                return Ok();
            }
            catch (Exception e)
            {
                // Every failure is logged and its message is returned in the 500 body.
                Program.LOGGER.LogError(e.Message);
                return StatusCode(500, new { Error = e.Message });
            }
        }
    }
}
