/*
 * Reads station data from SQL Server: per-station job-order counts by operation status, a single
 * station row, the operation rows at one station, and the top-level operations queued at a
 * station. The list queries are limited to the user's stations or view rows. Optional company,
 * customer-code, project and production filters become extra SQL conditions. The customer code is
 * sent as the @cariKod parameter, while positive numeric ids are written into the text.
 * IstasyonOperasyonlari then asks ParcaliUretimDatabase, on the same working database, for each
 * row's completed quantity.
 */
using SOLRETOR.URETIM3.API.Core.Entity;
using SOLRETOR.URETIM3.API.Core.Models;
using System.Collections.Generic;
using System.Linq;
using MsSQL = SOLRETOR.URETIM3.API.Core.MsSQL;

namespace SOLRETOR.URETIM3.API.Business
{
    /// <summary>
    /// Built on DatabaseBaseUretim; the methods use its Database member for queries and its
    /// UretimCalismaVeritabani name to create helper database classes.
    /// </summary>
    public class IstasyonDatabase : DatabaseBaseUretim
    {
        public IstasyonDatabase(string database) : base(database) { }

        /// <summary>
        /// Each counter is the number of distinct job orders at the station in one operation-status
        /// bucket. It counts only job orders whose product group matches a station with an active
        /// IstasyonDurumlari row in the matching state. For example, a job order with
        /// OperasyonDurum 1 counts under Basladi only if its MamulGrupId belongs to a station with
        /// an active Durum 1 row.
        /// </summary>
        public List<IstasyonIstatistikViewModel> Istasyonlar(int kullaniciId, int? firmaNo, string cariKod, int? projeId, int? uretimId)
        {
            // Holds only @cariKod, which can be referenced in up to five subquery copies and in
            // one EXISTS clause but is sent once.
            var parametreler = new List<MsSQL.DbParameter>();

            // Template for the job-order id subquery. It keeps {0} as the placeholder for the
            // IstasyonDurumlari.Durum value, filled in once per bucket with 0 to 4 when the
            // branches are formatted.
            string filtre = "SELECT IsEmirleri.Id FROM IstasyonDurumlari WITH (NOLOCK) INNER JOIN IST WITH (NOLOCK) ON " +
                "IST.ID = IstasyonDurumlari.IstasyonId INNER JOIN IsEmirleri WITH (NOLOCK) ON " +
                "IsEmirleri.MamulGrupId = IST.MamulGrupId WHERE IstasyonDurumlari.Aktif = 1 AND IstasyonDurumlari.Durum = {0}";

            // Null, zero or negative filters are skipped. The numbers are written into the text
            // before the {0} placeholder is formatted, and an int contains no braces that could
            // upset that formatting.
            if (firmaNo.HasValue && firmaNo.Value > 0)
                filtre += string.Format(" AND IsEmirleri.LOGOFirmaNumarasi = {0}", firmaNo);
            if (!string.IsNullOrWhiteSpace(cariKod))
            {
                // The value is used as given, so the LIKE pattern holds whatever wildcards the
                // caller includes; without any, it matches the code as written.
                filtre += " AND IsEmirleri.CariKod LIKE @cariKod";
                parametreler.Add(new MsSQL.DbParameter("@cariKod", cariKod));
            }
            if (projeId.HasValue && projeId.Value > 0)
                filtre += string.Format(" AND IsEmirleri.ProjeId = {0}", projeId);
            if (uretimId.HasValue && uretimId.Value > 0)
                filtre += string.Format(" AND IsEmirleri.UretimId = {0}", uretimId);

            // Closes the parenthesis each UNION branch opens before
            // "IstasyonIstatistikGorunumu.IsEmriId IN (". The subquery must therefore stay the
            // last thing inserted into each branch's WHERE.
            filtre += ")";

            // One UNION branch per operation-status bucket (0 and 5 together, then 1, 2, 3, 4), so
            // a station can appear once per bucket. {0} and {6} are both kullaniciId. The CASE
            // turns the distinct job-order count into the bucket's counter, with 0 when nothing
            // matches.
            string sql = string.Format("SELECT Sayilar.Id, Sayilar.Numara, Sayilar.Aciklama, Sayilar.OzelKod, Sayilar.Faaliyet, SUM(Sayilar.Beklemede) AS Beklemede, SUM(Sayilar.Basladi) AS Basladi, SUM(Sayilar.Tamamlandi) AS Tamamlandi, SUM(Sayilar.Durduruldu) AS Durduruldu, SUM(Sayilar.Park) AS Park FROM (SELECT IST.ID AS Id, IST.NO AS Numara, IST.ACK AS Aciklama, IST.OZKOD AS OzelKod, IST.FAL AS Faaliyet, IST.YetkiliKullaniciId, IST.MamulGrupId, CASE WHEN COUNT(DISTINCT IstasyonIstatistikGorunumu.IsEmriId) > 0 THEN COUNT(DISTINCT IstasyonIstatistikGorunumu.IsEmriId) ELSE 0 END AS Beklemede, 0 AS Basladi, 0 AS Tamamlandi, 0 AS Durduruldu, 0 AS Park " +
                "FROM IST WITH (NOLOCK) LEFT OUTER JOIN IstasyonIstatistikGorunumu WITH (NOLOCK) ON " +
                "IstasyonIstatistikGorunumu.IstasyonId = IST.ID WHERE (IST.YetkiliKullaniciId = {0} " +
                "AND IST.Durum = 1) AND (IstasyonIstatistikGorunumu.OperasyonDurum IN(0, 5)) AND " +
                 "(IstasyonIstatistikGorunumu.IsEmriId IN ({1}) " +
                "GROUP BY IST.ID, IST.NO, IST.ACK, IST.OZKOD, IST.FAL, IST.YetkiliKullaniciId, IST.MamulGrupId UNION " +
                "SELECT IST.ID AS Id, IST.NO AS Numara, IST.ACK AS Aciklama, IST.OZKOD AS OzelKod, IST.FAL AS Faaliyet, IST.YetkiliKullaniciId, IST.MamulGrupId, 0 AS Beklemede, CASE WHEN COUNT(DISTINCT IstasyonIstatistikGorunumu.IsEmriId) > 0 THEN COUNT(DISTINCT IstasyonIstatistikGorunumu.IsEmriId) ELSE 0 END AS Basladi, 0 AS Tamamlandi, 0 AS Durduruldu, 0 AS Park " +
                "FROM IST WITH (NOLOCK) LEFT OUTER JOIN IstasyonIstatistikGorunumu WITH (NOLOCK) ON " +
                "IstasyonIstatistikGorunumu.IstasyonId = IST.ID WHERE (IST.YetkiliKullaniciId = {0} " +
                "AND IST.Durum = 1) AND (IstasyonIstatistikGorunumu.OperasyonDurum IN(1)) AND " +
                "(IstasyonIstatistikGorunumu.IsEmriId IN ({2}) " +
                "GROUP BY IST.ID, IST.NO, IST.ACK, IST.OZKOD, IST.FAL, IST.YetkiliKullaniciId, IST.MamulGrupId " +
                "UNION SELECT IST.ID AS Id, IST.NO AS Numara, IST.ACK AS Aciklama, IST.OZKOD AS OzelKod, IST.FAL AS Faaliyet, IST.YetkiliKullaniciId, IST.MamulGrupId, 0 AS Beklemede, 0 AS Basladi, CASE WHEN COUNT(DISTINCT IstasyonIstatistikGorunumu.IsEmriId) > 0 THEN COUNT(DISTINCT IstasyonIstatistikGorunumu.IsEmriId) ELSE 0 END AS Tamamlandi, 0 AS Durduruldu, 0 AS Park " +
                "FROM IST WITH (NOLOCK) LEFT OUTER JOIN IstasyonIstatistikGorunumu WITH (NOLOCK) ON " +
                "IstasyonIstatistikGorunumu.IstasyonId = IST.ID WHERE (IST.YetkiliKullaniciId = {0} " +
                "AND IST.Durum = 1) AND (IstasyonIstatistikGorunumu.OperasyonDurum IN(2)) AND " +
                "(IstasyonIstatistikGorunumu.IsEmriId IN ({3}) " +
                "GROUP BY IST.ID, IST.NO, IST.ACK, IST.OZKOD, IST.FAL, IST.YetkiliKullaniciId, IST.MamulGrupId " +
                "UNION SELECT IST.ID AS Id, IST.NO AS Numara, IST.ACK AS Aciklama, IST.OZKOD AS OzelKod, IST.FAL AS Faaliyet, IST.YetkiliKullaniciId, IST.MamulGrupId, 0 AS Beklemede, 0 AS Basladi, 0 AS Tamamlandi, CASE WHEN COUNT(DISTINCT IstasyonIstatistikGorunumu.IsEmriId) > 0 THEN COUNT(DISTINCT IstasyonIstatistikGorunumu.IsEmriId) ELSE 0 END AS Durduruldu, 0 AS Park " +
                "FROM IST WITH (NOLOCK) LEFT OUTER JOIN IstasyonIstatistikGorunumu WITH (NOLOCK) ON " +
                "IstasyonIstatistikGorunumu.IstasyonId = IST.ID WHERE (IST.YetkiliKullaniciId = {0} " +
                "AND IST.Durum = 1) AND (IstasyonIstatistikGorunumu.OperasyonDurum IN(3)) AND " +
                "(IstasyonIstatistikGorunumu.IsEmriId IN ({4}) " +
                "GROUP BY IST.ID, IST.NO, IST.ACK, IST.OZKOD, IST.FAL, IST.YetkiliKullaniciId, IST.MamulGrupId " +
                "UNION SELECT IST.ID AS Id, IST.NO AS Numara, IST.ACK AS Aciklama, IST.OZKOD AS OzelKod, IST.FAL AS Faaliyet, IST.YetkiliKullaniciId, IST.MamulGrupId, 0 AS Beklemede, 0 AS Basladi, 0 AS Tamamlandi, 0 AS Durduruldu, CASE WHEN COUNT(DISTINCT IstasyonIstatistikGorunumu.IsEmriId) > 0 THEN COUNT(DISTINCT IstasyonIstatistikGorunumu.IsEmriId) ELSE 0 END AS Park " +
                "FROM IST WITH (NOLOCK) LEFT OUTER JOIN IstasyonIstatistikGorunumu WITH (NOLOCK) ON " +
                "IstasyonIstatistikGorunumu.IstasyonId = IST.ID WHERE (IST.YetkiliKullaniciId = {0} " +
                "AND IST.Durum = 1) AND (IstasyonIstatistikGorunumu.OperasyonDurum IN(4)) AND " +
                "(IstasyonIstatistikGorunumu.IsEmriId IN ({5}) " +
                "GROUP BY IST.ID, IST.NO, IST.ACK, IST.OZKOD, IST.FAL, IST.YetkiliKullaniciId, IST.MamulGrupId) Sayilar " +
                "WHERE Sayilar.YetkiliKullaniciId = {6}",
                new object[] { kullaniciId, string.Format(filtre, 0), string.Format(filtre, 1), string.Format(filtre, 2), string.Format(filtre, 3), string.Format(filtre, 4), kullaniciId });

            // Correlated on Sayilar.MamulGrupId: each EXISTS below keeps a station only if at
            // least one job order in its product group matches that filter, in addition to the
            // per-bucket subquery filters.
            string isEmriAltSorgusu = "SELECT IsEmirleri.Id FROM IsEmirleri WITH (NOLOCK) WHERE IsEmirleri.MamulGrupId = Sayilar.MamulGrupId";

            // These clauses are appended after the outer WHERE Sayilar.YetkiliKullaniciId test, so
            // they combine with it by AND and must come before the GROUP BY added below.
            if (firmaNo.HasValue && firmaNo.Value > 0)
                sql += string.Format(" AND EXISTS ({0} AND IsEmirleri.LOGOFirmaNumarasi = {1})", isEmriAltSorgusu, firmaNo);
            if (!string.IsNullOrWhiteSpace(cariKod))
                sql = sql + " AND EXISTS (" + isEmriAltSorgusu + " AND IsEmirleri.CariKod LIKE @cariKod)";
            if (projeId.HasValue && projeId.Value > 0)
                sql += string.Format(" AND EXISTS ({0} AND IsEmirleri.ProjeId = {1})", isEmriAltSorgusu, projeId);
            if (uretimId.HasValue && uretimId.Value > 0)
                sql += string.Format(" AND EXISTS ({0} AND IsEmirleri.UretimId = {1})", isEmriAltSorgusu, uretimId);

            // One row per station, with the counts of its status buckets added up.
            sql += " GROUP BY Sayilar.Id, Sayilar.Numara, Sayilar.Aciklama, Sayilar.OzelKod, Sayilar.Faaliyet";

            // The bucket WHERE clauses test columns of the left-joined view, so a station with no
            // matching view row in any bucket yields no inner row. Such a station is absent from
            // the list rather than shown with all counters at zero.
            return Database.Read<IstasyonIstatistikViewModel>(sql, parametreler.ToArray());
        }

        /// <summary>
        /// Returns the station whose Id matches, or null when none does.
        /// </summary>
        public Istasyon Istasyon(int id)
        {
            return Database.GetTable<Istasyon>().Select().Where("Id = @id", new MsSQL.DbParameter("@id", id)).ToList().FirstOrDefault();
        }

        /// <summary>
        /// Copies the view rows for the user, station and company into #TEMP, narrowed by the
        /// optional filters. It then selects one row per temp row in BUTUN_SIRALAMA order, with
        /// many fields fixed to constants, and finally fills MamulUretilenMiktar for each row.
        /// </summary>
        public List<IstasyonOperasyonu> IstasyonOperasyonlari(int kullaniciId, int firmaNo, int istasyonId, int? uretimId, int? projeId, string cariKod, OperasyonDurumuFlag? durumlar)
        {
            // Text appended after the FirmaNo condition through the {2} placeholder; each filter
            // starts with AND.
            string filtreSql = string.Empty;
            var parametreler = new List<MsSQL.DbParameter>();

            // Production and project ids are used only when positive and are written into the
            // text. Each filter adds its own IN subquery, so all given filters must hold together.
            if (uretimId.HasValue && uretimId.Value > 0)
                filtreSql += $" AND IstasyonIstatistikGorunumu.IsEmriId IN (SELECT IsEmirleri.Id FROM IsEmirleri WHERE IsEmirleri.UretimId = {uretimId.Value})";

            if (projeId.HasValue && projeId.Value > 0)
                filtreSql += $" AND IstasyonIstatistikGorunumu.IsEmriId IN (SELECT IsEmirleri.Id FROM IsEmirleri WHERE IsEmirleri.ProjeId = {projeId.Value})";

            if (!string.IsNullOrWhiteSpace(cariKod))
            {
                filtreSql += " AND IstasyonIstatistikGorunumu.IsEmriId IN (SELECT IsEmirleri.Id FROM IsEmirleri WHERE IsEmirleri.CariKod LIKE @cariKod)";
                parametreler.Add(new MsSQL.DbParameter("@cariKod", cariKod));
            }

            // A null durumlar adds no status filter. A value with none of the five flags adds
            // nothing either, because the list stays empty.
            if (durumlar.HasValue)
            {
                // Maps each requested flag to its OperasyonDurumu value. For example, Basladi
                // with Beklemede set gives "IN (Baslatildi, Beklemede)" as integers.
                var izinliDurumlar = new List<int>();

                if (durumlar.Value.HasFlag(OperasyonDurumuFlag.BaslamadiVeya))
                    izinliDurumlar.Add((int)OperasyonDurumu.Basit);
                if (durumlar.Value.HasFlag(OperasyonDurumuFlag.Basladi))
                    izinliDurumlar.Add((int)OperasyonDurumu.Baslatildi);
                if (durumlar.Value.HasFlag(OperasyonDurumuFlag.Durduruldu))
                    izinliDurumlar.Add((int)OperasyonDurumu.Durduruldu);
                if (durumlar.Value.HasFlag(OperasyonDurumuFlag.Beklemede))
                    izinliDurumlar.Add((int)OperasyonDurumu.Beklemede);
                if (durumlar.Value.HasFlag(OperasyonDurumuFlag.Tamamlandi))
                    izinliDurumlar.Add((int)OperasyonDurumu.Tamamlandi);

                // Skipping the clause for an empty list avoids emitting "IN ()", which SQL Server
                // rejects.
                if (izinliDurumlar.Count > 0)
                {
                    filtreSql += " AND IstasyonIstatistikGorunumu.IsEmriOperasyonuDurumu IN (" + string.Join(",", izinliDurumlar) + ")";
                }
            }
            // Only {0} and {2} appear in this text, so any literal brace added to the SQL must be
            // doubled for string.Format. IsEmriSayisi counts the job orders whose ids appear in
            // #TEMP under the same IsEmriOperasyonuId. UretimSonuOperasyonu counts distinct LOGO
            // operations of the row's job order that have a daily-time row flagged
            // PersonelVeUretimSonuOperasyonu = 1. AciklamaSayisi counts that job order's
            // description rows.
            string sql = @"
SELECT *
INTO #TEMP
FROM
    IstasyonIstatistikGorunumu WITH (NOLOCK)
WHERE
    IstasyonIstatistikGorunumu.KullaniciId = {0} AND
    IstasyonIstatistikGorunumu.IstasyonId = @istasyonId AND
    IstasyonIstatistikGorunumu.FirmaNo = @firmaNo {2}

CREATE INDEX IDX_TEMP_ISEMRIID ON #TEMP(IsEmriId)

SELECT 
    T.IsEmriOperasyonuId AS Id, 
    (SELECT COUNT(*) FROM IsEmirleri I1 WITH (NOLOCK) WHERE I1.Id IN (SELECT T2.IsEmriId FROM #TEMP T2 WITH (NOLOCK) WHERE T2.IsEmriOperasyonuId = T.IsEmriOperasyonuId)) AS IsEmriSayisi, 
    T.IstasyonAdi,
    T.OperasyonAdi AS Filtre,
    T.Siralama, 
    T.IstasyondakiIsEmriDurum AS Durum,
    T.UI1 AS UretimId,
    T.IsEmriOperasyonuGercekBaslamaTarihi AS BaslangicTarihi,
    '000000' AS PersonelKodu,
    '' AS PersonelAdi,
    T.IstasyonId,
    T.OperasyonId, 
    '' AS IstasyonOperasyonAdi, 
    '' AS Aciklama,
    0 AS IstasyondaOlanMiktar,
    T.IsEmirleriIcinToplamMiktar AS IsEmirleriIcinToplamMiktar,
    T.MalzemeKodu,
    T.MalzemeIsmi,
    T.R1 AS MamulMiktari,
    0 AS AcilisDuraklamaSuresi,
    0 AS OperasyonDuraklamaSuresi,
    0 AS IsEmriBeklemeSuresi,
    T.OperasyonPlanlananToplamSure,
    T.IsEmriOperasyonuDurumu,
    T.LOGOIsEmriAciklama AS LOGOIsEmriAciklama,
    T.S2 AS Urun,
    T.S3 AS YariMamul,
    T.S7 AS KaynakNoktalari,
    T.S8 AS DosyaNo,
    T.S9 AS Not1,
    T.S10 AS Not2,
    T.S4 AS PuantajKodu,
    T.S1 AS PuantajAdi,
    '' AS Makina,
    T.IU1 AS IliskiliUretimId,
    T.S5 AS KutuAdi,
    T.S6 AS MamulModulu,
    T.IU2 AS SiparisDurum,
    T.IR2 AS SevkMiktari,
    T.IS1 AS ProjeKodu,
    T.IS2 AS ProjeAdi,
    (SELECT COUNT(DISTINCT OS.LOGOOperasyonId) FROM IsEmirleriOperasyonlari OS WITH (NOLOCK) INNER JOIN IsEmirleriGunlukIsemriSureleri SRS WITH (NOLOCK) ON SRS.IsEmriOperasyonuId = OS.Id WHERE OS.IsEmriId = T.IsEmriId AND SRS.PersonelVeUretimSonuOperasyonu = 1) AS UretimSonuOperasyonu,
    (SELECT COUNT(*) FROM IsEmirleriAciklamalari EA WITH (NOLOCK) WHERE EA.IsEmrId = T.IsEmriId) AS AciklamaSayisi,
    0 AS KanbanSayisi,
    T.IS3 AS StokDepo,
	IU11 AS SiparisId,
    '' AS StokDepoAdi,
    T.I8 AS SiparisFirmaNo,
    '' AS SiparisFirmaAdi,
    T.I7 AS YariMamulFirmaNo,
    '' AS YariMamulFirmaAdi,
    '' AS SiparisDurumAdi,
    0 AS IstasyonOperasyonId,
    0 AS IsEmirleriIcinYapilanToplamMiktar,
    0 AS IstasyonOperasyonGercekBaslamaTarihi,
    0 AS IsEmriOperasyonuBaslamaTarihi,
    0 AS IstasyonOperasyonBitisTarihi,
    '' AS IstasyonOperasyonAktif,
    0 AS IstasyonOperasyonParcaBitirme,
    0 AS AcilisMi,
    0 AS IsEmriIstasyonDurumId,
    T.IsEmriStokBaslamaTarihi,
    T.IsEmriStokBitisTarihi,
    T.IsEmriPlanlananBaslamaTarihi,
    T.IsEmriPlanlananBitisTarihi,
    T.IstasyonOperasyonDurduruldu,
    T.IU4 AS IsIstekMiktari,
    T.UI2 AS UretimTuru,
    T.I9 AS CariFirmaNo,
    T.CariKod AS CariKod,
    T.CariIsmi AS CariIsmi,
    T.TerminTarihi AS TerminTarihi,
    '' AS IstasyonOperasyonAdi,
    T.D4 AS LOGOYariMamulGirisTarihi,
    T.I10 AS LotNo,
    0 AS IstasyonOperasyonAtandiMi
FROM
    #TEMP T
ORDER BY T.BUTUN_SIRALAMA ASC";

            // {0} receives kullaniciId and {2} the filter text built above.
            sql = string.Format(sql, kullaniciId, kullaniciId, filtreSql);

            // Station and company go in as parameters at the front of the list, ahead of any
            // @cariKod added earlier.
            parametreler.Insert(0, new MsSQL.DbParameter("@istasyonId", istasyonId));
            parametreler.Insert(0, new MsSQL.DbParameter("@firmaNo", firmaNo));

            List<IstasyonOperasyonu> liste = Database.Read<IstasyonOperasyonu>(sql, parametreler.ToArray());
            
            // Created on the same working database name as this instance.
            ParcaliUretimDatabase parcaliUretimDatabase = new ParcaliUretimDatabase(UretimCalismaVeritabani);

            // Makes one extra lookup per returned row, keyed by the job-order operation id aliased
            // as Id, so a list of 200 rows makes 200 calls.
            liste.ForEach(o => o.MamulUretilenMiktar = parcaliUretimDatabase.OperasyonTamamlananMiktarAl(o.Id));
            
            return liste;
        }

        /// <summary>
        /// Lists top-level operations (AltOperasyonMu = 0) at a station the user is responsible for,
        /// for one company, in their Siralama order. Project and customer-code filters follow the
        /// same rules as above.
        /// </summary>
        public List<IstasyonSiradaBekleyenIsEmri> OncekiOperasyonuBekleyenOperasyonlar(int kullaniciId, int firmaNo, int istasyonId, int? projeId, string cariKod)
        {
            string filtreSql = string.Empty;
            var parametreler = new List<MsSQL.DbParameter>();

            // Project id is written into the text only when positive; the customer code goes
            // through @cariKod.
            if (projeId.HasValue && projeId.Value > 0)
                filtreSql += $" AND IsEmirleri.ProjeId = {projeId.Value}";

            if (!string.IsNullOrWhiteSpace(cariKod))
            {
                filtreSql += " AND IsEmirleri.CariKod LIKE @cariKod";
                parametreler.Add(new MsSQL.DbParameter("@cariKod", cariKod));
            }

            // A row must be at the requested station, and that station must also have the user as
            // its YetkiliKullaniciId. A station outside the user's set therefore returns an empty
            // list.
            string sql = @"
SELECT 
    IsEmirleriOperasyonlari.SiraDurum, IsEmirleriOperasyonlari.OncekiOperasyonDurumu, IsEmirleriOperasyonlari.OncekiOperasyon, IsEmirleriOperasyonlari.OncekiIstasyon,
    IsEmirleriOperasyonlari.Id AS ID, UNO, UACK, BNO, SIPARISNO, DIZNO, PRJ, BTARIH, ETARIH, MREF, MKOD, MACK, MBIRIM, MIKTAR, AMBAR,
    URTROYID, OPRSID, OPRS, ISLEM, OPRSSIRA, IsEmirleriOperasyonlari.IstasyonId
FROM 
    IsEmirleriOperasyonlari WITH (NOLOCK) 
        INNER JOIN IsEmirleri WITH (NOLOCK) ON 
            IsEmirleri.Id = IsEmirleriOperasyonlari.IsEmriId 
WHERE 
	IsEmirleriOperasyonlari.IstasyonId = @istasyonId AND
    IsEmirleriOperasyonlari.IstasyonId IN (SELECT IST.ID FROM IST WITH (NOLOCK) WHERE IST.YetkiliKullaniciId = @kullaniciId) AND
    IsEmirleriOperasyonlari.AltOperasyonMu = 0 AND
    IsEmirleri.LOGOFirmaNumarasi = @firmaNo " + filtreSql + @"
ORDER BY 
    IsEmirleriOperasyonlari.Siralama ASC
";

            // Each parameter is inserted at index 0 in turn, so the final order is @kullaniciId,
            // @firmaNo, @istasyonId, then @cariKod if present.
            parametreler.Insert(0, new MsSQL.DbParameter("@istasyonId", istasyonId));
            parametreler.Insert(0, new MsSQL.DbParameter("@firmaNo", firmaNo));
            parametreler.Insert(0, new MsSQL.DbParameter("@kullaniciId", kullaniciId));

            return Database.Read<IstasyonSiradaBekleyenIsEmri>(sql, parametreler.ToArray());
        }
    }
}
