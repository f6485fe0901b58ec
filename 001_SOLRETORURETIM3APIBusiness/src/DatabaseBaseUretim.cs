using System.Data.SqlClient;

namespace SOLRETOR.URETIM3.API.Business
{
    public class DatabaseBaseUretim : DatabaseBase 
    {
        public readonly string UretimCalismaVeritabani;

        //genel kısımlar için
        public static string MasterUretimVeritabani
        {
            get
            {
                // The master catalog is read from SOLRETORUretim3_CS on every access, so a later
                // change to that string is seen right away.
                var bdrSTmsSqlConnection = new SqlConnectionStringBuilder(SOLRETORUretim3_CS);

                return bdrSTmsSqlConnection.InitialCatalog;
            }
        }

    }
}
