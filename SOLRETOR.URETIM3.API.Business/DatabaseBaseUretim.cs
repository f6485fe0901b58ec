using System.Data.SqlClient;

namespace SOLRETOR.URETIM3.API.Business
{
    public class DatabaseBaseUretim : DatabaseBase 
    {
        public readonly string UretimCalismaVeritabani;

        /// <summary>
        /// Opens the master catalog of SOLRETORUretim3_CS.
        /// </summary>
        public DatabaseBaseUretim() : base(SOLRETORUretim3_CS)
        {
            UretimCalismaVeritabani = MasterUretimVeritabani;
        }

        /// <summary>
        /// Opens the work catalog of that name on the master connection's server.
        /// </summary>
        public DatabaseBaseUretim(string database) : base(SOLRETORUretim3_CS)
        {
            UretimCalismaVeritabani = database;
            ChangeDatabase(database);
        }

        //genel kısımlar için
        public static string MasterUretimVeritabani
        {
            get
            {
                // The master catalog is read from SOLRETORUretim3_CS on every access, so a later
                // change to that string is seen right away.
                return new SqlConnectionStringBuilder(SOLRETORUretim3_CS).InitialCatalog;
            }
        }

    }
}
