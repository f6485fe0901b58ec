/*
 * Queries operation and station rows from the database given to the base constructor. Operasyonlar
 * formats a station subquery template and joins two of its expansions with LG_UR_IORLINE rows for
 * the user. Operasyon loads one row by ID. IstasyonOperasyonlari unions an operation's own
 * stations with stations routed from it. It then fills each row with quantity figures from
 * ParcaliUretimDatabase, making one further call per row.
 */
using SOLRETOR.URETIM3.API.Core.Entity;
using SOLRETOR.URETIM3.API.Core.Entity.Enum;
using SOLRETOR.URETIM3.API.Core.Models;
using SOLRETOR.URETIM3.API.Core.MsSQL;
using SOLRETOR.URETIM3.API.DataAccess;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SOLRETOR.URETIM3.API.Business
{
    public class OperasyonDatabase : DatabaseBaseUretim
    {
        public OperasyonDatabase(string database) : base(database) { }

        /// <summary>
        /// The filters apply twice, once inside each station subquery and again on the outer
        /// LG_UR_IORLINE join. firmaNo and projeId count only when above zero, and cariKod only
        /// when not blank.
        /// </summary>
        public List<OperasyonIstatistikViewModel> Operasyonlar(int kullaniciId, int? firmaNo, string cariKod, int? projeId)
        {
            #region İstasyonları Al Sorgusu

            // ISTASYONREFLINE#{0} is a format placeholder, so formatting with 1 yields column
            // ISTASYONREFLINE#1 as Id. A row needs STATUS 1 and a match in both station joins.
            string istasyonlariAlSorgusu =
                @"SELECT 
                        ISTASYONREFLINE#{0} AS [Id], 
                        I0.NAME AS [Name] , 
			            I1.NAME AS [Code]
                        FROM [LG_UR_IORLINE]
                        INNER JOIN [LG_UR_WSSTATION] AS I0 WITH(NOLOCK) ON I0.LOGICALREF=[LG_UR_IORLINE].[ISTRECORDREF]
			            INNER JOIN [LG_UR_WSSTATION] AS I1 WITH(NOLOCK) ON I1.LOGICALREF = [LG_UR_IORLINE].[ISPREVSTATION]
                        WHERE [STATUS]=1";
                
            // The firm number is inserted as quoted text, so firmaNo 5 adds [LINEEXP] NOT IN
            // ('5').
            if (firmaNo.HasValue && firmaNo.Value > 0)
                istasyonlariAlSorgusu += string.Format(" AND [LINEEXP] NOT IN ('{0}')", firmaNo);
                
            // @cariKod is not filled in here; its value is bound by the Database.Read call below.
            if (!string.IsNullOrWhiteSpace(cariKod))
                istasyonlariAlSorgusu = istasyonlariAlSorgusu + " AND [INVOICELINEEXP] <> @cariKod";

            if (projeId.HasValue && projeId.Value > 0)
                istasyonlariAlSorgusu += string.Format(" AND [PROJECTREF] = {0}", projeId);

            // The outer format uses {0} and {1}, so only the first two inner queries are joined,
            // and {5}, the user; the other arguments are not used.
            string sql = string.Format(@" SELECT t0.Id AS Id, t0.Name AS Aciklama FROM ({0})  t0  INNER JOIN ({1}) t1 ON t0.Id = t1.Id
            INNER JOIN [LG_UR_IORLINE] ON [LG_UR_IORLINE].[WSREF] = t0.Id
            WHERE [LG_UR_IORLINE].[STATUS]=1 AND [LG_UR_IORLINE].[KULLANICIREF] = {5}",
                string.Format(istasyonlariAlSorgusu, 0),
                string.Format(istasyonlariAlSorgusu, 1),
                string.Format(istasyonlariAlSorgusu, 2),
                string.Format(istasyonlariAlSorgusu, 3),
                string.Format(istasyonlariAlSorgusu, 4),
                kullaniciId,
                kullaniciId);

            #endregion

            string tabloOneki = "[LG_UR_IORLINE].";

            if (firmaNo.HasValue && firmaNo.Value > 0)
                sql += string.Format(" AND {0}[LINEEXP] NOT IN ('{1}')", tabloOneki, firmaNo);

            // NOT IN with a single parameter excludes exactly that one code.
            if (!string.IsNullOrWhiteSpace(cariKod))
                sql = sql + " AND " + tabloOneki + "[INVOICELINEEXP] NOT IN (@cariKod)";

            if (projeId.HasValue && projeId.Value > 0)
                sql += string.Format(" AND {0}[PROJECTREF] = {1}", tabloOneki, projeId);

            sql += " ORDER BY [LG_UR_IORLINE].[ISORDER] ASC";

            // The parameter is passed on every call, even when no clause refers to it, with a null
            // cariKod sent as an empty string.
            return Database.Read<OperasyonIstatistikViewModel>(sql, new DbParameter("@cariKod", cariKod ?? string.Empty));
        }

        /// <summary>
        /// Parameterized lookup by ID that returns the first match, or the default when there is
        /// none.
        /// </summary>
        public Operasyon Operasyon(int operasyonId)
        {
            return Database.GetTable<Operasyon>()
                .Select()
                .Where("[ID] = @OPERASYON", new DbParameter("@OPERASYON", operasyonId))
                .ToList()
                .FirstOrDefault();
        }

        /// <summary>
        /// Lists an operation's own stations (Cins 1) and the stations routed from it (Cins 2),
        /// each flagged by whether the user is attached. It then fills in quantity figures per row.
        /// </summary>
        public List<IstasyonOperasyonu> IstasyonOperasyonlari(int kullaniciId, int firmaNo, int operasyonId, int? projeId, string cariKod)
        {
            var ekSorgu = string.Empty;

            // ekSorgu goes into {2} in both halves of the union, so the project and cariKod
            // filters narrow both sets.
            if (projeId.HasValue && projeId.Value > 0)
                ekSorgu += string.Format(" AND [PROJECTREF] = {0}", projeId.Value);

            // Here cariKod is quoted with embedded quotes doubled, whereas Operasyonlar binds it
            // as a parameter.
            if (!string.IsNullOrWhiteSpace(cariKod))
                ekSorgu = ekSorgu + " AND [INVOICELINEEXP] <> '" + cariKod.Replace("'", "''") + "'";

            // In the first half, Secim is 1 when any line for the station has the user's
            // KULLANICIREF, because MAX over 0 and 1 then gives 1. In the second half, Secim comes
            // from IUK rows with KULLANICITIPI up to 20 whose KATREF matches a KATSECIK 2 row.
            // UNION drops identical rows, and ORDER BY puts Cins 1 before Cins 2, each sorted by
            // Kod.
            var sql = string.Format(@"
            -- Operasyonların seçili istasyonları ile aktif olduğu operasyon 
            SELECT [LG_UR_IORLINE].[WSREF] AS [Id], 
            [LG_UR_WSSTATION].[NAME] AS [Adi],
            [LG_UR_WSSTATION].[CODE] AS [Kod], 
            CAST(MAX(CASE WHEN [LG_UR_IORLINE].[KULLANICIREF] = {0} THEN 1 ELSE 0 END ) AS BIT) AS [Secim],
            MAX([LG_UR_IORLINE].[MamulId]) AS [MamulId],
            1 AS [Cins] -- (1=Kaynak, 2=Yönlendirme)
            FROM [LG_UR_IORLINE] 
            INNER JOIN [LG_UR_WSSTATION] ON [LG_UR_IORLINE].[WSREF] = [LG_UR_WSSTATION].[LOGICALREF]
            WHERE [STATUS]=1 AND [LINEEXP] NOT IN (@FIRMA_NO) AND [WSREF] = @OPERASYON {2}
            GROUP BY [LG_UR_IORLINE].[WSREF], [LG_UR_WSSTATION].[NAME], [LG_UR_WSSTATION].[CODE]

            UNION 

            -- Operasyon yönlendirmesi ile gelen istasyonu ile geçer diğer istasyonları 
            SELECT [LG_UR_WSSTATION].[LOGICALREF] AS [Id], 
            [LG_UR_WSSTATION].[NAME] AS [Adi], 
            [LG_UR_WSSTATION].[CODE] AS [Kod], 
            CAST(MAX(CASE WHEN UYK.[KULLANICIREF] = {1} THEN 1 ELSE 0 END ) AS BIT) AS [Secim],
            (SELECT MAX(L.[MamulId]) FROM [LG_UR_IORLINE] L WHERE L.[WSREF] = @OPERASYON) AS [MamulId],
            2 AS [Cins] -- (1=Kaynak, 2=Yönlendirme)
            FROM [LG_UR_WSSTATIONROUTING]
            INNER JOIN [LG_UR_WSSTATION] ON [LG_UR_WSSTATIONROUTING].[STATIONREF] = [LG_UR_WSSTATION].[LOGICALREF]
            LEFT JOIN [LG_UR_IUK] KAT ON [LG_UR_WSSTATION].[LOGICALREF] = KAT.[ISTASYONREF] AND KAT.[KATSECIK] = 2
            LEFT JOIN [LG_UR_IUK] UYK ON [LG_UR_WSSTATION].[LOGICALREF] = UYK.[ISTASYONREF] AND UYK.[KULLANICITIPI] <= 20 AND UYK.[KULLANICIREF] = {1} AND KAT.[KATREF] = UYK.[KATREF]
            WHERE [STATUS]=1 AND [LINEEXP] NOT IN (@FIRMA_NO) AND [LG_UR_WSSTATIONROUTING].[PREVWSREF] = @OPERASYON {2}
            GROUP BY [LG_UR_WSSTATION].[LOGICALREF], [LG_UR_WSSTATION].[NAME], [LG_UR_WSSTATION].[CODE]

            ORDER BY [Cins], [Kod]
            ", kullaniciId, kullaniciId, ekSorgu);

            // kullaniciId is formatted into the text, while firmaNo and operasyonId are bound as
            // @FIRMA_NO and @OPERASYON.
            var istasyonOperasyonlari = Database.Read<IstasyonOperasyonu>(sql, new DbParameter("@FIRMA_NO", firmaNo), new DbParameter("@OPERASYON", operasyonId));

            var parcaliUretimDatabase = new ParcaliUretimDatabase(UretimCalismaVeritabani);

            // Makes one OperasyonMiktarBilgileriAl call per returned row, using that row's MamulId
            // and station Id. For Cins 2 rows, MamulId is the largest MamulId among the
            // operation's own lines.
            istasyonOperasyonlari.ForEach(istasyonOperasyonu =>
            {
                var miktarBilgileri = parcaliUretimDatabase.OperasyonMiktarBilgileriAl(istasyonOperasyonu.MamulId, istasyonOperasyonu.Id);

                istasyonOperasyonu.MamulUretilenMiktar = miktarBilgileri.TamamlananMiktar;
                istasyonOperasyonu.MamulRevizeEdilenMiktar = miktarBilgileri.RevizeEdilenMiktar;
                istasyonOperasyonu.MamulRevizeEdilmesiGerekenMiktar = miktarBilgileri.RevizeEdilmesiGerekenMiktar;
            });

            return istasyonOperasyonlari;
        }
    }
}
