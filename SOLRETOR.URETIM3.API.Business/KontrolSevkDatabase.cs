/*
 * Reads and writes shipment-check lines in KONTROLSEVK. Lines can be read by Id, by module, form
 * definition and reference, or through the shared query for an order or a production. In the last
 * case each returned line also gets its material barcodes from LOGOMalzemeDatabase. Ekle inserts a
 * list of lines one by one.
 */
using SOLRETOR.URETIM3.API.Core.Entity;
using SOLRETOR.URETIM3.API.Core.Models;
using System.Collections.Generic;
using System.Linq;
using MsSQL = SOLRETOR.URETIM3.API.Core.MsSQL;

namespace SOLRETOR.URETIM3.API.Business
{
    public class KontrolSevkDatabase : DatabaseBaseUretim
    {
        public KontrolSevkDatabase(string database) : base(database) { }

        /// <summary>
        /// Shipment-check lines of one reference, module and Durum, under the view model's names.
        /// </summary>
        private const string SevkSatirlariSorgusu = "SELECT ID AS Id, LOGOFirmaNumarasi, MODUL AS Modul, FORMTANIMREF AS FormTanimiId, UREF AS ReferansId, TUR AS Tur, LOGICALREF AS MalzemeId, CODE AS Kod, NAME AS Aciklama, BIRIM AS Birim, MIKTAR AS Miktar, MIKTARKONTROL AS KontrolMiktari, ONAY AS Onay, EN AS En, BOY AS Boy, YUKSEKLIK AS Yukseklik, DESI AS Desi, ACK AS SatirAciklamasi FROM KONTROLSEVK WITH (NOLOCK) WHERE KONTROLSEVK.UREF = @idParam AND KONTROLSEVK.MODUL = @modul AND KONTROLSEVK.Durum = @durum";

        /// <summary>
        /// Returns the line whose Id matches, or null when none does.
        /// </summary>
        public KontrolSevk FirstOrDefault(int id)
        {
            return Database.GetTable<KontrolSevk>().Select().Where("Id = @id", new MsSQL.DbParameter("@id", id)).ToList().FirstOrDefault();
        }

        /// <summary>
        /// Returns every line matching all three values, or an empty list.
        /// </summary>
        public List<KontrolSevk> ToList(KontrolFormModul modul, int formTanimId, int referansId)
        {
            var result = Database.GetTable<KontrolSevk>().Select()
                .Where("Modul = @modul", new MsSQL.DbParameter("@modul", modul))
                .Where("FORMTANIMREF = @formTanimId", new MsSQL.DbParameter("@formTanimId", formTanimId))
                .Where("UREF = @referansId", new MsSQL.DbParameter("@referansId", referansId))
                .ToList();

            return result;
        }

        /// <summary>
        /// Iade reads Durum 0 and every other type reads Durum 1. Sevk reads the Siparis module
        /// and every other type reads Sevkiyat. The order id is matched against the line's reference (UREF).
        /// </summary>
        public List<KontrolSevkViewModel> SiparisIleSevkBilgileriAl(int siparisId, KontrolSevkOlusturmaTuru tur)
        {
            // For example, tur Iade with siparisId 42 reads lines with UREF 42, Durum 0 and MODUL
            // Sevkiyat.
            string sql = SevkSatirlariSorgusu;
            var idParam = new MsSQL.DbParameter("idParam", siparisId);
            var durum = new MsSQL.DbParameter("durum", (tur == KontrolSevkOlusturmaTuru.Iade) ? 0 : 1);
            var modul = new MsSQL.DbParameter("modul", (tur == KontrolSevkOlusturmaTuru.Sevk) ? (int) KontrolFormModul.Siparis : (int) KontrolFormModul.Sevkiyat);
            List<KontrolSevkViewModel> result = Database.Read<KontrolSevkViewModel>(sql, durum, modul, idParam);
            // Barcodes are attached to the rows after the read, before the list is returned.
            LogoSevkMiktariniBarkodlariAtar(result);
            return result;
        }

        /// <summary>
        /// Same mapping as the order variant, except that Sevk reads the Uretim module, with the
        /// production id matched against UREF.
        /// </summary>
        public List<KontrolSevkViewModel> UretimIleSevkBilgileriAl(int uretimId, KontrolSevkOlusturmaTuru tur)
        {
            string sql = SevkSatirlariSorgusu;
            var idParam = new MsSQL.DbParameter("idParam", uretimId);
            var durum = new MsSQL.DbParameter("durum", (tur == KontrolSevkOlusturmaTuru.Iade) ? 0 : 1);
            var modul = new MsSQL.DbParameter("modul", (tur == KontrolSevkOlusturmaTuru.Sevk) ? (int)KontrolFormModul.Uretim : (int)KontrolFormModul.Sevkiyat);
            List<KontrolSevkViewModel> result = Database.Read<KontrolSevkViewModel>(sql, durum, modul, idParam);
            LogoSevkMiktariniBarkodlariAtar(result);
            return result;
        }

        private void LogoSevkMiktariniBarkodlariAtar(List<KontrolSevkViewModel> sevkListesi)
        {
            // An empty list returns before any barcode database is created.
            if (sevkListesi.Count == 0)
                return;
            var BarkodVeritabani = new LOGOMalzemeDatabase();
            // Rows are grouped by company number, so each company gets one barcode request
            // carrying the material ids of its rows. For example, a company with rows for
            // materials 5 and 9 asks once for both.
            var sevkListesiFirmaNo = sevkListesi.GroupBy(x => x.LOGOFirmaNumarasi);
            foreach (var item in sevkListesiFirmaNo)
            {
                int firma = item.Key;
                var barkodlar = BarkodVeritabani.MalzemeBarkodlariniAl(firma, item.Select(x => x.MalzemeId));
                foreach (var sevk in item)
                {
                    // A material with several barcodes adds all of them; one with none leaves
                    // Barkodlar unchanged.
                    sevk.Barkodlar.AddRange(barkodlar.Where(x => x.Id == sevk.MalzemeId).Select(x => x.Barkod));
                }
            }
        }

        /// <summary>
        /// Each line gets an empty ACK in place of null and the current local time as
        /// OlusturmaTarihi before its insert. The loop throws at the first insert that reports
        /// false, after the lines ahead of it were already inserted.
        /// </summary>
        public void Ekle(List<KontrolSevk> liste)
        {
            foreach (var item in liste)
            {
                item.ACK = (item.ACK ?? string.Empty);
                item.OlusturmaTarihi = System.DateTime.Now;
                bool sonuc = Database.Insert(item);
                if (sonuc == false)
                {
                    throw new MsSQL.SqlOperationException("Kontrol ürünü / iade listesi hazırlanırken hata ile karşılaşıldı. Lütfen tekrar deneyiniz", item);
                }
            }
        }
    }
}
