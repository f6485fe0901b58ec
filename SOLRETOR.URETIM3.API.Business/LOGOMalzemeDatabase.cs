/*
 * Queries a firm's LOGO_FIRMA_..._ITEMS table, accepting firm numbers 0 to 999. MalzemeBul returns
 * rows with ACTIVE 0 and CARDTYPE 1 or 2, narrowed by the filter model's condition strings.
 * MalzemeBarkodlariniAl returns Id, code and barcode for the given item references that also
 * appear in the firm's UNITBARCODE table.
 */
using SOLRETOR.URETIM3.API.Core.Entity;
using SOLRETOR.URETIM3.API.Core.Models;
using SOLRETOR.URETIM3.API.DataAccess;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SOLRETOR.URETIM3.API.Business
{
    public class LOGOMalzemeDatabase : DatabaseBaseLOGO
    {
        public List<LOGOMalzemeViewModel> MalzemeBul(int firmaNumarasi, LogoMalzemeBulFilterModel filtre)
        {
            if (firmaNumarasi < 0 || firmaNumarasi > 999)
                throw new ArgumentOutOfRangeException("Lütfen geçerli bir firma numarası giriniz!");

            string firmaNoStr = UcHaneliFirmaNumarasiOlustur(firmaNumarasi);

            string sql = @"SELECT [LOGICALREF] AS [Id], [CARDTYPE] AS [Tur], [CODE] AS [Kod], [NAME] AS [Aciklama], [SPECODE] AS [OzelKod], [SPECODE2] AS [OzelKod2], [SPECODE3] AS [OzelKod3], [SPECODE4] AS [OzelKod4], [SPECODE5] AS [OzelKod5]
                                    FROM [LOGO_FIRMA_" + firmaNoStr + @"_ITEMS] 
                                    WHERE [CARDTYPE] IN (1,2)  AND ACTIVE = 0";

            // A null filter gives a null list, and null?.Count > 0 is false, so no clause is
            // added. Otherwise every condition string is appended as it stands, joined with AND.
            var whereConditions = filtre?.KosullariAl();

            if (whereConditions?.Count > 0)
            {
                string filtreSorgu = string.Join(" AND ", whereConditions);

                sql = sql + " AND " +  filtreSorgu;
            }

            return Database.Read<LOGOMalzemeViewModel>(sql);
        }

        public List<LOGOMalzemeBarkodViewModel> MalzemeBarkodlariniAl(int firmaNumarasi, IEnumerable<int> malzemeReferanslari)
        {
            if (firmaNumarasi < 0 || firmaNumarasi > 999)
                throw new ArgumentOutOfRangeException("Lütfen geçerli bir firma numarası giriniz!");

            if (malzemeReferanslari == null)
                throw new ArgumentNullException("Geçerli malzeme referansları giriniz!");

            // Empty input returns an empty list without a query, so the SQL never gets an empty IN
            // list.
            if (!malzemeReferanslari.Any())
                return new List<LOGOMalzemeBarkodViewModel>();

            string firmaNoStr = UcHaneliFirmaNumarasiOlustur(firmaNumarasi);

            // Both IN tests must hold, so an item in the list with no UNITBARCODE row is not
            // returned.
            string sql = @"SELECT [LOGICALREF] AS [Id], [CODE] AS [Kod], [BARCODE] AS [Barkod] FROM [LOGO_FIRMA_" + firmaNoStr + @"_ITEMS] 
                                    WHERE [LOGICALREF] IN (SELECT [ITEMREF] FROM [LOGO_FIRMA_" + firmaNoStr + "_UNITBARCODE]) AND [LOGICALREF] IN (" + string.Join(",", malzemeReferanslari) + ")";

            return Database.Read<LOGOMalzemeBarkodViewModel>(sql);
        }
    }


}
