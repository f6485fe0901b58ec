/*
 * Builds a database server from SQL scripts in a temporary folder and hosts the API in memory,
 * with its connection strings aimed at that server. It then seeds a login user and a work-area row
 * and puts the token from api/Token on the shared HttpClient. Tests seed rows through Insert,
 * Execute and Scalar, each of which opens its own SqlConnection, and read endpoints through Get.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace SOLRETOR.URETIM3.API.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in with the database scripts, hosts the API against it and signs
    /// in as a user of the work catalog WORK.
    /// </summary>
    public class ApiFixture : IDisposable
    {
        public const string Work = "URETIM_001_01";
        public static readonly string Root = FindRoot();
        /// <summary>
        /// The GUID makes the folder unique per fixture. It holds the server's files and the
        /// webhook log, and Dispose deletes it.
        /// </summary>
        private readonly string _data = Path.Combine(Path.GetTempPath(), "standin-" + Guid.NewGuid().ToString("N"));
        private readonly SqlServerStandIn.Server _server;
        public readonly WebApplicationFactory<Program> Factory;
        public readonly HttpClient Client;
        public int UserId;

        public ApiFixture()
        {
            _server = new SqlServerStandIn.Server(_data, new Dictionary<string, string>
            {
                ["RMES"] = "database/Master.sql", ["SOLRETOR"] = "database/SOLRETOR.sql",
                [Work] = "database/UretimCalisma.sql", ["LOGO"] = "stubs/SqlServer/LOGO.sql"
            }.Select(s => new KeyValuePair<string, string>(s.Key, Path.Combine(Root, s.Value))));
            _server.Start(0);
            // ConnectionString reads _server.Port, so this can only follow Start. The in-memory
            // values are added last, so they override the app's own settings for these keys.
            Factory = new WebApplicationFactory<Program>().WithWebHostBuilder(b => b.ConfigureAppConfiguration((c, config) =>
                config.AddInMemoryCollection(new Dictionary<string, string>
                {
                    ["ConnectionStrings:SOLRETORUretim3_CS"] = ConnectionString("RMES"),
                    ["ConnectionStrings:LOGO_CS"] = ConnectionString("LOGO"),
                    ["WEB_HOOKS_LOG_FILE_NAME"] = Path.Combine(_data, "webhooks.log")
                })));
            Client = Factory.CreateClient();
            // Must come before the token request, which signs in with these credentials. FIRMANO 1
            // and DONEMNO 1 match the work-area row below, which names Work as its catalog.
            UserId = Insert("RMES", "KULLANICI", new { KULLANICI = "operator", SIFRE = "secret", YETKI = "ADMIN", FIRMANO = (short)1, DONEMNO = (short)1 });
            Insert("RMES", "CALISMAALANIFIRMADONEM", new { CALISMAALANIID = 1, VT = Work, FIRMANO = (short)1, DONEMNO = (short)1 });
            var token = Client.PostAsync("api/Token", Json(new { Username = "operator", Password = "secret" })).Result;
            // The whole response body is taken as the bearer token, without parsing.
            Client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token.Content.ReadAsStringAsync().Result);
        }

        public string ConnectionString(string catalog) => $"Server=127.0.0.1,{_server.Port};Initial Catalog={catalog};User Id=sa;Password=x;";

        public static int FreePort()
        {
            // Port 0 lets the OS choose a free loopback port. The listener stops at once, so
            // nothing listens on the returned port until a caller binds it.
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static StringContent Json(object body) => new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");

        /// <summary>Inserts one row from the object's properties and returns its identity, if any.</summary>
        public int Insert(string catalog, string table, object row)
        {
            var props = row.GetType().GetProperties();
            // Property names become both the columns and the parameters, so new { NO = 10, ACK =
            // "x" } on ROTA gives INSERT INTO ROTA (NO,ACK) VALUES (@NO,@ACK). Columns whose names
            // are not C# identifiers need Execute instead.
            string sql = $"INSERT INTO {table} ({string.Join(",", props.Select(p => p.Name))}) VALUES ({string.Join(",", props.Select(p => "@" + p.Name))})";
            // The identity comes from the trailing SELECT, which runs in the same batch and on the
            // same connection as the insert.
            return Convert.ToInt32(Scalar(catalog, sql + "; SELECT last_insert_rowid()", row));
        }

        public int Execute(string catalog, string sql, object parameters = null)
        {
            using var connection = new SqlConnection(ConnectionString(catalog));
            connection.Open();
            using var command = Command(connection, sql, parameters);
            return command.ExecuteNonQuery();
        }

        public object Scalar(string catalog, string sql, object parameters = null)
        {
            using var connection = new SqlConnection(ConnectionString(catalog));
            connection.Open();
            using var command = Command(connection, sql, parameters);
            return command.ExecuteScalar();
        }

        private static SqlCommand Command(SqlConnection connection, string sql, object parameters)
        {
            var command = new SqlCommand(sql, connection);
            // A null parameters object adds no parameters. A null property becomes DBNull.Value,
            // so the column receives SQL NULL.
            foreach (var p in parameters?.GetType().GetProperties() ?? new System.Reflection.PropertyInfo[0])
                command.Parameters.AddWithValue("@" + p.Name, p.GetValue(parameters) ?? DBNull.Value);
            return command;
        }

        public JToken Get(string url)
        {
            var response = Client.GetAsync(url).Result;
            string text = response.Content.ReadAsStringAsync().Result;
            Assert.True(response.IsSuccessStatusCode, $"{url}: {(int)response.StatusCode} {text}");
            // A success with an empty body, such as 204 No Content, returns null instead of
            // reaching JToken.Parse.
            return text.Length == 0 ? null : JToken.Parse(text);
        }

        private static string FindRoot()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "database"))) dir = dir.Parent;
            return dir.FullName;
        }

        public void Dispose()
        {
            // The API host is disposed before the server it talks to is stopped. The IOException
            // catch keeps a file still in use from failing teardown.
            Client.Dispose();
            Factory.Dispose();
            _server.Stop();
            try { Directory.Delete(_data, true); } catch (IOException) { }
        }
    }

    /// <summary>
    /// Each class marked [Collection("api")] shares this one ApiFixture. xUnit runs a collection's
    /// tests one at a time, so the shared database and static settings never see concurrent tests.
    /// </summary>
    [CollectionDefinition("api")]
    public class ApiCollection : ICollectionFixture<ApiFixture>
    {
    }
}
