/*
 * Reads LOGOBirim rows from a firm's UNITS table, whose name embeds the string returned by
 * UcHaneliFirmaNumarasiOlustur. BirimleriAl fetches units from an explicit list of references.
 * MalzemeIdIleBul collects the units that one item's six unit columns point to in the same firm's
 * ITEMS table.
 */
using SOLRETOR.URETIM3.API.Core.Entity;
using SOLRETOR.URETIM3.API.Core.Entity.Enum;
using SOLRETOR.URETIM3.API.Core.MsSQL;
using SOLRETOR.URETIM3.API.DataAccess;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SOLRETOR.URETIM3.API.Business
{
    public class LOGOBirimDatabase : DatabaseBaseLOGO
    {
        public List<LOGOBirim> BirimleriAl(int firmaNo, IEnumerable<int> birimReferanslari)
        {
            // Firm numbers outside 1 to 999 are rejected before any SQL is built.
            if (firmaNo < 1 || firmaNo > 999)
                throw new ArgumentOutOfRangeException("Lütfen geçerli bir firma numarası giriniz!");

            if (birimReferanslari == null)
                throw new ArgumentNullException("Geçerli birim referansları giriniz!");

            // An empty list returns an empty result without a query, since the IN list below would
            // otherwise have nothing in it.
            if (!birimReferanslari.Any())
                return new List<LOGOBirim>();

            // References {3, 7} become "3,7", giving WHERE [LOGICALREF] IN (3,7).
            string birimler = string.Join(",", birimReferanslari);

            string firmaNoStr = UcHaneliFirmaNumarasiOlustur(firmaNo);

            string sql = "SELECT [LOGICALREF], [CODE], [NAME], [UNITSETREF], [LINENR], [MAINUNIT], [CONVFACT1], [CONVFACT2] FROM [LOGO_FIRMA_" + firmaNoStr + "_UNITS] WHERE [LOGICALREF] IN (" + birimler + ")";

            return Database.Read<LOGOBirim>(sql);
        }

        public List<LOGOBirim> MalzemeIdIleBul(int firmaNo, int malzemeId)
        {
            string firmaNoStr = UcHaneliFirmaNumarasiOlustur(firmaNo);

            // The inner UNION gathers BIRIM1REF through BIRIM6REF of the item whose LOGICALREF is
            // malzemeId and drops duplicates. The outer IN then keeps the units whose LOGICALREF
            // is one of them. {0} and {1} both carry firmaNoStr.
            var sql = string.Format(@"SELECT [LOGICALREF], [CODE], [NAME], [UNITSETREF], [LINENR], [MAINUNIT], [CONVFACT1], [CONVFACT2] FROM [LOGO_FIRMA_{0}_UNITS] 
                        WHERE [LOGICALREF]  IN (SELECT * FROM (
                        SELECT [BIRIM1REF] FROM [LOGO_FIRMA_{1}_ITEMS] WHERE [LOGICALREF] = {2}
                        UNION
                        SELECT [BIRIM2REF] FROM [LOGO_FIRMA_{1}_ITEMS] WHERE [LOGICALREF] = {2}
                        UNION
                        SELECT [BIRIM3REF] FROM [LOGO_FIRMA_{1}_ITEMS] WHERE [LOGICALREF] = {2}
                        UNION
                        SELECT [BIRIM4REF] FROM [LOGO_FIRMA_{1}_ITEMS] WHERE [LOGICALREF] = {2}
                        UNION
                        SELECT [BIRIM5REF] FROM [LOGO_FIRMA_{1}_ITEMS] WHERE [LOGICALREF] = {2}
                        UNION
                        SELECT [BIRIM6REF] FROM [LOGO_FIRMA_{1}_ITEMS] WHERE [LOGICALREF] = {2}
                        ) AS BIRIMREFS)", firmaNoStr, firmaNoStr, malzemeId);

            return Database.Read<LOGOBirim>(sql);
        }
    }
}
