/*
 * Base for classes that work against the LOGO_CS connection.
 */
using System.Data.SqlClient;
using System.Runtime.CompilerServices;

namespace SOLRETOR.URETIM3.API.Business
{
    public class DatabaseBaseLOGO: DatabaseBase
    {
        public DatabaseBaseLOGO() : base(LOGO_CS)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected string UcHaneliFirmaNumarasiOlustur(int firmaNumarasi)
        {
            // 7 gives 007, while 1234 stays 1234 because PadLeft never truncates.
            return firmaNumarasi.ToString().PadLeft(3, '0');
        }
    }
}
