/*
 * Finds the catalog that holds the working data for a firm and period by reading the
 * CalismaAlaniFirmaDonem table in the master catalog. When no row matches, it falls back to the
 * master catalog's own name.
 */
using SOLRETOR.URETIM3.API.Core.Entity;
using SOLRETOR.URETIM3.API.Core.MsSQL;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.CompilerServices;

namespace SOLRETOR.URETIM3.API.Business
{
    public class CalismaAlaniDatabase : DatabaseBaseUretim
    {

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string CalismaAlaniVeritabaniBul(short firmaNo, short donemNo)
        {
            // Both shorts are written straight into the filter text. If several rows match, the
            // first row read wins.
            var firmaDonem = Database.GetTable<CalismaAlaniFirmaDonem>()
           .Select()
           .Where(nameof(CalismaAlaniFirmaDonem.FirmaNo) + " = " + firmaNo.ToString())
           .Where(nameof(CalismaAlaniFirmaDonem.DonemNo) + " = " + donemNo.ToString())
           .ToList().FirstOrDefault();

            if (firmaDonem == null)
            {
                return MasterCalismaAlaniAl();
            }

            return firmaDonem.Veritabani;
        }

        //master database den çalışma alanı veritabanı bilgisini kullanıyor
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string MasterCalismaAlaniAl()
        {
            return new SqlConnectionStringBuilder(SOLRETORUretim3_CS).InitialCatalog;
        }
    }
}
