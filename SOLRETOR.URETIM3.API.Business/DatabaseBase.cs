/*
 * Keeps one DataAccess.Database per instance, built from a connection string that subclasses take
 * from the static SOLRETORUretim3_CS or LOGO_CS. The catalog can be swapped while the server and
 * login stay the same.
 */
using System.Data.SqlClient;
using System.Runtime.CompilerServices;

namespace SOLRETOR.URETIM3.API.Business
{
    public abstract class DatabaseBase
    {
        public const string SOLRETORUretim3_CS_TEST = "Server=.; Initial Catalog=RMES; User Id=sa; Password=<password>;";

        public const string LOGO_CS_TEST = "Server=.; Initial Catalog=LOGOGO3; User Id=sa; Password=<password>;";

        public static string SOLRETORUretim3_CS { get; set; }
        public static string LOGO_CS { get; set; }


        protected string ConnectionString;

        protected DataAccess.Database Database { get; private set; }



        [MethodImpl(MethodImplOptions.NoInlining)]
        public DatabaseBase(string connectionString)
        {
            ConnectionString = connectionString;

            Database = new DataAccess.Database(connectionString);

        }


        /// <summary>
        /// ConnectionString is not updated, so every later switch starts again from the first
        /// string's settings.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ChangeDatabase(string databaseName)
        {
            Database = GetNewDatabase(databaseName);

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataAccess.Database GetNewDatabase(string databaseName)
        {
            // For example, a string with Initial Catalog=RMES and the name X gives the same server
            // and credentials with Initial Catalog=X.
            var builder = new SqlConnectionStringBuilder(ConnectionString);
            builder.InitialCatalog = databaseName;

            return new DataAccess.Database(builder.ToString());
        }

    }
}
