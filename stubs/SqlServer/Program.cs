// SQL Server stand-in: a plain TDS 7.4 listener on 127.0.0.1 that System.Data.SqlClient talks to,
// with no TLS and any login accepted. It is not SQL Server: it hands each statement on to SQLite
// (Microsoft.Data.Sqlite), one SQLite file per catalog in a data folder, and rewrites only the T-SQL
// that this project's statements and database scripts use.
// Usage: SqlServerStandIn [--port 14330] [--data ./data] [--script CATALOG=FILE]...
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>
    /// Program reads the port, the data folder and catalog scripts from pairs of arguments, and
    /// Server runs each script only for a catalog whose SQLite file does not exist yet, splitting
    /// it at GO lines. Each accepted connection gets a Session that reads TDS messages and opens
    /// the catalog named at login. The Session passes batch and RPC text through Translator into
    /// SQLite and writes the results back as TDS tokens through Writer.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 14330;
            string data = "data";
            var scripts = new List<KeyValuePair<string, string>>();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--data") data = args[i + 1];
                else if (args[i] == "--script")
                {
                    var kv = args[i + 1].Split('=', 2);
                    scripts.Add(new KeyValuePair<string, string>(kv[0], kv[1]));
                }
            }
            var server = new Server(data, scripts);
            server.Start(port);
            Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{server.Port}, data in {Path.GetFullPath(data)}");
            Thread.Sleep(Timeout.Infinite);
        }
    }

    public class Server
    {
        private readonly string _dataDir;
        private TcpListener _listener;
        public int Port { get; private set; }

        public Server(string dataDir, IEnumerable<KeyValuePair<string, string>> scripts)
        {
            scripts = scripts.ToList();
            _dataDir = Path.GetFullPath(dataDir);
            Directory.CreateDirectory(_dataDir);
            var fresh = scripts.Select(s => s.Key.ToUpperInvariant()).Where(c => !File.Exists(CatalogPath(c))).ToHashSet();
            foreach (var script in scripts)
            {
                if (!fresh.Contains(script.Key.ToUpperInvariant())) continue;
                var session = new Session(this, null, script.Key);
                foreach (var batch in Regex.Split(File.ReadAllText(script.Value), @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                    if (batch.Trim().Length > 0)
                        session.Execute(batch, new Dictionary<string, object>(), false, true);
                session.Close();
            }
        }

        public string CatalogPath(string catalog) => Path.Combine(_dataDir, catalog.ToUpperInvariant() + ".db");

        /// <summary>Starts listening (port 0 takes a free one) and returns at once.</summary>
        public void Start(int port)
        {
            // The listener binds the loopback address only, whereas SQL Server can accept
            // connections from other hosts.
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client;
                    try { client = _listener.AcceptTcpClient(); } catch { return; }
                    new Thread(() => new Session(this, client, null).Run()) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop() => _listener.Stop();
    }

    enum ColType { Int1, Int2, Int4, Int8, Bit, Float, Decimal, DateTime, Str, Bin }

    class Session
    {
        const int PacketSize = 4096;
        private readonly Server _server;
        private readonly TcpClient _client;
        private NetworkStream _stream;
        private SqliteConnection _db;
        private string _catalog;
        private readonly HashSet<string> _attached = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private long _transaction;

        public Session(Server server, TcpClient client, string catalog)
        {
            _server = server;
            _client = client;
            if (catalog != null) Open(catalog);
        }

        private void Open(string catalog)
        {
            _catalog = catalog;
            bool isNew = !File.Exists(_server.CatalogPath(catalog));
            _db = new SqliteConnection($"Data Source={_server.CatalogPath(catalog)};Default Timeout=30;Pooling=False");
            _db.Open();
            // GETDATE here returns local time as text, where SQL Server returns a datetime value;
            // as text it compares with the ISO date strings the tables hold.
            _db.CreateFunction("GETDATE", () => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture));
            _db.CreateFunction("LEN", (string s) => s == null ? (int?)null : s.TrimEnd().Length);
            if (isNew) Raw("PRAGMA journal_mode=WAL");
        }

        public void Close() => _db?.Dispose();

        private void Raw(string sql)
        {
            using var cmd = _db.CreateCommand();
            cmd.CommandText = sql;
            cmd.ExecuteNonQuery();
        }

        public void Run()
        {
            try
            {
                _stream = _client.GetStream();
                while (true)
                {
                    byte[] msg = ReadMessage(out byte type);
                    if (msg == null) break;
                    switch (type)
                    {
                        case 0x12: Send(PreLoginReply()); break;
                        case 0x10: Login(msg); break;
                        case 0x01: Batch(msg); break;
                        case 0x03: Rpc(msg); break;
                        case 0x0E: TransactionManager(msg); break;
                        case 0x06: Send(Done(0xFD, 0x20, 0, 0)); break;
                    }
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            finally
            {
                Close();
                _client.Close();
            }
        }

        private byte[] ReadMessage(out byte type)
        {
            type = 0;
            var ms = new MemoryStream();
            var header = new byte[8];
            while (true)
            {
                if (!ReadExact(header, 8)) return null;
                type = header[0];
                int len = (header[2] << 8) | header[3];
                var body = new byte[len - 8];
                if (!ReadExact(body, body.Length)) return null;
                ms.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0) return ms.ToArray();
            }
        }

        private bool ReadExact(byte[] buf, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = _stream.Read(buf, read, count - read);
                if (n <= 0) return false;
                read += n;
            }
            return true;
        }

        private void Send(byte[] msg, byte type = 0x04)
        {
            int max = PacketSize - 8, offset = 0;
            byte packetId = 1;
            do
            {
                int n = Math.Min(max, msg.Length - offset);
                bool last = offset + n >= msg.Length;
                var packet = new byte[n + 8];
                packet[0] = type;
                packet[1] = (byte)(last ? 1 : 0);
                packet[2] = (byte)((n + 8) >> 8);
                packet[3] = (byte)(n + 8);
                packet[6] = packetId++;
                Array.Copy(msg, offset, packet, 8, n);
                _stream.Write(packet, 0, packet.Length);
                offset += n;
            } while (offset < msg.Length);
        }

        private static byte[] PreLoginReply()
        {
            // VERSION (6), ENCRYPTION (1) = NOT_SUP, INSTOPT (1), THREADID (0), MARS (1), terminator
            var w = new Writer();
            int dataStart = 5 * 5 + 1;
            (byte token, byte[] data)[] options =
            {
                (0, new byte[] { 16, 0, 0x07, 0xD0, 0, 0 }), (1, new byte[] { 2 }), (2, new byte[] { 0 }),
                (3, new byte[0]), (4, new byte[] { 0 })
            };
            int offset = dataStart;
            foreach (var o in options)
            {
                w.Byte(o.token);
                w.Byte((byte)(offset >> 8)); w.Byte((byte)offset);
                w.Byte((byte)(o.data.Length >> 8)); w.Byte((byte)o.data.Length);
                offset += o.data.Length;
            }
            w.Byte(0xFF);
            foreach (var o in options) w.Bytes(o.data);
            return w.ToArray();
        }

        private void Login(byte[] msg)
        {
            int ib = BitConverter.ToUInt16(msg, 68), cch = BitConverter.ToUInt16(msg, 70);
            // A login that names no database opens master here, where SQL Server would use the
            // login's default database. Open also creates a missing catalog file, whereas SQL
            // Server refuses a login to a database that does not exist.
            string database = cch > 0 ? Encoding.Unicode.GetString(msg, ib, cch * 2) : "master";
            Open(database);
            var w = new Writer();
            EnvChange(w, 1, BVarchar(database), BVarchar("master"));
            EnvChange(w, 7, new byte[] { 5, 0x09, 0x04, 0xD0, 0x00, 0x34 }, new byte[] { 0 });
            var ack = new Writer();
            ack.Byte(1); ack.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            ack.Bytes(BVarchar("SQL Server stand-in")); ack.Bytes(new byte[] { 16, 0, 0x07, 0xD0 });
            w.Byte(0xAD); w.UShort(ack.Length); w.Bytes(ack.ToArray());
            EnvChange(w, 4, BVarchar(PacketSize.ToString()), BVarchar(PacketSize.ToString()));
            w.Bytes(Done(0xFD, 0, 0, 0));
            Send(w.ToArray());
        }

        private static void EnvChange(Writer w, byte kind, byte[] newValue, byte[] oldValue)
        {
            w.Byte(0xE3); w.UShort(1 + newValue.Length + oldValue.Length);
            w.Byte(kind); w.Bytes(newValue); w.Bytes(oldValue);
        }

        private static byte[] BVarchar(string s)
        {
            var b = Encoding.Unicode.GetBytes(s);
            var r = new byte[b.Length + 1];
            r[0] = (byte)s.Length;
            b.CopyTo(r, 1);
            return r;
        }

        private static byte[] Done(byte token, int status, int command, long count)
        {
            var w = new Writer();
            w.Byte(token); w.UShort(status); w.UShort(command); w.Long(count);
            return w.ToArray();
        }

        private void Batch(byte[] msg)
        {
            int headers = BitConverter.ToInt32(msg, 0);
            string sql = Encoding.Unicode.GetString(msg, headers, msg.Length - headers);
            Send(Execute(sql, new Dictionary<string, object>(), false, false));
        }

        private void TransactionManager(byte[] msg)
        {
            int headers = BitConverter.ToInt32(msg, 0);
            int request = BitConverter.ToUInt16(msg, headers);
            var w = new Writer();
            var descriptor = BitConverter.GetBytes(_transaction);
            // Only begin, commit and rollback requests are acted on, and the descriptor is a tick
            // count. Any other transaction manager request gets a bare DONE with nothing done,
            // while SQL Server also handles requests such as save points.
            if (request == 5)
            {
                Raw("BEGIN");
                _transaction = Environment.TickCount64;
                EnvChange(w, 8, Prefixed(BitConverter.GetBytes(_transaction)), new byte[] { 0 });
            }
            else if (request == 7 || request == 8)
            {
                Raw(request == 7 ? "COMMIT" : "ROLLBACK");
                _transaction = 0;
                EnvChange(w, (byte)(request == 7 ? 9 : 10), new byte[] { 0 }, Prefixed(descriptor));
            }
            w.Bytes(Done(0xFD, 0, 0, 0));
            Send(w.ToArray());
        }

        private static byte[] Prefixed(byte[] b) => new[] { (byte)b.Length }.Concat(b).ToArray();

        private void Rpc(byte[] msg)
        {
            var r = new Reader(msg);
            r.Pos = BitConverter.ToInt32(msg, 0);
            int nameLen = r.UShort();
            // Every RPC is read as sp_executesql. The procedure name or id is skipped, the first
            // parameter is taken as the statement text, and the second, the parameter
            // declarations, is dropped. SQL Server instead runs whichever procedure the request
            // names.
            if (nameLen == 0xFFFF) r.UShort(); else r.Pos += nameLen * 2;
            r.UShort();
            string sql = null;
            var parameters = new Dictionary<string, object>();
            int index = 0;
            while (r.Pos < msg.Length)
            {
                string name = Encoding.Unicode.GetString(msg, r.Pos + 1, msg[r.Pos] * 2);
                r.Pos += 1 + msg[r.Pos] * 2;
                r.Byte();
                object value = r.TypedValue();
                if (index == 0) sql = (string)value;
                else if (index > 1) parameters[name.TrimStart('@').ToLowerInvariant()] = value;
                index++;
            }
            Send(Execute(sql, parameters, true, false));
        }

        /// <summary>Runs a T-SQL batch and returns the response tokens.</summary>
        public byte[] Execute(string sql, Dictionary<string, object> parameters, bool rpc, bool script)
        {
            var w = new Writer();
            var statements = Translator.Split(Translator.Rewrite(sql, this));
            for (int i = 0; i < statements.Count; i++)
            {
                bool last = i == statements.Count - 1;
                byte doneToken = rpc ? (byte)0xFF : (byte)0xFD;
                try
                {
                    RunStatement(statements[i], parameters, w, doneToken, last && !rpc);
                }
                catch (Exception e)
                {
                    if (script) throw new InvalidOperationException($"{e.Message} in: {statements[i]}", e);
                    Error(w, e.Message);
                    w.Bytes(Done(doneToken, 0x02, 0, 0));
                    break;
                }
            }
            if (rpc)
            {
                w.Byte(0x79); w.Int(0);
                w.Bytes(Done(0xFE, 0, 0, 0));
            }
            return w.ToArray();
        }

        public string AttachName(string catalog)
        {
            if (string.Equals(catalog, _catalog, StringComparison.OrdinalIgnoreCase)) return "";
            if (_attached.Add(catalog))
                Raw($"ATTACH DATABASE '{_server.CatalogPath(catalog).Replace("'", "''")}' AS [{catalog}]");
            return $"[{catalog}].";
        }

        private void RunStatement(string stmt, Dictionary<string, object> parameters, Writer w, byte doneToken, bool last)
        {
            var selectInto = Regex.Match(stmt, @"^\s*SELECT\s+(?<cols>.*?)\s+INTO\s+\[(?<t>#\w+)\]\s+(?<rest>FROM\b.*)$", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            if (selectInto.Success)
            {
                // the temp table keeps the declared column types of the columns it is made from
                string select = $"SELECT {selectInto.Groups["cols"].Value} {selectInto.Groups["rest"].Value}";
                var columns = new List<string>();
                using (var cmd = Command(select + " LIMIT 0", parameters))
                using (var reader = cmd.ExecuteReader())
                    for (int c = 0; c < reader.FieldCount; c++)
                        columns.Add($"[{reader.GetName(c)}] {reader.GetDataTypeName(c)}");
                string table = $"temp.[{selectInto.Groups["t"].Value}]";
                Raw($"DROP TABLE IF EXISTS {table}");
                Raw($"CREATE TABLE {table} ({string.Join(", ", columns)})");
                stmt = $"INSERT INTO {table} {select}";
            }
            string verb = Regex.Match(stmt, @"^\s*(\w+)").Groups[1].Value.ToUpperInvariant();
            int command = verb switch { "INSERT" => 0xC3, "DELETE" => 0xC4, "UPDATE" => 0xC5, "SELECT" => 0xC1, _ => 0 };
            var bitColumns = Translator.BitColumns(stmt);
            using (var cmd = Command(stmt, parameters))
            using (var reader = cmd.ExecuteReader())
            {
                long rows = 0;
                if (reader.FieldCount > 0)
                {
                    var data = new List<object[]>();
                    while (reader.Read())
                    {
                        var row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        data.Add(row);
                    }
                    var types = new ColType[reader.FieldCount];
                    w.Byte(0x81); w.UShort(reader.FieldCount);
                    for (int c = 0; c < reader.FieldCount; c++)
                    {
                        string name = reader.GetName(c);
                        types[c] = bitColumns.Contains(name) ? ColType.Bit : TypeOf(reader.GetDataTypeName(c), data, c);
                        w.Int(0); w.UShort(0x0001);
                        WriteTypeInfo(w, types[c]);
                        w.Bytes(BVarchar(name));
                    }
                    foreach (var row in data)
                    {
                        w.Byte(0xD1);
                        for (int c = 0; c < row.Length; c++) WriteValue(w, types[c], row[c]);
                    }
                    rows = data.Count;
                }
                reader.Close();
                if (command != 0xC1 && reader.RecordsAffected >= 0) rows = reader.RecordsAffected;
                int status = (last ? 0 : 0x01) | (command != 0 ? 0x10 : 0);
                w.Bytes(Done(doneToken, status, command, rows));
            }
        }

        private SqliteCommand Command(string sql, Dictionary<string, object> parameters)
        {
            var cmd = _db.CreateCommand();
            cmd.CommandText = sql;
            foreach (var p in parameters)
                if (Regex.IsMatch(sql, "@" + Regex.Escape(p.Key) + @"\b"))
                    cmd.Parameters.AddWithValue("@" + p.Key, p.Value ?? DBNull.Value);
            return cmd;
        }

        private static ColType TypeOf(string declared, List<object[]> data, int c)
        {
            string decl = Regex.Match(declared ?? "", @"^\w*").Value.ToUpperInvariant();
            switch (decl)
            {
                case "INT": return ColType.Int4;
                case "SMALLINT": return ColType.Int2;
                case "BIGINT": return ColType.Int8;
                case "TINYINT": return ColType.Int1;
                case "BIT": return ColType.Bit;
                case "FLOAT": case "DOUBLE": return ColType.Float;
                case "DECIMAL": case "NUMERIC": case "MONEY": case "SMALLMONEY": return ColType.Decimal;
                case "DATETIME": case "DATE": case "SMALLDATETIME": case "DATETIME2": return ColType.DateTime;
                case "NVARCHAR": case "VARCHAR": case "NCHAR": case "CHAR": case "NTEXT": case "UNIQUEIDENTIFIER": return ColType.Str;
                case "VARBINARY": case "BINARY": case "IMAGE": return ColType.Bin;
            }
            // expressions and SQLite's own type names: typed from their values
            var values = data.Select(r => r[c]).Where(v => v != null && v != DBNull.Value).ToList();
            if (values.Any(v => v is string)) return ColType.Str;
            if (values.Any(v => v is byte[])) return ColType.Bin;
            if (values.Any(v => v is double)) return ColType.Float;
            return values.All(v => (long)v >= int.MinValue && (long)v <= int.MaxValue) ? ColType.Int4 : ColType.Int8;
        }

        private static void WriteTypeInfo(Writer w, ColType t)
        {
            switch (t)
            {
                case ColType.Int1: w.Byte(0x26); w.Byte(1); break;
                case ColType.Int2: w.Byte(0x26); w.Byte(2); break;
                case ColType.Int4: w.Byte(0x26); w.Byte(4); break;
                case ColType.Int8: w.Byte(0x26); w.Byte(8); break;
                case ColType.Bit: w.Byte(0x68); w.Byte(1); break;
                case ColType.Float: w.Byte(0x6D); w.Byte(8); break;
                // Every decimal column is described as precision 38 and scale 6, and WriteValue
                // rounds values to six places. SQL Server reports each column's declared precision
                // and scale.
                case ColType.Decimal: w.Byte(0x6A); w.Byte(17); w.Byte(38); w.Byte(DecimalScale); break;
                case ColType.DateTime: w.Byte(0x6F); w.Byte(8); break;
                // Every text column goes out as nvarchar(max) and every binary one as
                // varbinary(max), with no declared length. SQL Server sends each column's declared
                // type and size.
                case ColType.Str: w.Byte(0xE7); w.UShort(0xFFFF); w.Bytes(new byte[] { 0x09, 0x04, 0xD0, 0x00, 0x34 }); break;
                case ColType.Bin: w.Byte(0xA5); w.UShort(0xFFFF); break;
            }
        }

        const byte DecimalScale = 6;

        private static void WriteValue(Writer w, ColType t, object v)
        {
            bool isNull = v == null || v == DBNull.Value;
            var inv = CultureInfo.InvariantCulture;
            switch (t)
            {
                case ColType.Int1: case ColType.Int2: case ColType.Int4: case ColType.Int8:
                    int size = t == ColType.Int1 ? 1 : t == ColType.Int2 ? 2 : t == ColType.Int4 ? 4 : 8;
                    if (isNull) { w.Byte(0); break; }
                    w.Byte((byte)size);
                    w.Bytes(BitConverter.GetBytes(Convert.ToInt64(v, inv)).Take(size).ToArray());
                    break;
                case ColType.Bit:
                    if (isNull) { w.Byte(0); break; }
                    w.Byte(1); w.Byte((byte)(Convert.ToInt64(v, inv) != 0 ? 1 : 0));
                    break;
                case ColType.Float:
                    if (isNull) { w.Byte(0); break; }
                    w.Byte(8); w.Bytes(BitConverter.GetBytes(Convert.ToDouble(v, inv)));
                    break;
                case ColType.Decimal:
                    if (isNull) { w.Byte(0); break; }
                    decimal d = Convert.ToDecimal(v, inv);
                    var unscaled = new BigInteger(Math.Round(Math.Abs(d), DecimalScale) * 1_000_000m);
                    var mag = new byte[16];
                    unscaled.ToByteArray(true).CopyTo(mag, 0);
                    w.Byte(17); w.Byte((byte)(d < 0 ? 0 : 1)); w.Bytes(mag);
                    break;
                case ColType.DateTime:
                    if (isNull) { w.Byte(0); break; }
                    DateTime dt = v is string s ? DateTime.Parse(s, inv) : Convert.ToDateTime(v, inv);
                    w.Byte(8);
                    w.Int((dt.Date - new DateTime(1900, 1, 1)).Days);
                    w.Int((int)Math.Round(dt.TimeOfDay.TotalMilliseconds * 0.3));
                    break;
                case ColType.Str: case ColType.Bin:
                    if (isNull) { w.Long(-1); break; }
                    byte[] b = t == ColType.Bin
                        ? (v as byte[] ?? Encoding.UTF8.GetBytes(Convert.ToString(v, inv)))
                        : Encoding.Unicode.GetBytes(v is byte[] raw ? Encoding.UTF8.GetString(raw) : Convert.ToString(v, inv));
                    w.Long(b.Length);
                    if (b.Length > 0) { w.Int(b.Length); w.Bytes(b); }
                    w.Int(0);
                    break;
            }
        }

        /// <summary>
        /// Every failure is reported as error 50000, state 1, severity 16, carrying the SQLite
        /// message text. SQL Server sends the real error number and severity, so a client that
        /// checks error numbers never sees them here.
        /// </summary>
        private static void Error(Writer w, string message)
        {
            var e = new Writer();
            e.Int(50000); e.Byte(1); e.Byte(16);
            e.UShort(message.Length); e.Bytes(Encoding.Unicode.GetBytes(message));
            e.Bytes(BVarchar("standin")); e.Bytes(BVarchar("")); e.Int(1);
            w.Byte(0xAA); w.UShort(e.Length); w.Bytes(e.ToArray());
        }
    }

    static class Translator
    {
        const RegexOptions I = RegexOptions.IgnoreCase;

        /// <summary>Rewrites the T-SQL constructs that this project uses into SQLite.</summary>
        public static string Rewrite(string sql, Session session)
        {
            sql = Regex.Replace(sql, @"\s*WITH\s*\(\s*NOLOCK\s*\)", "", I);
            sql = Regex.Replace(sql, @"(?:\[(\w+)\]|\b(\w+))\s*\.\s*(?:\[dbo\]|dbo)\s*\.",
                m => session.AttachName(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value), I);
            sql = Regex.Replace(sql, @"(?:\[dbo\]|\bdbo)\s*\.", "", I);
            sql = Regex.Replace(sql, @"CONVERT\s*\(\s*VARCHAR\s*\(\s*5\s*\)\s*,\s*GETDATE\s*\(\s*\)\s*,\s*108\s*\)", "strftime('%H:%M','now','localtime')", I);
            sql = Regex.Replace(sql, @"\b(N?VARCHAR|VARBINARY)\s*\(\s*MAX\s*\)", "$1", I);
            sql = Regex.Replace(sql, @"\bINT\s+IDENTITY\s*\(\s*1\s*,\s*1\s*\)(\s+NOT\s+NULL)?(\s+PRIMARY\s+KEY)?", "INTEGER PRIMARY KEY AUTOINCREMENT", I);
            sql = Regex.Replace(sql, @"(?<![\[\w])(\w*#\w+)", "[$1]");
            // dates are kept as ISO text, compared as text like the parameters that reach them
            if (Regex.IsMatch(sql, @"\bCREATE\s+TABLE\b", I))
                sql = Regex.Replace(sql, @"\b(DATETIME|DATE|SMALLDATETIME|DATETIME2)\b", "$1 TEXT", I);
            sql = Regex.Replace(sql, @"@(\w+)", m => "@" + m.Groups[1].Value.ToLowerInvariant());
            return sql;
        }

        /// <summary>Splits a batch into statements: at semicolons outside quotes, and around CREATE INDEX.</summary>
        public static List<string> Split(string sql)
        {
            var parts = new List<string>();
            var current = new StringBuilder();
            char quote = '\0';
            for (int i = 0; i < sql.Length; i++)
            {
                char ch = sql[i];
                if (quote != '\0') { if (ch == quote) quote = '\0'; }
                else if (ch == '-' && i + 1 < sql.Length && sql[i + 1] == '-') quote = '\n';
                else if (ch == '\'' || ch == '"') quote = ch;
                else if (ch == '[') quote = ']';
                else if (ch == ';') { parts.Add(current.ToString()); current.Clear(); continue; }
                current.Append(ch);
            }
            parts.Add(current.ToString());
            var result = new List<string>();
            foreach (var part in parts)
                foreach (var piece in Regex.Split(part, @"(CREATE\s+INDEX\s+\S+\s+ON\s+\S+?\s*\([^)]*\))", I))
                    if (piece.Trim().Length > 0) result.Add(Finish(piece.Trim()));
            return result;
        }

        private static string Finish(string stmt)
        {
            var top = Regex.Match(stmt, @"\bTOP\s*\(?\s*(\d+)\s*\)?", I);
            if (top.Success) stmt = stmt.Remove(top.Index, top.Length) + " LIMIT " + top.Groups[1].Value;
            var output = Regex.Match(stmt, @"\bOUTPUT\s*\(?\s*INSERTED\.(\[?\w+\]?)\s*\)?", I);
            if (output.Success) stmt = stmt.Remove(output.Index, output.Length) + " RETURNING " + output.Groups[1].Value;
            return Regex.Replace(stmt, @"^DELETE\s+(?!FROM\b)", "DELETE FROM ", I);
        }

        /// <summary>Aliases of CAST(... AS BIT) columns, which SQL Server reports as bit.</summary>
        public static HashSet<string> BitColumns(string stmt)
        {
            var set = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (Match m in Regex.Matches(stmt, @"CAST\s*\((?:[^()]|\((?:[^()]|\([^()]*\))*\))*\s+AS\s+BIT\s*\)\s*(?:AS\s+)?\[?(\w+)", I))
                set.Add(m.Groups[1].Value);
            return set;
        }
    }

    class Writer
    {
        private readonly MemoryStream _ms = new MemoryStream();
        public int Length => (int)_ms.Length;
        public void Byte(byte b) => _ms.WriteByte(b);
        public void Bytes(byte[] b) => _ms.Write(b, 0, b.Length);
        public void UShort(int v) => Bytes(BitConverter.GetBytes((ushort)v));
        public void Int(int v) => Bytes(BitConverter.GetBytes(v));
        public void Long(long v) => Bytes(BitConverter.GetBytes(v));
        public byte[] ToArray() => _ms.ToArray();
    }

    class Reader
    {
        private readonly byte[] _b;
        public int Pos;
        public Reader(byte[] b) { _b = b; }
        public byte Byte() => _b[Pos++];
        public int UShort() { int v = BitConverter.ToUInt16(_b, Pos); Pos += 2; return v; }
        public int Int() { int v = BitConverter.ToInt32(_b, Pos); Pos += 4; return v; }
        private byte[] Take(int n) { var r = new byte[n]; Array.Copy(_b, Pos, r, 0, n); Pos += n; return r; }

        /// <summary>Reads a parameter's TYPE_INFO and value as sp_executesql receives them.</summary>
        public object TypedValue()
        {
            byte type = Byte();
            switch (type)
            {
                case 0x26: case 0x68: case 0x6D: case 0x6F:
                {
                    Byte();
                    int len = Byte();
                    if (len == 0) return null;
                    var v = Take(len);
                    if (type == 0x26) return len == 1 ? v[0] : len == 2 ? BitConverter.ToInt16(v) : len == 4 ? BitConverter.ToInt32(v) : BitConverter.ToInt64(v);
                    if (type == 0x68) return v[0] != 0 ? 1L : 0L;
                    if (type == 0x6D) return len == 4 ? BitConverter.ToSingle(v) : BitConverter.ToDouble(v);
                    var dt = new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(v, 0)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(v, 4) / 0.3));
                    return dt.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
                }
                case 0x6A: case 0x6C:
                {
                    Byte(); Byte(); int scale = Byte();
                    int len = Byte();
                    if (len == 0) return null;
                    int sign = Byte();
                    var mag = new BigInteger(Take(len - 1), true);
                    // Decimal and money parameters are turned into double, so digits beyond double
                    // precision are lost before SQLite sees them; SQL Server keeps the exact
                    // decimal value.
                    double value = (double)mag / Math.Pow(10, scale);
                    return sign == 1 ? value : -value;
                }
                case 0xE7: case 0xA7: case 0xEF: case 0xAF: case 0xA5: case 0xAD:
                {
                    int max = UShort();
                    bool text = type != 0xA5 && type != 0xAD;
                    if (text) Pos += 5;
                    byte[] data;
                    if (max == 0xFFFF)
                    {
                        long total = BitConverter.ToInt64(_b, Pos); Pos += 8;
                        if (total == -1) return null;
                        var ms = new MemoryStream();
                        for (int chunk = Int(); chunk != 0; chunk = Int()) ms.Write(Take(chunk));
                        data = ms.ToArray();
                    }
                    else
                    {
                        int len = UShort();
                        if (len == 0xFFFF) return null;
                        data = Take(len);
                    }
                    if (!text) return data;
                    return type == 0xE7 || type == 0xEF ? Encoding.Unicode.GetString(data) : Encoding.UTF8.GetString(data);
                }
                case 0x63:
                {
                    Int(); Pos += 5;
                    int len = Int();
                    return len < 0 ? null : Encoding.Unicode.GetString(Take(len));
                }
                default:
                    // Parameter types not listed above, such as uniqueidentifier, are not read
                    // here and throw, while SQL Server accepts them.
                    throw new NotSupportedException($"parameter type 0x{type:X2}");
            }
        }
    }
}
