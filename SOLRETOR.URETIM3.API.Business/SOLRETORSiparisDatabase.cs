/*
 * Queries order (SOLRETORSiparis) records in three ways: unfiltered, through a filter object whose
 * filled fields each add a condition, and through a date-bounded listing tied to a control-unit
 * value. ToList chains Where calls on a SelectQueryBuilder and matches text fields as substrings
 * with LIKE. FirstOrDefault reuses ToList with only Id set, then attaches the order's productions
 * read from UretimCalismaVeritabani. Listele builds raw SQL text and its parameter list side by
 * side and runs them through Database.Read.
 */
using SOLRETOR.URETIM3.API.Core.Entity;
using SOLRETOR.URETIM3.API.Core.MsSQL;
using SOLRETOR.URETIM3.API.Core.RequestParameters;
using SOLRETOR.URETIM3.API.DataAccess;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SOLRETOR.URETIM3.API.Business
{
    public class SOLRETORSiparisDatabase : DatabaseBaseUretim
    {
        /*
sınıfın ihtiyaç duyduğu olan tüm nesneleri veya başka sınıfı constructor aracılığı ile alır
IoC-Inversion of Control DI-Depedency Injection
         */
        public SOLRETORSiparisDatabase(string database) : base(database)
        {
        }

        public List<SOLRETORSiparis> TumListe()
        {
            return Database.GetTable<SOLRETORSiparis>().Select().ToList();
        }

        public List<SOLRETORSiparis> ToList( SOLRETORSiparisParametre parametre)
        {
            #region Kontrol
            // A null filter is rejected before any query is built.
            if (parametre == null) throw new ArgumentNullException("Parametre boş olamaz!");
            #endregion
            SelectQueryBuilder<SOLRETORSiparis> qb = Database.GetTable<SOLRETORSiparis>().Select();

            // A null Id adds no condition; a set Id adds an exact match.
            if (parametre.Id != null) qb = qb.Where("Id = @id", new DbParameter("@id", parametre.Id));

            // Each text filter wraps the value in % on both sides, so CariKodu "AB" matches
            // "XABY". Null or whitespace-only values are skipped.
            if (!string.IsNullOrWhiteSpace(parametre.CariKodu))
                qb = qb.Where("CARI LIKE @cariKodu", new DbParameter("@cariKodu", "%" + parametre.CariKodu + "%"));
            if (!string.IsNullOrWhiteSpace(parametre.ProjeKodu))
                qb = qb.Where("PRJKOD LIKE @projeKodu", new DbParameter("@projeKodu", "%" + parametre.ProjeKodu + "%"));
            if (!string.IsNullOrWhiteSpace(parametre.BelgeNo))
                qb = qb.Where("BELGENO LIKE @belgeNo", new DbParameter("@belgeNo", "%" + parametre.BelgeNo + "%"));
            if (!string.IsNullOrWhiteSpace(parametre.SiparisNumarasi))
                qb = qb.Where("SIPARISNO LIKE @siparisNumarasi", new DbParameter("@siparisNumarasi", "%" + parametre.SiparisNumarasi + "%"));

            if (!string.IsNullOrWhiteSpace(parametre.OzelKod))
                qb = qb.Where("OzelKod LIKE @ozelKod", new DbParameter("@ozelKod", "%" + parametre.OzelKod + "%"));
            if (!string.IsNullOrWhiteSpace(parametre.OzelKod2))
                qb = qb.Where("OzelKod2 LIKE @ozelKod2", new DbParameter("@ozelKod2", "%" + parametre.OzelKod2 + "%"));
            if (!string.IsNullOrWhiteSpace(parametre.OzelKod3))
                qb = qb.Where("OzelKod3 LIKE @ozelKod3", new DbParameter("@ozelKod3", "%" + parametre.OzelKod3 + "%"));

            // When the flag is false, no condition is added, so orders with and without an active
            // production order are returned.
            if (parametre.SadeceAktifUretimEmriOlanlar) qb = qb.Where("AktivUretimEmriVarmi = 1");

            #region Proje Tarihi Filtre
            //aralarında tire sorun yaratıyor, o yuzden '.' ile belirtiliyo böyle yapınca çözülüyor
            if (!string.IsNullOrWhiteSpace(parametre.ProjeTarihi))
                qb = qb.Where("ProjeTarihi LIKE @projeTarihi", new DbParameter("@projeTarihi", "%" + parametre.ProjeTarihi));
            #endregion
            #region Proje No Filtre
            // ProjeNo matches the same SIPARISNO column as SiparisNumarasi, so when both are given
            // both substrings must appear. The project date filter above puts % only in front, so
            // it matches values that end with the given text.
            if (!string.IsNullOrWhiteSpace(parametre.ProjeNo))
                qb = qb.Where("SIPARISNO LIKE @projeNo", new DbParameter("@projeNo", "%" + parametre.ProjeNo + "%"));
            #endregion
            #region Ülkeye Göre Filrtre
            if (!string.IsNullOrWhiteSpace(parametre.Ulke))
                qb = qb.Where("ULKE LIKE @ulke", new DbParameter("@ulke", "%" + parametre.Ulke + "%"));
            #endregion

            // With no filter fields set, only the bare select runs, giving the same rows as
            // TumListe.
            return qb.ToList();
        }

        public SOLRETORSiparis FirstOrDefault(int id)
        {
            #region Kontrol
            // Ids below 1 throw before any database access.
            if (id < 1) throw new ArgumentOutOfRangeException("id");
            #endregion

            var parametre = new SOLRETORSiparisParametre { Id = id };
            // Only the Id condition is set, so at most the first matching row is used.
            var siparis = this.ToList(parametre).FirstOrDefault();

            // When no order matches, null is returned and no production lookup is made.
            if (siparis != null)
            {
                var uretimDb = new UretimDatabase(this.UretimCalismaVeritabani);
                var uretimler = uretimDb.ProjeUretimleri(id);
                // Appends the productions found for this order id to the order's Uretimler list.
                siparis.Uretimler.AddRange(uretimler);
            }

            return siparis;
        }

        public List<SOLRETORSiparis> Listele(string projeKodu, string projeAciklamasi, string siparisNo, string belgeNo, DateTime baslangicTarihi, DateTime bitisTarihi, UretimKontrolBirimi? kontrolBirimi)
        {
            // A null control unit falls back to a fixed default value.
            if (kontrolBirimi == null)
            {
                kontrolBirimi = UretimKontrolBirimi.TumuiadEdilmemisveTeklifeDonmemisveTumuTeklifeAitveTumuOperasyonaIadeEdilmis;
            }

            var queryBuilder = new QueryBuilder<SOLRETORSiparis>();
            var query = queryBuilder.CreateSelectQuery();
            // The control unit's short value is written directly into the SQL as the RotaId. Rows
            // also need UretimAdet above zero and not below UretimFasonGonderilenAdet, and a
            // BelgeTarihi inside the date range.
            query = string.Format(@"{0} Where UretimAdet > 0 And UretimAdet >= UretimFasonGonderilenAdet And RotaId = {1} And BelgeTarihi >= @bt And BelgeTarihi < @bit", query, (short)kontrolBirimi.Value);

            // Both bounds drop their time part, and the end bound moves to the next midnight. An
            // end date at 15:30 therefore becomes midnight of the following day, and with < the
            // whole end day is included.
            List<DbParameter> parametreler = new List<DbParameter>()
            {
                new DbParameter("@bt", baslangicTarihi.Date),
                new DbParameter("@bit", bitisTarihi.Date.AddDays(1))
            };

            if (!string.IsNullOrWhiteSpace(projeKodu))
            {
                // Each optional condition appends its SQL fragment and adds its parameter in the
                // same block, so the query text and parameter list stay in step.
                query = query + " AND PRJKOD LIKE @projeKodu";
                parametreler.Add(new DbParameter("@projeKodu", "%" + projeKodu + "%"));
            }

            if (!string.IsNullOrWhiteSpace(projeAciklamasi))
            {
                query = query + " AND ProjeAciklamasi LIKE @projeAciklamasi";
                parametreler.Add(new DbParameter("@projeAciklamasi", "%" + projeAciklamasi + "%"));
            }

            if (!string.IsNullOrWhiteSpace(siparisNo))
            {
                query = query + " AND SIPARISNO LIKE @siparisNo";
                parametreler.Add(new DbParameter("@siparisNo", "%" + siparisNo + "%"));
            }

            if (!string.IsNullOrWhiteSpace(belgeNo))
            {
                query = query + " AND BELGENO LIKE @belgeNo";
                parametreler.Add(new DbParameter("@belgeNo", "%" + belgeNo + "%"));
            }

            // Runs the assembled SQL with all collected parameters.
            return this.Database.Read<SOLRETORSiparis>(query, parametreler.ToArray());
        }
    }
}
