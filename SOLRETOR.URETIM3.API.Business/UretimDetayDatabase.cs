/*
 * Reads and changes rows of the URETIMDETAY table through the inherited Database helper, with each
 * row tied to a parent record by its URREF column. Adding or replacing a material first loads the
 * parent with UretimDatabase. The parent's LOGOFirmaNumarasi is parsed to an int and used to fetch
 * material and unit data from LOGOMalzemeDatabase and LOGOBirimDatabase. MalzemeEkle, Sil,
 * MiktarGuncelle and FireMiktariGuncelle finish by calling
 * UretimDegistirKaydetYapilacakOlarakIsaretle on the parent id; MalzemeGuncelle and
 * KontrolDurumGuncelle do not. Listing rows by parent also joins each row's HareketOzelKodId to
 * the code list from HareketOzelKoduDatabase in memory.
 */
using SOLRETOR.URETIM3.API.Core.Entity;
using SOLRETOR.URETIM3.API.Core.Models;
using SOLRETOR.URETIM3.API.Core.MsSQL;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SOLRETOR.URETIM3.API.Business
{
    /// <summary>
    /// The database name goes to DatabaseBaseUretim, and the inherited UretimCalismaVeritabani is
    /// passed on to every helper class this type creates.
    /// </summary>
    public class UretimDetayDatabase : DatabaseBaseUretim
    {
        public UretimDetayDatabase(string database)
        : base(database)
        {

        }

        /// <summary>
        /// Returns the first row whose ID matches, or null when none does.
        /// </summary>
        public UretimDetay IdIleBul(int id)
        {
            return Database.GetTable<UretimDetay>().Select().Where("ID = " + id.ToString()).ToList().FirstOrDefault();
        }

        /// <summary>
        /// Loads every row, with no filter and no ordering.
        /// </summary>
        public List<UretimDetay> ToList()
        {
            return Database.GetTable<UretimDetay>().Select().ToList();
        }

        /// <summary>
        /// Returns one parent's rows ordered by ID, with HareketOzelKod and HareketOzelKodAciklama
        /// filled in from the code list.
        /// </summary>
        public List<UretimDetay> ToList(int uretimId)
        {
            HareketOzelKoduDatabase hareketOzelKoduDatabase = new HareketOzelKoduDatabase(UretimCalismaVeritabani);

            // The whole code list is loaded once before the query, so each row is matched in
            // memory instead of costing one query per row.
            var hareketOzelKodlari = hareketOzelKoduDatabase.ToList();

            return Database.GetTable<UretimDetay>()
                .Select()
                .Where("URREF = @UretimID", new DbParameter("UretimID", uretimId))
                .AddString("ORDER BY ID")
                .ToList()
                .Select(x =>
                {
                    // A null or non-positive id leaves both fields as loaded. For example, id 5
                    // with no list entry whose Id is 5 sets both fields to null, while id 0 skips
                    // the lookup.
                    if (x.HareketOzelKodId.HasValue && x.HareketOzelKodId.Value > 0)
                    {
                        var hareketOzelKodu = hareketOzelKodlari.FirstOrDefault(y => y.Id == x.HareketOzelKodId.Value);

                        x.HareketOzelKod = hareketOzelKodu != null ? hareketOzelKodu.Kod : null;
                        x.HareketOzelKodAciklama = hareketOzelKodu != null ? hareketOzelKodu.Aciklama : null;
                    }

                    // The same row objects are changed and returned, so the result holds the
                    // loaded instances.
                    return x;
                })
                .ToList();
        }

        /// <summary>
        /// Adds one material row under the given parent. Both LOGO lookups end in FirstOrDefault,
        /// so an unknown MalzemeId or BirimId gives null, and the property reads below then throw
        /// NullReferenceException before any insert runs.
        /// </summary>
        public void MalzemeEkle(int uretimId, DetayMalzemeEkleDto detayMalzemeEkleDto)
        {
            UretimDatabase uretimDatabase = new UretimDatabase(UretimCalismaVeritabani);
            LOGOMalzemeDatabase logoMalzemeDatabase = new LOGOMalzemeDatabase();
            LOGOBirimDatabase logoBirimDatabase = new LOGOBirimDatabase();

            var uretim = uretimDatabase.Uretim(uretimId);

            // Int32.Parse throws FormatException when LOGOFirmaNumarasi is not integer text, and
            // the same holds for the unit lookup below.
            LOGOMalzemeViewModel logoMalzeme = logoMalzemeDatabase.MalzemeBul(Int32.Parse(uretim.LOGOFirmaNumarasi), new LogoMalzemeBulFilterModel() { Id = detayMalzemeEkleDto.MalzemeId }).FirstOrDefault();

            // The unit is found by BirimId alone. MalzemeGuncelle instead picks the unit from the
            // chosen material's own unit list.
            LOGOBirim logoBirim = logoBirimDatabase.BirimleriAl(Int32.Parse(uretim.LOGOFirmaNumarasi), new int[] { detayMalzemeEkleDto.BirimId }).FirstOrDefault();

            // MIKTAR takes the DTO's Miktar, AMBAR takes the parent's LOGOAmbar, URREF takes the
            // parent id, and KONTROL starts at 0 for each new row.
            string query = "INSERT INTO [dbo].[URETIMDETAY] ([MalzemeID], [KOD], [ACK], [ACK2], [ACK3],[MIKTAR],[BIRIM],[MalzemeBirimKod1Carpan], [MalzemeBirimKod2Carpan], [MalzemeBirimRef],[BREF],[AMBAR], [URREF], [KONTROL], [MalzemeTipKod] )VALUES (@MalzemeID, @MalzemeKod, @MalzemeAciklama, @MalzemeAciklama2, @MalzemeAciklama3, @SarfMiktar, @MalzemeBirimKod1, @MalzemeBirimKod1Carpan, @MalzemeBirimKod2Carpan, @MalzemeBirimRef, @MalzemeBirimLREF, @AmbarKod, @UretimId, 0, @MalzemeTipKod )";

            // Null second and third descriptions are stored as empty strings, while the first
            // description is passed unchanged.
            DbParameter MalzemeID = new DbParameter("MalzemeID", logoMalzeme.Id),
                MalzemeKod = new DbParameter("MalzemeKod", logoMalzeme.Kod),
                MalzemeAciklama = new DbParameter("MalzemeAciklama", logoMalzeme.Aciklama),
                MalzemeAciklama2 = new DbParameter("MalzemeAciklama2", logoMalzeme.Aciklama2 ?? string.Empty),
                MalzemeAciklama3 = new DbParameter("MalzemeAciklama3", logoMalzeme.Aciklama3 ?? string.Empty),
                SarfMiktar = new DbParameter("SarfMiktar", detayMalzemeEkleDto.Miktar),
                MalzemeBirimKod1 = new DbParameter("MalzemeBirimKod1", logoBirim.CODE),
                MalzemeBirimKod1Carpan = new DbParameter("MalzemeBirimKod1Carpan", logoBirim.CONVFACT1),
                MalzemeBirimKod2Carpan = new DbParameter("MalzemeBirimKod2Carpan", logoBirim.CONVFACT2),
                AmbarKod = new DbParameter("AmbarKod", uretim.LOGOAmbar),
                UretimId = new DbParameter("UretimId", uretimId),
                MalzemeBirimRef = new DbParameter("MalzemeBirimRef", logoBirim.UNITSETREF),
                MalzemeBirimLREF = new DbParameter("MalzemeBirimLREF", logoBirim.LOGICALREF),
                MalzemeTipKod = new DbParameter("MalzemeTipKod", logoMalzeme.Izleme),
                MalzemeCinsKod = new DbParameter("MalzemeCinsKod", logoMalzeme.Tur);

            Database.ExecuteNonQuery(query, MalzemeID, MalzemeKod, MalzemeAciklama, MalzemeAciklama2, MalzemeAciklama3, SarfMiktar, MalzemeBirimKod1, MalzemeBirimKod1Carpan, MalzemeBirimKod2Carpan, MalzemeBirimRef, MalzemeBirimLREF, AmbarKod, UretimId, MalzemeTipKod, MalzemeCinsKod);

            // The parent is marked only after the insert has run.
            uretimDatabase.UretimDegistirKaydetYapilacakOlarakIsaretle(uretimId);
        }

        /// <summary>
        /// Deletes only when the parent id and the row id both match, so a row belonging to another
        /// parent stays in place. The parent is marked even when nothing was deleted.
        /// </summary>
        public void Sil(int uretimId, int detayId)
        {
            var query = $"DELETE [dbo].[URETIMDETAY] WHERE [URREF] = {uretimId} AND [ID] = {detayId}";
            Database.ExecuteNonQuery(query);

            UretimDatabase uretimDatabase = new UretimDatabase(UretimCalismaVeritabani);
            uretimDatabase.UretimDegistirKaydetYapilacakOlarakIsaretle(uretimId);
        }

        public void MiktarGuncelle(int id, double yeniMiktar)
        {
            string query = "UPDATE [dbo].[URETIMDETAY] SET [MIKTAR] = @SarfMiktar WHERE [ID] = @Id";
            var SarfMiktar = new DbParameter("SarfMiktar", yeniMiktar);
            var Id = new DbParameter("Id", id);

            Database.ExecuteNonQuery(query, SarfMiktar, Id);

            // The row is read back only to learn its parent. If no row has this id, the update
            // changes nothing, the lookup returns null, and reading UretimId throws
            // NullReferenceException.
            var uretimDetay = IdIleBul(id);

            UretimDatabase uretimDatabase = new UretimDatabase(UretimCalismaVeritabani);

            uretimDatabase.UretimDegistirKaydetYapilacakOlarakIsaretle(uretimDetay.UretimId);
        }

        /// <summary>
        /// Follows the same steps as MiktarGuncelle but writes FIREM instead of MIKTAR.
        /// </summary>
        public void FireMiktariGuncelle(int id, double fireMiktari)
        {
            string query = "UPDATE [dbo].[URETIMDETAY] SET [FIREM] = @FireMiktar WHERE [ID] = @Id";
            var FireMiktar = new DbParameter("FireMiktar", fireMiktari);
            var Id = new DbParameter("Id", id);

            Database.ExecuteNonQuery(query, FireMiktar, Id);

            var uretimDetay = IdIleBul(id);

            UretimDatabase uretimDatabase = new UretimDatabase(UretimCalismaVeritabani);

            uretimDatabase.UretimDegistirKaydetYapilacakOlarakIsaretle(uretimDetay.UretimId);
        }

        /// <summary>
        /// Replaces the material and unit columns of an existing row. MIKTAR, FIREM, AMBAR, KONTROL
        /// and both conversion-factor columns keep their stored values.
        /// </summary>
        public void MalzemeGuncelle(int id, int malzemeId, int birimId)
        {
            UretimDatabase uretimDatabase = new UretimDatabase(UretimCalismaVeritabani);
            LOGOMalzemeDatabase logoMalzemeDatabase = new LOGOMalzemeDatabase();
            LOGOBirimDatabase logoBirimDatabase = new LOGOBirimDatabase();

            var uretimDetay = IdIleBul(id);

            var uretim = uretimDatabase.Uretim(uretimDetay.UretimId);

            LOGOMalzemeViewModel logoMalzeme = logoMalzemeDatabase.MalzemeBul(Int32.Parse(uretim.LOGOFirmaNumarasi), new LogoMalzemeBulFilterModel() { Id = malzemeId }).FirstOrDefault();

            // The unit list is fetched for the found material's Id, so a null material throws here
            // before any unit check.
            var malzemeBirimleri = logoBirimDatabase.MalzemeIdIleBul(Int32.Parse(uretim.LOGOFirmaNumarasi), logoMalzeme.Id);

            // First throws InvalidOperationException when birimId is not the LOGICALREF of any
            // unit of this material, so nothing is updated.
            LOGOBirim logoBirim = malzemeBirimleri.First(x => x.LOGICALREF == birimId);

            string query = $"UPDATE [dbo].[URETIMDETAY] SET [MalzemeID] = @MalzemeId, [KOD] = @MalzemeKod, [ACK] = @MalzemeAciklama, [ACK2] = @MalzemeAciklama2, [ACK3] =  @MalzemeAciklama3, [MalzemeBirimRef] = @MalzemeBirimRef, [BREF] = @MalzemeBirimLREF, [BIRIM] = @MalzemeBirimKod1 WHERE [ID] = {id}";

            DbParameter MalzemeID = new DbParameter("MalzemeID", logoMalzeme.Id),
                MalzemeKod = new DbParameter("MalzemeKod", logoMalzeme.Kod),
                MalzemeAciklama = new DbParameter("MalzemeAciklama", logoMalzeme.Aciklama),
                MalzemeAciklama2 = new DbParameter("MalzemeAciklama2", logoMalzeme.Aciklama2 ?? string.Empty),
                MalzemeAciklama3 = new DbParameter("MalzemeAciklama3", logoMalzeme.Aciklama3 ?? string.Empty),
                MalzemeBirimRef = new DbParameter("MalzemeBirimRef", logoBirim.UNITSETREF),
                MalzemeBirimLREF = new DbParameter("MalzemeBirimLREF", logoBirim.LOGICALREF),
                MalzemeBirimKod1 = new DbParameter("MalzemeBirimKod1", logoBirim.CODE);

            Database.ExecuteNonQuery(query, MalzemeID, MalzemeKod, MalzemeAciklama, MalzemeAciklama2, MalzemeAciklama3, MalzemeBirimRef, MalzemeBirimLREF, MalzemeBirimKod1);
        }

        /// <summary>
        /// Writes the given value straight into KONTROL for the row with this id and does not mark
        /// the parent.
        /// </summary>
        public void KontrolDurumGuncelle(int id, short kontrol)
        {
            string query = $"UPDATE [dbo].[URETIMDETAY] SET [KONTROL] = {kontrol} WHERE [ID] = {id}";
            Database.ExecuteNonQuery(query);
        }
    }
}
