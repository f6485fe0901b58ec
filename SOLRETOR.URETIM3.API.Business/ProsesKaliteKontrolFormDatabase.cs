/*
 * Reads and writes process quality-control forms for a production run: form definitions, a form's
 * fields merged with any values already saved, the list of saved records, and saving a filled
 * form. Get builds a view model from the ordered field definitions, laying stored values over
 * defaults by field id. Kaydet takes that same model back and writes it in order: first the record
 * header, then one value row per field, then the photos attached to each value row through
 * FotografEkleGuncelleSil. The record ids listed by Kayitlar are the ids that value rows carry as
 * KAYITID, so they can be passed back to Get as kayitId.
 */
using SOLRETOR.URETIM3.API.Core;
using SOLRETOR.URETIM3.API.Core.Models;
using SOLRETOR.URETIM3.API.Core.Entity;
using SOLRETOR.URETIM3.API.Core.MsSQL;
using SOLRETOR.URETIM3.API.DataAccess;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SOLRETOR.URETIM3.API.Business
{
    /// <summary>
    /// Every query goes through the Database object that the base class sets up from the database
    /// argument.
    /// </summary>
    public class ProsesKaliteKontrolFormDatabase : DatabaseBaseUretim
    {
        public ProsesKaliteKontrolFormDatabase(string database) : base(database)
        { }

        /// <summary>
        /// Proses kalite form tanımlarını getirir.
        /// Ör: Proses final kontol, proses ara kontol, proses giriş kontol, vb.
        /// </summary>
        public List<ProsesKaliteForm> Tanimlar()
        {
            // Returns every definition row, with no filter and no ordering.
            return Database.GetTable<ProsesKaliteForm>()
                .Select()
                .ToList();
        }

        /// <summary>
        /// Belirtilen form ID'isi ile formun içeriğini ve varsa daha önceden girilmiş form alan değerlerini getirir.
        /// </summary>
        public ProsesKaliteKontrolFormViewModel Get(int uretimId, int formId, int? kayitId)
        {
            if (uretimId <= 0) throw new ArgumentOutOfRangeException(nameof(uretimId));
            if (formId <= 0) throw new ArgumentOutOfRangeException(nameof(formId));
            // A null kayitId asks for a blank form. A supplied kayitId must be positive.
            if (kayitId.HasValue && kayitId.Value <= 0) throw new ArgumentOutOfRangeException(nameof(kayitId));

            var formTanimi = Database.GetTable<ProsesKaliteForm>()
                .Select()
                .Where($"Id = {formId}")
                .ToList()
                .FirstOrDefault();
            // If no definition matches formId, the call stops here before any field is read.
            if (formTanimi == null) throw new RecordNotFoundException($"Form Id: {formId} bulunamadı!");

            var data = new ProsesKaliteKontrolFormViewModel();
            // KayitId is copied as given, even when null, so that Kaydet can later tell a new
            // record from an edit.
            data.KayitId = kayitId;
            data.UretimId = uretimId;
            data.FormId = formTanimi.Id;
            data.FormAdi = formTanimi.FormAdi;
            data.MamulResimleriniGoster = formTanimi.MamulResimleriniGoruntule;
            data.OzellikleriniGoster = formTanimi.OzellikleriGoruntule;
            data.AlanVeDegerler = new List<ProsesKaliteKontrolFormAlanDegerViewModel>();

            /* Forma ait alanları getir */
            var formAlanlari = Database.GetTable<ProsesKaliteFormAlan>()
                .Select()
                .Where($"FORMID = {formTanimi.Id}")
                .ToList()
                .OrderBy(p => p.Sira)
                .ToList();

            /* Varsa, forma ait daha önceden girilmiş değerleri getir */
            var girilmisFormAlanDegerleri = new List<ProsesKaliteFormDeger>();
            // With no record id, this list stays empty and every field keeps its default value.
            if (kayitId.HasValue) 
            {
                girilmisFormAlanDegerleri = Database.GetTable<ProsesKaliteFormDeger>()
                    .Select()
                    .Where($"KAYITID = {kayitId.Value}")
                    .ToList();
            }

            foreach (var formAlan in formAlanlari)
            {
                // Values are matched to fields by field id. If several stored values share one
                // field, the first one wins.
                var girilmisFormAlan = girilmisFormAlanDegerleri.FirstOrDefault(p => p.FormAlanId == formAlan.Id);

                var alan = new ProsesKaliteKontrolFormAlanDegerViewModel();
                alan.AlanId = formAlan.Id;
                alan.AlanTuru = formAlan.Tur;
                alan.AlanAciklamasi = formAlan.AlanAdi;
                // The default is set first and is replaced below only when a stored value exists.
                alan.Deger = formAlan.VarsayilanDeger;
                alan.BaslangicDeger = formAlan.BaslangicDeger;
                alan.BitisDeger = formAlan.BitisDeger;
                alan.EkAciklama = formAlan.EkAciklama;

                /* Varsa, daha önceden girilmiş değeri dtoya koy */
                if (girilmisFormAlan != null) 
                {
                    // DegerId is filled only for fields that already have a stored value. Kaydet
                    // uses it to choose between update and insert, and the image branch below
                    // needs it to find photos.
                    alan.DegerId = girilmisFormAlan.Id;
                    alan.Deger = girilmisFormAlan.Deger;
                }

                /* Liste alanları için seçenekleri dtoya koy */
                if (alan.AlanTuru == ProsesKaliteFormAlanTuru.Secenek)
                {
                    // This runs one query for each option-type field.
                    var formAlanSecenekleri = Database.GetTable<ProsesKaliteFormAlanSecenek>()
                        .Select()
                        .Where($"FORMALANID = {alan.AlanId}")
                        .ToList();

                    // Only the option texts are passed to the client, not the option rows.
                    alan.Secenekler = formAlanSecenekleri.Select(p => p.Deger).ToList();
                }
                else if (alan.AlanTuru == ProsesKaliteFormAlanTuru.EklenebilirGoruntu)
                {
                    // Photos point at a value row's id, so a field with no saved value cannot have
                    // photos yet and gets an empty list.
                    if (alan.DegerId != null)
                    {
                        alan.Goruntuler = Database.GetTable<ProsesKaliteFormFotograf>()
                        .Select()
                        .Where($"DEGERREF = {alan.DegerId.Value}")
                        .ToList();
                    }
                    else 
                    {
                        alan.Goruntuler = new List<ProsesKaliteFormFotograf>();
                    }

                }

                // The fields are added in Sira order, so the client sees them in that order.
                data.AlanVeDegerler.Add(alan);
            }

            return data;
        }

        /// <summary>
        /// Belirtilen üretimde, belirtilen formdan girilmiş önceki değerleri ve formun sonucunu getirir.
        /// </summary>
        public List<ProsesKaliteKontrolFormKaydiViewModel> Kayitlar(int? formId, int uretimId)
        {
            if (formId.HasValue && formId.Value <= 0) throw new ArgumentOutOfRangeException(nameof(formId));
            if (uretimId <= 0) throw new ArgumentOutOfRangeException(nameof(uretimId));

            // The form filter is added as SQL text only when formId is given. For example, when
            // formId is null, the clause reads "WHERE URETIMID = @UretimId". Rows come back newest
            // first by KAYIT_TARIHI.
            string sql = $@"SELECT FK.ID AS Id, FK.KAYIT_TARIHI AS KayitTarihi, FK.KAYIT_KULID AS KaydedenKullaniciId, FK.DUZENLEME_TARIHI AS DuzenlemeTarihi, FK.DUZENLEME_KULID AS DuzenleyenKullaniciId, FK.STATUS AS Sonuc 
						FROM PROSESKALITEFORMKAYDI FK RIGHT JOIN PROSESKALITEFORM F ON FK.FORMID = F.ID WHERE {(formId.HasValue ? "F.ID = @FormId AND " : string.Empty)}
						URETIMID = @UretimId ORDER BY KAYIT_TARIHI DESC";

            var parametreler = new List<DbParameter>();
            parametreler.Add(new DbParameter("UretimId", uretimId));
            // The FormId parameter is added only when its placeholder is in the SQL.
            if (formId.HasValue) parametreler.Add(new DbParameter("FormId", formId.Value));

            return Database.Read<ProsesKaliteKontrolFormKaydiViewModel>(sql, parametreler.ToArray());
        }

        /// <summary>
        /// Belirtilen kalite formunu üretimde güncellemek/eklemek için kullanılır.
        /// </summary>
        public void Kaydet(ProsesKaliteKontrolFormViewModel form, int kullaniciId)
        {
            // This -1 is replaced in both branches below before any value row uses it.
            int formKayitId = -1;
            // A null or zero KayitId means a new record, which is the state Get leaves for a blank
            // form.
            if (!form.KayitId.HasValue || form.KayitId.Value == 0)
            {
                var formKaydi = new ProsesKaliteFormKaydi();
                formKaydi.UretimId = form.UretimId;
                formKaydi.FormId = form.FormId;
                formKaydi.KayitTarihi = DateTime.Now;
                formKaydi.KaydedenKullaniciId = kullaniciId;
                formKaydi.Status = form.Sonuc;

                // The new header id becomes the KAYITID of every value row inserted below.
                formKayitId = Database.InsertGetId(formKaydi);
            }
            else
            {
                var formKaydi = Database.GetTable<ProsesKaliteFormKaydi>()
                    .Select()
                    .Where($"Id = {form.KayitId.Value}")
                    .ToList()
                    .FirstOrDefault();
                // An edit of a record id that does not exist stops here, before any row is
                // written.
                if (formKaydi == null) throw new ArgumentException($"Id = {form.KayitId} bulunamadı!");

                formKayitId = form.KayitId.Value; /* Güncellemede formId = kayitId */

                formKaydi.DuzenleyenKullaniciId = kullaniciId;
                // The UPDATE below writes the editor id and Status from its parameters and takes
                // the edit time from the server's GETDATE().
                formKaydi.DuzenlenmeTarihi = DateTime.Now;
                var sql = "UPDATE PROSESKALITEFORMKAYDI SET DUZENLEME_KULID = @DuzenleyenKullaniciId, DUZENLEME_TARIHI = GETDATE(), STATUS = @Status WHERE ID = @Id";
                int sonuc = Database.ExecuteNonQuery(sql,
                    new DbParameter("DuzenleyenKullaniciId", kullaniciId),
                    new DbParameter("Id", formKayitId),
                    new DbParameter("Status", (short)form.Sonuc)
                );
                // If the UPDATE affects no rows, an exception is thrown before any field value is
                // touched.
                if (sonuc == 0) throw new CriticalSqlResultException("Güncelleme esnasında bilinmeyen bir hata meydana geldi!");
            }

            // ResimSec and SabitGoruntu fields are never written as values, so they get no value row on
            // insert or update.
            var alanlar = form.AlanVeDegerler.Where(p => p.AlanTuru != ProsesKaliteFormAlanTuru.ResimSec && p.AlanTuru != ProsesKaliteFormAlanTuru.SabitGoruntu);
            foreach (var formAlan in alanlar)
            {
                // A field with no DegerId, as Get returns for fields without a stored value, gets
                // a new value row. A field with a DegerId has its existing row updated.
                if (!formAlan.DegerId.HasValue || formAlan.DegerId.Value == 0)
                {
                    var formDeger = new ProsesKaliteFormDeger();
                    formDeger.KayitId = formKayitId;
                    formDeger.FormAlanId = formAlan.AlanId;
                    formDeger.Deger = formAlan.Deger;

                    // The new value row's id is what the photos of this field point to.
                    var formDegerId = Database.InsertGetId(formDeger);

                    // A null Goruntuler skips photo syncing, so stored photos are kept. An empty
                    // list deletes all of them.
                    if(formAlan.AlanTuru == ProsesKaliteFormAlanTuru.EklenebilirGoruntu && formAlan.Goruntuler != null)
                    {
                        FotografEkleGuncelleSil(formDegerId, formAlan.Goruntuler);
                    }
                }
                else
                {
                    var sql = @"UPDATE PROSESKALITEFORMDEGER SET DEGER = @Deger WHERE ID = @Id AND KAYITID = @KayitId";
                    // Matching on both ID and KAYITID means a value id that belongs to another
                    // record updates nothing. In that case the count is 0 rather than 1, and an
                    // exception is thrown.
                    bool sonuc = Database.ExecuteNonQuery(sql, new DbParameter("Deger", formAlan.Deger), new DbParameter("Id", formAlan.DegerId.Value), new DbParameter("KayitId", formKayitId)) == 1;
                    if (!sonuc) throw new CriticalSqlResultException($"Güncelleme esnasında bilinmeyen bir hata meydana geldi! (FormAlanDegerId = {formAlan.DegerId.Value})");

                    if(formAlan.AlanTuru == ProsesKaliteFormAlanTuru.EklenebilirGoruntu && formAlan.Goruntuler != null)
                    {
                        FotografEkleGuncelleSil(formAlan.DegerId.Value, formAlan.Goruntuler);
                    }
                }
            }
        }

        /// <summary>
        /// Makes the stored photos of one value row match yeniListe, comparing only by Id. Photos
        /// found in both lists are left as they are; their other fields are not updated.
        /// </summary>
        private void FotografEkleGuncelleSil(int degerRef, List<ProsesKaliteFormFotograf> yeniListe)
        {
            
            var eskiListe = Database.GetTable<ProsesKaliteFormFotograf>()
                        .Select()
                        .Where($"DEGERREF = {degerRef}")
                        .ToList();

            // A photo whose Id is not among the stored rows, such as one not yet saved, is
            // inserted.
            var eklenecek = yeniListe.Where(i => !eskiListe.Any(k => k.Id == i.Id)).ToList();
            // DegerRef is set on the caller's own objects before they are inserted.
            eklenecek.ForEach(i => i.DegerRef = degerRef);
            eklenecek.ForEach(i => Database.Insert<ProsesKaliteFormFotograf>(i));


            // For example, if the stored Ids are {5, 7} and yeniListe holds Id 5 plus one unsaved
            // photo, the unsaved photo is inserted, 7 is deleted and 5 is kept.
            var silinecek = eskiListe.Where(i => !yeniListe.Any(k => k.Id == i.Id)).ToList();
            var sql = "DELETE FROM ProsesKaliteFormFotograf WHERE Id = @Id";
            silinecek.ForEach(i => Database.ExecuteNonQuery(sql, new DbParameter("Id", i.Id)));
        }
    }
}
