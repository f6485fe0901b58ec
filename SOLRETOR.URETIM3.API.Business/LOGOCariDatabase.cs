/*
 * Lists LOGOCari rows from a firm's LOGO_FIRMA_ table whose CARDTYPE is AliciSatici or Alici and
 * whose ACTIVE is 0, ordered by CODE. Optional LOGOCariParametre fields narrow the list with LIKE
 * filters. The SadeceUretimEmriOlanlar flag limits it to codes fetched from an UretimDatabase
 * built on the constructor's database name.
 */
using SOLRETOR.URETIM3.API.Core.Entity;
using SOLRETOR.URETIM3.API.Core.Entity.Enum;
using SOLRETOR.URETIM3.API.Core.MsSQL;
using SOLRETOR.URETIM3.API.Core.RequestParameters;
using SOLRETOR.URETIM3.API.DataAccess;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SOLRETOR.URETIM3.API.Business
{
    public class LOGOCariDatabase : DatabaseBaseLOGO
    {
        /// <summary>
        /// Database name used only to build the UretimDatabase consulted when
        /// SadeceUretimEmriOlanlar is set.
        /// </summary>
        private readonly string _uretimCalismaVeritabani;

        public LOGOCariDatabase(string uretimCalismaVeritabani)
        {
            _uretimCalismaVeritabani = uretimCalismaVeritabani;
        }

        public List<LOGOCari> ToList(int firmaNumarasi, LOGOCariParametre parametre)
        {
            // Unlike the unit lookups, 0 is accepted here, so the range is 0 to 999.
            if (firmaNumarasi < 0 || firmaNumarasi > 999)
                throw new ArgumentOutOfRangeException("Lütfen geçerli bir firma numarası giriniz!");

            string firmaNoStr = UcHaneliFirmaNumarasiOlustur(firmaNumarasi);

            string sql = @"SELECT [LOGICALREF] AS [Id], [CODE] AS [Kod], [DEFINITION_] AS [Aciklama], [SPECODE] AS [OzelKod], [CYPHCODE] AS [OzelKod2], [TRADINGGRP] AS OzelKod3, [SPECODE2] AS [OzelKod4], [SPECODE3] AS [OzelKod5] 
                            FROM [LOGO_FIRMA_" + firmaNoStr + @"] 
                            WHERE [CARDTYPE] IN (" + string.Format("{0},{1}", (int)CariKartTipleri.AliciSatici, (int)CariKartTipleri.Alici) + ") AND [ACTIVE] = 0";

            if(parametre != null)
            {
                // Each text filter doubles quotes and brackets % so that the character matches
                // literally. It uses a leading wildcard only: Kod "AB" yields LIKE '%AB', which
                // matches "X-AB" but not "ABX".
                if (!string.IsNullOrWhiteSpace(parametre.Kod))
                    sql += " AND [CODE] LIKE '%" + parametre.Kod.Replace("'", "''").Replace("%", "[%]") + "'";

                if (!string.IsNullOrWhiteSpace(parametre.Aciklama))
                    sql += " AND [DEFINITION_] LIKE '%" + parametre.Aciklama.Replace("'", "''").Replace("%", "[%]") + "'";

                if (!string.IsNullOrWhiteSpace(parametre.OzelKod))
                    sql += " AND [SPECODE] LIKE '%" + parametre.OzelKod.Replace("'", "''").Replace("%", "[%]") + "'";

                if (!string.IsNullOrWhiteSpace(parametre.OzelKod2))
                    sql += " AND [CYPHCODE] LIKE '%" + parametre.OzelKod2.Replace("'", "''").Replace("%", "[%]") + "'";

                if (!string.IsNullOrWhiteSpace(parametre.OzelKod3))
                    sql += " AND [TRADINGGRP] LIKE '%" + parametre.OzelKod3.Replace("'", "''").Replace("%", "[%]") + "'";

                if (!string.IsNullOrWhiteSpace(parametre.OzelKod4))
                    sql += " AND [SPECODE2] LIKE '%" + parametre.OzelKod4.Replace("'", "''").Replace("%", "[%]") + "'";

                if (!string.IsNullOrWhiteSpace(parametre.OzelKod5))
                    sql += " AND [SPECODE3] LIKE '%" + parametre.OzelKod5.Replace("'", "''").Replace("%", "[%]") + "'";

            // This check sits inside the parametre null check, so a null parametre skips it and
            // the method returns every matching card.
            if (parametre.SadeceUretimEmriOlanlar)
                {
                    var uretimDatabase = new UretimDatabase(_uretimCalismaVeritabani);
                    var uretimEmriCariKodlari = uretimDatabase.UretimeTanimliCariKodlariAl(true);

                    // Each code is wrapped in quotes with embedded quotes doubled, so O'K becomes
                    // 'O''K' in the IN list.
                    uretimEmriCariKodlari = uretimEmriCariKodlari.Select(kod => "'" + kod.Replace("'", "''") + "'").ToList();

                    // With no codes, no card can qualify, so the method returns an empty list
                    // before building an empty IN list.
                    if (uretimEmriCariKodlari.Count == 0)
                        return new List<LOGOCari>();

                    // The whole code list goes into the IN clause, however many codes there are.
                    sql += " AND [CODE] IN (" + string.Join(",", uretimEmriCariKodlari) + ")";
                }
            }

            sql += " ORDER BY [CODE]";

            return Database.Read<LOGOCari>(sql);
        }
    }
}
