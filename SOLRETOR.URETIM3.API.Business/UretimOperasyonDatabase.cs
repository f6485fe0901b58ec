/*
 * Reads production route operation and station rows, and changes one operation's status so that
 * the change also reaches the production record and the operation movement log.
 * MamulOperasyonDurumGuncelle is the full path. It loads the row, calls DurumGuncelle to write
 * DURUM and pass start or finish on to UretimDatabase, then builds an OperasyonHareketi from the
 * row and the request and inserts it. The helper database objects are created on
 * UretimCalismaVeritabani for each call.
 */
using SOLRETOR.URETIM3.API.Core;
using SOLRETOR.URETIM3.API.Core.Entity;
using SOLRETOR.URETIM3.API.Core.MsSQL;
using SOLRETOR.URETIM3.API.Core.RequestParameters;
using System;
using System.Collections.Generic;
using System.Linq;


namespace SOLRETOR.URETIM3.API.Business
{
    public class UretimOperasyonDatabase : DatabaseBaseUretim
    {
        public UretimOperasyonDatabase(string database) : base(database)
        {
        }
        public List<UretimRotaOperasyonIstasyon> UretimOperasyonlari()
        {
            return Database.GetTable<UretimRotaOperasyonIstasyon>().Select().ToList();
        }
        public List<UretimRotaOperasyonIstasyon> UretimOperasyonlari(int uretimId)
        {
            // Filters on URETIM_REFERANSI, so the list holds every operation row of one
            // production.
            return Database.GetTable<UretimRotaOperasyonIstasyon>().Select().Where("URETIM_REFERANSI = @URETIM_REFERANSI", new DbParameter("URETIM_REFERANSI", uretimId)).ToList();
        }
        public UretimRotaOperasyonIstasyon FirstOrDefault(int id)
        {
            // Every row matching the ID is listed and the first one is taken, so the result is
            // null when no row matches.
            return Database.GetTable<UretimRotaOperasyonIstasyon>().Select().Where("ID = @ID", new DbParameter("ID", id)).ToList().FirstOrDefault();
        }
        public bool DurumGuncelle(int id, OperasyonDurumu durum)
        {
            string sql = @"UPDATE [URETIM_ROTA_OPERASYON_ISTASYON] SET [DURUM] = @DURUM WHERE [ID] = @ID";

            DbParameter parDurum = new DbParameter("DURUM", durum);
            DbParameter parId = new DbParameter("ID", id);

            // Returns true only when exactly one row was updated. More than one throws, and zero
            // means no row has this ID, so the read below finds nothing and the method returns
            // false.
            int rowAffected = Database.ExecuteNonQuery(sql, parDurum, parId);

            if (rowAffected > 1)
            {
                throw new CriticalSqlResultException(rowAffected, parDurum, parId);
            }

            UretimDatabase uretimDatabase = new UretimDatabase(UretimCalismaVeritabani);

            // The row is read after the update to get its production reference for the date
            // cascade.
            UretimRotaOperasyonIstasyon urtroy = FirstOrDefault(id);
            if (urtroy == null)
            {
                return rowAffected == 1;
            }
            // Only Baslatildi and Tamamlandi pass the production reference to UretimDatabase. Any
            // other status changes DURUM alone.
            if (durum == OperasyonDurumu.Baslatildi)
            {
                uretimDatabase.IlkOperasyonBaslangicindaBaslamaTarihiGuncelle(urtroy.UretimReferansi);

            }
            else if (durum == OperasyonDurumu.Tamamlandi)
            {
                uretimDatabase.TumOperasyonlarTamamlandiIseBitisTarihiniGuncelle(urtroy.UretimReferansi);
            }

            return rowAffected == 1;
        }

        public bool MamulOperasyonDurumGuncelle(int urtroyId, OperasyonDurumu durum, OperasyonDurumGuncelle parametre)
        {
            // Checked first so that a missing row raises a clear error before anything is written.
            UretimRotaOperasyonIstasyon urtroy = FirstOrDefault(urtroyId);
            if (urtroy == null)
            {
                throw new CriticalSqlResultException("URTROY kaydına ulaşılamadı, id=" + urtroyId.ToString());
            }
            bool duzenlendi = DurumGuncelle(urtroyId, durum);
            if (duzenlendi == false)
            {
                throw new CriticalSqlResultException("URTROY kaydı güncellenemedi, id=" + urtroyId.ToString());
            }

            OperasyonHareketiDatabase hareketDatabase = new OperasyonHareketiDatabase(UretimCalismaVeritabani);

            // Read before the new movement is inserted, so it is the previous movement for this
            // production, operation and sequence number.
            OperasyonHareketi sonHareketi = hareketDatabase.SonOperasyonHareketiniAl(urtroy.UretimReferansi, urtroy.OperasyonId, urtroy.OperasyonSiraNumarasi);

            OperasyonHareketi hareket = new OperasyonHareketi();
            // The cast keeps the underlying number, so each OperasyonDurumu maps to the
            // OperasyonHareketiIslem with the same value.
            hareket.Islem = (OperasyonHareketiIslem)durum;
            hareket.IslemAciklama = durum.ToString();
            hareket.Gerekce = parametre.Gerekce ?? string.Empty;
            hareket.GerekceDeger = parametre.GerekceDeger ?? string.Empty;
            hareket.KullaniciId = parametre.KullaniciId;
            hareket.OperatorId = 0;
            // Operator references are joined with semicolons, so [3, 7] becomes "3;7", while
            // OperatorId stays 0.
            hareket.OperatorIdListe = parametre.OperatorReferanslari != null ? string.Join(";", parametre.OperatorReferanslari) : string.Empty;
            hareket.RotaId = urtroy.RotaId;
            hareket.RotaNo = urtroy.RotaNumarasi;
            hareket.RotaAciklamasi = urtroy.Rota;
            hareket.OperasyonId = urtroy.OperasyonId;
            hareket.OperasyonNo = urtroy.OperasyonNumarasi;
            hareket.OperasyonAciklamasi = urtroy.Operasyon;
            hareket.OperasyonSiraNumarasi = urtroy.OperasyonSiraNumarasi;
            hareket.IstasyonId = urtroy.IstasyonId;
            hareket.IstasyonNo = urtroy.IstasyonNumarasi;
            hareket.IstasyonAciklamasi = urtroy.Istasyon;
            hareket.UretimId = urtroy.UretimReferansi;
            hareket.GecenZamanTuru = GecenZamanTuru.Calisma;
            hareket.Tarih = DateTime.Now;
            if (sonHareketi != null)
            {
                var now = DateTime.Now;
                // The time since the previous movement is split into TimeSpan parts. For example,
                // 1 day 2 h 5 min 9 s gives SureGun 1, SureSaat 2, SureDakika 5 and SureSaniye 9.
                hareket.SureGun = now.Subtract(sonHareketi.Tarih).Days;
                hareket.SureSaat = now.Subtract(sonHareketi.Tarih).Hours;
                hareket.SureDakika = now.Subtract(sonHareketi.Tarih).Minutes;
                hareket.SureSaniye = now.Subtract(sonHareketi.Tarih).Seconds;

                // If the previous movement was a wait, the time that just ended counts as waiting
                // rather than working.
                if (sonHareketi.Islem == OperasyonHareketiIslem.Beklemede)
                {
                    hareket.GecenZamanTuru = GecenZamanTuru.Bekleme;
                }
            }

            // By this point the DURUM update and any production date change have already run.
            bool eklendi = hareketDatabase.Ekle(hareket);
            if (eklendi == false)
            {
                throw new CriticalSqlResultException("URTROY kaydı için hareket eklenemedi, id=" + urtroyId.ToString());
            }

            // Every failure above throws, so this method only ever returns true.
            return true;
        }
    }
}
