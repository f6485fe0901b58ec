/*
 * Reads and updates rows of the URETIMMAMUL table, whose UREF column ties each row to a parent
 * record. After a quantity change the row is read back so that its UretimId can be passed to
 * UretimDatabase for marking. A material change resolves the parent's LOGOFirmaNumarasi and
 * fetches material and unit data from the LOGO helper classes. Recording a produced amount checks
 * that the operation row exists through UretimOperasyonDatabase and then stores the entry through
 * ParcaliUretimDatabase.
 */
using SOLRETOR.URETIM3.API.Core.Entity;
using SOLRETOR.URETIM3.API.Core.Models;
using SOLRETOR.URETIM3.API.Core.MsSQL;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SOLRETOR.URETIM3.API.Business
{
    public class UretimMamulDatabase : DatabaseBaseUretim
    {
        public UretimMamulDatabase(string database)
        : base(database)
        {

        }

        public List<UretimMamul> ToList()
        {
            return Database.GetTable<UretimMamul>().Select().ToList();
        }

        /// <summary>
        /// Returns one parent's rows in no set order.
        /// </summary>
        public List<UretimMamul> ToList(int uretimId)
        {
            return Database.GetTable<UretimMamul>()
                .Select()
                .Where("UREF = @UretimID", new DbParameter("UretimID", uretimId))
                .ToList();
        }

        /// <summary>
        /// Returns null when no row has this id.
        /// </summary>
        public UretimMamul FirstOrDefault(int id)
        {
            return Database.GetTable<UretimMamul>()
                .Select()
                .Where("Id = @Id", new DbParameter("Id", id))
                .ToList()
                .FirstOrDefault();
        }

        /// <summary>
        /// urtroyId is checked before any write, so an unknown id throws CriticalSqlResultException
        /// and records nothing. The stored entry is stamped with the local DateTime.Now.
        /// </summary>
        public void UretilenMiktarGuncelle(int uretimMamulId, int urtroyId, string aciklama, double miktarOnay, double miktarRet, string retSebep, string retAciklama, int kullaniciId)
        {
            UretimOperasyonDatabase uretimOperasyonDatabase = new UretimOperasyonDatabase(UretimCalismaVeritabani);
            var uretimRotaOperasyonIstasyonu = uretimOperasyonDatabase.FirstOrDefault(urtroyId);

            if (uretimRotaOperasyonIstasyonu == null)
                throw new CriticalSqlResultException($"Id'si '{urtroyId}' olan uretim rotasi bulunamadi.");

            ParcaliUretimDatabase parcaliUretimDatabase = new ParcaliUretimDatabase(UretimCalismaVeritabani);
            parcaliUretimDatabase.Ekle(uretimMamulId, urtroyId, System.DateTime.Now, aciklama, miktarOnay, miktarRet, retSebep, retAciklama, kullaniciId);

            // Only a positive approved amount sets HerIkiGundeBirUretim to 1. For example,
            // miktarOnay 0 with miktarRet 3 stores the entry but leaves the flag as it was.
            if (miktarOnay > 0)
            {
                string queryMamul = $"UPDATE [dbo].[URETIMMAMUL] SET [HerIkiGundeBirUretim] = 1 WHERE [ID] = {uretimMamulId}";
                Database.ExecuteNonQuery(queryMamul);
            }
        }

        public void MiktarGuncelle(int id, double yeniMiktar)
        {
            var query = "UPDATE [dbo].[URETIMMAMUL] SET [MIKTAR] = @SarfMiktar WHERE [ID] = @Id";
            var SarfMiktar = new DbParameter("SarfMiktar", yeniMiktar);
            var Id = new DbParameter("Id", id);

            Database.ExecuteNonQuery(query, SarfMiktar, Id);

            // If no row has this id, the update changes nothing, FirstOrDefault returns null, and
            // reading UretimId throws NullReferenceException.
            var uretimMamul = FirstOrDefault(id);

            UretimDatabase uretimDatabase = new UretimDatabase(UretimCalismaVeritabani);

            uretimDatabase.UretimDegistirKaydetYapilacakOlarakIsaretle(uretimMamul.UretimId);
        }

        /// <summary>
        /// Replaces the MREF, MKOD, description and unit columns but leaves MIKTAR unchanged, and
        /// unlike MiktarGuncelle it does not mark the parent.
        /// </summary>
        public void MalzemeGuncelle(int id, int malzemeId, int birimId)
        {
            UretimDatabase uretimDatabase = new UretimDatabase(UretimCalismaVeritabani);
            LOGOMalzemeDatabase logoMalzemeDatabase = new LOGOMalzemeDatabase();
            LOGOBirimDatabase logoBirimDatabase = new LOGOBirimDatabase();

            var uretimMamul = FirstOrDefault(id);

            var uretim = uretimDatabase.Uretim(uretimMamul.UretimId);

            LOGOMalzemeViewModel logoMalzeme = logoMalzemeDatabase.MalzemeBul(Int32.Parse(uretim.LOGOFirmaNumarasi), new LogoMalzemeBulFilterModel() { Id = malzemeId }).FirstOrDefault();

            // Units are fetched for the requested malzemeId itself, so this call does not depend
            // on the material lookup having found a row.
            var malzemeBirimleri = logoBirimDatabase.MalzemeIdIleBul(Int32.Parse(uretim.LOGOFirmaNumarasi), malzemeId);

            // First throws InvalidOperationException when birimId is not the LOGICALREF of any
            // unit of this material, so the update is skipped.
            LOGOBirim logoBirim = malzemeBirimleri.First(x => x.LOGICALREF == birimId);

            string query = $"UPDATE [dbo].[URETIMMAMUL] SET [MREF] = @MalzemeId, [MKOD] = @MalzemeKod, [MACK] = @MalzemeAciklama, [MACK2] = @MalzemeAciklama2, [MACK3] =  @MalzemeAciklama3, [MBRSET] = @BirimRef, [MBREF] = @BirimLREF, [MBIRIM] = @BirimKod WHERE [ID] = {id}";

            DbParameter MalzemeID = new DbParameter("MalzemeID", logoMalzeme.Id),
                MalzemeKod = new DbParameter("MalzemeKod", logoMalzeme.Kod),
                MalzemeAciklama = new DbParameter("MalzemeAciklama", logoMalzeme.Aciklama),
                MalzemeAciklama2 = new DbParameter("MalzemeAciklama2", logoMalzeme.Aciklama2 ?? string.Empty),
                MalzemeAciklama3 = new DbParameter("MalzemeAciklama3", logoMalzeme.Aciklama3 ?? string.Empty),
                BirimRef = new DbParameter("BirimRef", logoBirim.UNITSETREF),
                BirimLREF = new DbParameter("BirimLREF", logoBirim.LOGICALREF),
                BirimKod = new DbParameter("BirimKod", logoBirim.CODE);

            Database.ExecuteNonQuery(query, MalzemeID, MalzemeKod, MalzemeAciklama, MalzemeAciklama2, MalzemeAciklama3, BirimRef, BirimLREF, BirimKod);
        }
    }
}
