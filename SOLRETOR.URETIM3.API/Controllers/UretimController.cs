/*
 * Exposes production orders over authenticated HTTP routes under api/Uretim: listing and searching
 * orders, reading one order and its products, images and completed amounts, and changing statuses,
 * quantities, scrap amounts and materials. Each action builds a new database helper from
 * this.Veritabani() and passes its route, query or body values straight to it, so the controller
 * holds no state between calls. The only checks made here are the positive-ID guards on the
 * completed-amount read and the both-null test that picks the image query; write endpoints that
 * return true do so whenever the helper call returns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.CompilerServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using SOLRETOR.URETIM3.API.Business;
using SOLRETOR.URETIM3.API.Core.Entity;
using SOLRETOR.URETIM3.API.Core.Models;
using SOLRETOR.URETIM3.API.Core.RequestParameters;

namespace SOLRETOR.URETIM3.API.Controllers
{
    /// <summary>
    /// [Authorize] on the class applies to every action below, so each route needs an authenticated
    /// caller.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class UretimController : ControllerBase
    {
        /// <summary>
        /// Üretim fişlerini listeler
        /// </summary>
        /// <param name="firmaNo">Üretim fişlerinin ait olduğu firma numarası</param>
        /// <param name="operasyonlariDahilEt">True ise Üretim fişindeki tüm operasyonlar gelir, false ise sadece ilk operasyon gelir</param>
        /// <returns>Üretimlere ait üretim tarihi, fiş no, stok kodu, kaynak bilgisi ve hedef depo bilgisi gibi temel özelliklerin döndürüldüğü liste.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [HttpGet]
        public ActionResult<IEnumerable<Uretim>> Get([FromQuery] int? firmaNo, [FromQuery] bool? operasyonlariDahilEt)
        {
            UretimDatabase db = new UretimDatabase(this.Veritabani()); 
           
            // A missing operasyonlariDahilEt is treated as false, so the orders come without their
            // operations unless the caller asks for them.
            return db.Uretimler(firmaNo, operasyonlariDahilEt ?? false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [HttpGet("Siparis/{id}")]
        public ActionResult<IEnumerable<Uretim>> ProjeUretimleri(int id)
        {
            // The id from the Siparis/{id} route goes to ProjeUretimleri unchanged.
            UretimDatabase db = new UretimDatabase(this.Veritabani()); 

            // ToList turns the sequence into a List, which then converts implicitly to the
            // ActionResult return type.
            return db.ProjeUretimleri(id).ToList();
        }

        /// <summary>
        /// Date-range search, e.g. GET api/Uretim/2024-01-01/2024-01-31?firmaNo=1; every filter
        /// other than the two dates is optional and goes through as null when it is left out.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [HttpGet("{baslangicTarihi}/{bitisTarihi}")]
        public ActionResult<IEnumerable<Uretim>> Get(
            DateTime baslangicTarihi,
            DateTime bitisTarihi,
            [FromQuery] int? firmaNo,
            [FromQuery] string uretimNo,
            [FromQuery] UretimKontrolBirimi? kontrolBirimi,
            [FromQuery] string belgeNo,
            [FromQuery] string ozelKod,
            [FromQuery] string cariKod,
            [FromQuery] string siparisNo, 
            [FromQuery] string projeKodu, 
            [FromQuery] string dokumanIzlemeNo, 
            [FromQuery] UretimDurumFlag? uretimDurumlari)
        {
            var db = new UretimDatabase(this.Veritabani());

            // This is the only search here that passes the caller's kontrolBirimi on to Uretimler.
            return db.Uretimler(baslangicTarihi, bitisTarihi, firmaNo, uretimNo, kontrolBirimi, belgeNo, ozelKod, cariKod, siparisNo, projeKodu, dokumanIzlemeNo, uretimDurumlari);
        }

        /// <summary>
        /// Same filters as the date search, plus formId, but it returns process-quality control
        /// form view models through ProsesKaliteKontrolFormUretimAra.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [HttpGet("Ara/KontrolForm/ProsesKalite/{baslangicTarihi}/{bitisTarihi}")]
        public ActionResult<IEnumerable<ProsesKaliteKontrolFormUretimViewModel>> Get(DateTime baslangicTarihi,
            DateTime bitisTarihi,
            [FromQuery] int? formId,
            [FromQuery] int? firmaNo,
            [FromQuery] string uretimNo,
            [FromQuery] string belgeNo,
            [FromQuery] string ozelKod,
            [FromQuery] string cariKod,
            [FromQuery] string siparisNo,
            [FromQuery] string projeKodu,
            [FromQuery] string dokumanIzlemeNo,
            [FromQuery] UretimDurumFlag? uretimDurumlari)
        {
            var db = new UretimDatabase(this.Veritabani());

            // The sixth argument is fixed to null, in the slot where the plain date search passes
            // kontrolBirimi.
            return db.ProsesKaliteKontrolFormUretimAra(formId, baslangicTarihi, bitisTarihi, firmaNo, uretimNo, null, belgeNo, ozelKod, cariKod, siparisNo, projeKodu, dokumanIzlemeNo, uretimDurumlari);
        }

        /// <summary>
        /// Works like the {baslangicTarihi}/{bitisTarihi} search under the tarih/ prefix, but it
        /// cannot filter by control unit.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [HttpGet("tarih/{baslangicTarihi}/{bitisTarihi}")]
        public ActionResult<IEnumerable<Uretim>> TarihIleUretimler(
            DateTime baslangicTarihi,
            DateTime bitisTarihi,
            [FromQuery] int? firmaNo,
            [FromQuery] string uretimNo,
            [FromQuery] string belgeNo,
            [FromQuery] string ozelKod,
            [FromQuery] string cariKod,
            [FromQuery] string siparisNo, 
            [FromQuery] string projeKodu, 
            [FromQuery] string dokumanIzlemeNo, 
            [FromQuery] UretimDurumFlag? uretimDurumlari)
        {
            var db = new UretimDatabase(this.Veritabani()); 

            // kontrolBirimi is always null here.
            return db.Uretimler(baslangicTarihi, bitisTarihi, firmaNo, uretimNo, null, belgeNo,ozelKod,cariKod , siparisNo,  projeKodu,  dokumanIzlemeNo, uretimDurumlari);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [HttpGet("{id}")]
        public ActionResult<Uretim> Get(int id)
        {
            var db = new UretimDatabase(this.Veritabani()); 

            return db.Uretim(id);
        }
 
        /// <summary>
        /// Both id and durum come from the route, e.g. PUT api/Uretim/12/Durum/{durum}, and the
        /// result of DurumGuncelle is returned as is.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [HttpPut("{id}/Durum/{durum}")]
        public ActionResult<bool> Update([Required] int id, [Required] UretimDurum durum)
        {
            var db = new UretimDatabase(this.Veritabani()); 

            return db.DurumGuncelle(id, durum);
        }
        /// <summary>
        /// Products use their own helper, UretimMamulDatabase, and are listed by production id.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [HttpGet("{id}/Mamul")]
        public ActionResult<List<UretimMamul>> UretimMamulleri(int id)
        {
            var db = new UretimMamulDatabase(this.Veritabani()); 
            return db.ToList(id);
        }

        /// <summary>
        /// Records approved and rejected quantities for one product at the operation given by
        /// urtroyId; every value comes from the query string, not a body.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [HttpPut("Mamul/{uretimMamulId}")]
        public ActionResult UretilenMiktarGuncelle(
            int uretimMamulId, 
            [FromQuery] [Required]int urtroyId,
            [Required][FromQuery] string aciklama,
            [Required][FromQuery] double miktarOnay,
            [FromQuery] [Required]double miktarRet,
            [FromQuery]string retSebep, 
            [FromQuery]string retAciklama)
        {
            UretimMamulDatabase db = new UretimMamulDatabase(this.Veritabani());
            // The value from KullaniciId() is passed along with the quantities to
            // UretilenMiktarGuncelle.
            var kullaniciId = this.KullaniciId();

            db.UretilenMiktarGuncelle(uretimMamulId, urtroyId, aciklama, miktarOnay, miktarRet, retSebep, retAciklama, kullaniciId);
            return Ok();
        }
         
        /// <summary>
        /// The same status and the same body are applied first to the operation in the route and
        /// then to each id in digerUretimOperasyonIdler.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [HttpPut("Operasyon/{uretimOperasyonId}/Durum/{durum}")]
        public ActionResult<bool> DurumGuncelle(int uretimOperasyonId, OperasyonDurumu durum,
            [FromBody, Required]OperasyonDurumGuncelle parametre,
            [FromQuery]int[] digerUretimOperasyonIdler)
        {
            UretimOperasyonDatabase db = new UretimOperasyonDatabase(this.Veritabani());
            // Only this first call's result is returned; the loop below discards its own results.
            bool result = db.MamulOperasyonDurumGuncelle(uretimOperasyonId, durum, parametre);

            // With no extra ids the array can be null, and the check skips the loop.
            if (digerUretimOperasyonIdler != null)
            {
                foreach (int operasyonId in digerUretimOperasyonIdler)
                {
                    db.MamulOperasyonDurumGuncelle(operasyonId, durum, parametre);
                }
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [HttpGet("Mamul/{mamulId}/Operasyon/{urtroyId}/TamamlananMiktar")]
        public ActionResult<OperasyonMiktarBilgileri> OperasyonTamamlananMiktar(int mamulId, int urtroyId)
        {
            // Zero or negative ids give 400 before any database helper is created, e.g. mamulId=0
            // or urtroyId=-3.
            if (mamulId <= 0) return BadRequest();
            if (urtroyId <= 0) return BadRequest();

            var db = new ParcaliUretimDatabase(this.Veritabani());
            return db.OperasyonMiktarBilgileriAl(mamulId, urtroyId);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        [HttpGet("{uretimId}/MalzemeResim")]
        public IEnumerable<Resim> MalzemeResimleri(int uretimId,
            [FromQuery] ResimTuru? tur,
            [FromQuery]int? malzemeReferansi)
        {
            var db = new ResimDatabase(this.Veritabani());

            // When both filters are left out, images from all modules are returned; if either one
            // is given, ToList is used instead, and the other may still be null.
            if (tur == null && malzemeReferansi == null)
                return db.UretimToListTumModuller(uretimId);

            return db.ToList(uretimId, tur, malzemeReferansi);
        }

        
        /// <summary>
        /// Uretim Mamulünde yer alan miktarı günceller.
        /// </summary>
        /// <param name="mamulId">Güncellenecek olan mamülün ıd'si</param>
        /// <param name="miktar">Mamülün yeni miktarı</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [HttpPatch("Mamul/{mamulId}/Miktar/{miktar}")]
        public ActionResult<bool> UretimMamulMiktarGuncelle(int mamulId, double miktar)
        {
            UretimMamulDatabase db = new UretimMamulDatabase(this.Veritabani());
            db.MiktarGuncelle(mamulId, miktar);
            // true is returned once MiktarGuncelle returns; it does not report whether any row
            // changed.
            return true;
        }
        
        /// <summary>
        /// The new material id comes from the route and the unit id from the body's BirimId.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [HttpPatch("Mamul/{mamulId}/Malzeme/{malzemeId}")]
        public ActionResult<bool> UretimMamulMalzemeGuncelle(int mamulId, int malzemeId, [FromBody]BirimIdRequestModel body)
        {
            UretimMamulDatabase db = new UretimMamulDatabase(this.Veritabani());
            // Dereferences body, so a request that binds no body object cannot reach the update.
            db.MalzemeGuncelle(mamulId, malzemeId, body.BirimId);
            return true;
        }

        /// <summary>
        /// Uretim malzemesinin miktarını değiştirir
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [HttpPatch("Detay/{detayId}/Miktar/{miktar}")]
        public ActionResult<bool> UretimDetayMiktarGuncelle(int detayId, double miktar)
        {
            UretimDetayDatabase db = new UretimDetayDatabase(this.Veritabani());
            db.MiktarGuncelle(detayId, miktar);
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [HttpPatch("Detay/{detayId}/Fire/{miktar}")]
        public ActionResult<bool> UretimDetayFireMiktariGuncelle(int detayId, double miktar)
        {
            UretimDetayDatabase db = new UretimDetayDatabase(this.Veritabani());
            // Scrap is stored through its own method, FireMiktariGuncelle, not MiktarGuncelle, so
            // it does not replace the line's quantity.
            db.FireMiktariGuncelle(detayId, miktar);
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [HttpPost("{uretimId}/Detay")]
        public ActionResult<bool> UretimDetayMalzemeEkle(int uretimId, [FromBody]DetayMalzemeEkleDto body)
        {
            UretimDetayDatabase db = new UretimDetayDatabase(this.Veritabani());
            db.MalzemeEkle(uretimId, body);
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [HttpDelete("{uretimId}/Detay/{detayId}")]
        public ActionResult<bool> UretimDetaySil(int uretimId, int detayId)
        {
            UretimDetayDatabase db = new UretimDetayDatabase(this.Veritabani());
            // Both the production id and the detail id are passed to Sil.
            db.Sil(uretimId, detayId);
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [HttpPatch("Detay/{detayId}/Kontrol/{kontrol}")]
        public ActionResult<bool> UretimDetayKontrolGuncelle(int detayId, short kontrol)
        {
            UretimDetayDatabase db = new UretimDetayDatabase(this.Veritabani());
            db.KontrolDurumGuncelle(detayId, kontrol);
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [HttpPatch("Detay/{detayId}/Malzeme/{malzemeId}")]
        public ActionResult<bool> UretimDetayMalzemeGuncelle(int detayId, int malzemeId, [FromBody]BirimIdRequestModel body)
        {
            UretimDetayDatabase db = new UretimDetayDatabase(this.Veritabani());
            db.MalzemeGuncelle(detayId, malzemeId, body.BirimId);
            return true;
        }
    }
}
