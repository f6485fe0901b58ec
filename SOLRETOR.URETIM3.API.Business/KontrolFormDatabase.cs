/*
 * Reads and inserts control forms. A form found by Id, or by module, form definition and
 * reference, comes back with its shipment-check lines loaded through KontrolSevkDatabase.
 * Inserting a form either stores its shipment lines or, for other modules, updates package control
 * quantities through PaketlemeDatabase. Both helpers use the same working database as this
 * instance.
 */
using SOLRETOR.URETIM3.API.Core.Entity;
using SOLRETOR.URETIM3.API.Core.Models;
using System.Linq;
using MsSQL = SOLRETOR.URETIM3.API.Core.MsSQL;

namespace SOLRETOR.URETIM3.API.Business
{
    public class KontrolFormDatabase : DatabaseBaseUretim
    {
        public KontrolFormDatabase(string database) : base(database) { }

        /// <summary>
        /// Returns null when no form has the Id. Otherwise it appends the lines matching the form's
        /// Modul, FormTanimId and ReferansId to SevkListesi.
        /// </summary>
        public KontrolForm FirstOrDefault(int id)
        {
            KontrolForm kontrolForm = Database.GetTable<KontrolForm>().Select().Where("Id = @id", new MsSQL.DbParameter("@id", id)).ToList().FirstOrDefault();
            if (kontrolForm == null)
                return null;
            
            KontrolSevkDatabase kontrolSevkDatabase = new KontrolSevkDatabase(UretimCalismaVeritabani);

            var sevkListesi = kontrolSevkDatabase.ToList(kontrolForm.Modul, kontrolForm.FormTanimId, kontrolForm.ReferansId);
            kontrolForm.SevkListesi.AddRange(sevkListesi);

            return kontrolForm;
        }

        /// <summary>
        /// The three values are matched against the TUR, FORMTANIMREF and UREF columns; the line
        /// loading afterwards is the same as in the Id overload.
        /// </summary>
        public KontrolForm FirstOrDefault(KontrolFormModul modul, int formTanimId, int referansId)
        {
            KontrolForm kontrolForm = Database.GetTable<KontrolForm>().Select()
                .Where("TUR = @modul", new MsSQL.DbParameter("@modul", modul))
                .Where("FORMTANIMREF = @formTanimId", new MsSQL.DbParameter("@formTanimId", formTanimId))
                .Where("UREF = @referansId", new MsSQL.DbParameter("@referansId", referansId))
                .ToList().FirstOrDefault();
            if (kontrolForm == null)
                return null;

            KontrolSevkDatabase kontrolSevkDatabase = new KontrolSevkDatabase(UretimCalismaVeritabani);

            var sevkListesi = kontrolSevkDatabase.ToList(kontrolForm.Modul, kontrolForm.FormTanimId, kontrolForm.ReferansId);
            kontrolForm.SevkListesi.AddRange(sevkListesi);

            return kontrolForm;
        }

        /// <summary>
        /// A null Aciklama is stored as empty text. If the insert reports false, the method throws
        /// and nothing else runs.
        /// </summary>
        public void Ekle(KontrolForm kontrolForm)
        {            
            kontrolForm.Aciklama = (kontrolForm.Aciklama ?? string.Empty);

            bool sonuc = Database.Insert(kontrolForm);
            if (sonuc == false)
            {
                throw new MsSQL.SqlOperationException("Kontrol form eklenemedi.", kontrolForm);
            }

            KontrolSevkDatabase kontrolSevkDatabase = new KontrolSevkDatabase(UretimCalismaVeritabani);
            PaketlemeDatabase paketlemeDatabase = new PaketlemeDatabase(UretimCalismaVeritabani);

            // Siparis and Uretim forms insert their SevkListesi; every other module passes
            // Paketler to KontrolMiktarilariniGuncelle instead.
            if (kontrolForm.Modul == KontrolFormModul.Siparis || kontrolForm.Modul == KontrolFormModul.Uretim)
            {
                kontrolSevkDatabase.Ekle(kontrolForm.SevkListesi);
            }
            else
                paketlemeDatabase.KontrolMiktarilariniGuncelle(kontrolForm.Paketler);
        }
    }
}
