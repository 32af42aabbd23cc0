// 替身：Microsoft SQL Server 的替代品（SQL Server 在这些机器上无法取得）。
// 在 127.0.0.1 上监听给定端口（默认 1433），讲 System.Data.SqlClient（Mono 所带）所需的那部分 TDS：
// 不加密的 pre-login、login、SQL 批处理；每条语句翻译本站用到的 T-SQL 后交给 SQLite 执行。
// 用法：SqlServer <数据库文件> [端口] [建库脚本.sql ...]   数据库文件不存在时依次执行建库脚本创建它。
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

static class Program
{
    static SqliteConnection db;
    static readonly object dbLock = new object();

    static void Main(string[] args)
    {
        bool isNew = !File.Exists(args[0]);
        int port = args.Length > 1 ? int.Parse(args[1]) : 1433;
        db = new SqliteConnection("Data Source=" + args[0]);
        db.Open();
        db.CreateFunction("datediff", (string unit, string a, string b) => DateDiff(unit, a, b));
        if (isNew)
        {
            foreach (string file in args.Skip(2))
            {
                foreach (string sql in Split(File.ReadAllText(file)))
                {
                    using var cmd = new SqliteCommand(Translate(sql), db);
                    cmd.ExecuteNonQuery();
                }
            }
        }
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + port);
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            new Thread(() => Serve(client)) { IsBackground = true }.Start();
        }
    }

    // ---- T-SQL 到 SQLite ----

    public static string Translate(string sql)
    {
        sql = Regex.Replace(sql, @"\bint\s+identity\s*\(\s*\d+\s*,\s*\d+\s*\)\s*primary\s+key", "INTEGER PRIMARY KEY AUTOINCREMENT", RegexOptions.IgnoreCase);
        // nvarchar(n) becomes TEXT with no length, so longer values are stored whole. SQL Server
        // rejects them with a truncation error by default.
        sql = Regex.Replace(sql, @"\bnvarchar\s*\(\s*(\d+|max)\s*\)", "TEXT COLLATE NOCASE", RegexOptions.IgnoreCase);
        sql = Regex.Replace(sql, @"\bdatediff\s*\(\s*(\w+)\s*,", "datediff('$1',", RegexOptions.IgnoreCase);
        sql = Regex.Replace(sql, @"\bisnull\s*\(", "ifnull(", RegexOptions.IgnoreCase);
        // 锁提示与 xact_abort 不用：每个批处理本就独占数据库，出错时回滚
        sql = Regex.Replace(sql, @"\bwith\s*\(\s*updlock\s*,\s*holdlock\s*\)|^\s*set\s+xact_abort\s+on\s*$", "", RegexOptions.IgnoreCase);
        // getdate becomes local time as text to the second, while SQL Server's getdate returns a
        // datetime with milliseconds.
        return Regex.Replace(sql, @"\bgetdate\s*\(\s*\)", "datetime('now','localtime')", RegexOptions.IgnoreCase);
    }

    // 按分号拆分批处理，跳过引号与注释中的分号
    static List<string> Split(string batch)
    {
        var list = new List<string>();
        var sb = new StringBuilder();
        for (int i = 0; i < batch.Length; i++)
        {
            char c = batch[i];
            if (c == '\'' || c == '"' || c == '[')
            {
                char end = c == '[' ? ']' : c;
                int j = batch.IndexOf(end, i + 1);
                j = j < 0 ? batch.Length - 1 : j;
                sb.Append(batch, i, j - i + 1);
                i = j;
            }
            else if (c == '-' && i + 1 < batch.Length && batch[i + 1] == '-')
            {
                int j = batch.IndexOf('\n', i);
                i = j < 0 ? batch.Length : j;
            }
            else if (c == ';')
            {
                list.Add(sb.ToString());
                sb.Clear();
            }
            else
            {
                sb.Append(c);
            }
        }
        list.Add(sb.ToString());
        return list.Where(s => s.Trim() != "").ToList();
    }

    static readonly string[] CompactFormats = { "yyyyMMdd HH:mm:ss", "yyyyMMdd H:mm:ss", "yyyyMMdd" };

    public static DateTime? ParseDate(string s)
    {
        if (s == null) return null;
        if (DateTime.TryParseExact(s.Trim(), CompactFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime d)
            || DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
        {
            return d;
        }
        return null;
    }

    // DATEDIFF：从 a 到 b 跨过的天、小时或月的边界数
    static long? DateDiff(string unit, string a, string b)
    {
        DateTime? x = ParseDate(a), y = ParseDate(b);
        if (x == null || y == null) return null;
        DateTime d1 = x.Value, d2 = y.Value;
        switch (unit.ToLowerInvariant())
        {
            case "hh": case "hour":
                return (long)(d2.Date.AddHours(d2.Hour) - d1.Date.AddHours(d1.Hour)).TotalHours;
            case "m": case "mm": case "month":
                return (d2.Year - d1.Year) * 12 + d2.Month - d1.Month;
            case "d": case "dd": case "day":
                return (long)(d2.Date - d1.Date).TotalDays;
            default:
                // Only hour, month and day units are handled, and any other unit throws. SQL
                // Server also accepts units such as year, week, minute and second.
                throw new ArgumentException("DATEDIFF unit not supported: " + unit);
        }
    }

    // ---- TDS ----

    static void Serve(TcpClient client)
    {
        using (client)
        {
            var stream = client.GetStream();
            var tds = new Tds(stream);
            try
            {
                while (true)
                {
                    byte type = tds.Read(out byte[] msg);
                    switch (type)
                    {
                        case 0x12: tds.Send(PreLogin()); break;
                        case 0x10: tds.Send(Login(msg)); tds.PacketSize = BitConverter.ToInt32(msg, 8); break;
                        case 0x01: tds.Send(Batch(msg)); break;
                        case 0x06: tds.Send(Done(0x20, 0, 0)); break;
                        default:
                            var w = new MemoryStream();
                            Error(w, "Request type " + type + " is not supported by the SQL Server stand-in");
                            w.Write(Done(0x02, 0, 0));
                            tds.Send(w.ToArray());
                            break;
                    }
                }
            }
            catch (EndOfStreamException) { }
            catch (IOException) { }
        }
    }

    static byte[] PreLogin()
    {
        // VERSION, ENCRYPTION(不支持加密), INSTOPT, MARS, 结束符
        byte[] head = { 0x00, 0, 21, 0, 6, 0x01, 0, 27, 0, 1, 0x02, 0, 28, 0, 1, 0x04, 0, 29, 0, 1, 0xFF };
        byte[] data = { 11, 0, 0x0C, 0x38, 0, 0, 0x02, 0x00, 0x00 };
        return head.Concat(data).ToArray();
    }

    /// <summary>
    /// The user name and password in the login packet are never read, so any credentials log in,
    /// unlike SQL Server.
    /// </summary>
    static byte[] Login(byte[] msg)
    {
        int packetSize = BitConverter.ToInt32(msg, 8);
        int dbOffset = BitConverter.ToUInt16(msg, 68), dbLength = BitConverter.ToUInt16(msg, 70);
        string database = dbLength > 0 ? Encoding.Unicode.GetString(msg, dbOffset, dbLength * 2) : "master";
        var w = new MemoryStream();
        EnvChange(w, 1, BVarChar(database), BVarChar("master"));
        EnvChange(w, 7, new byte[] { 5, 0x09, 0x04, 0xD0, 0x00, 0x34 }, new byte[] { 0 });
        EnvChange(w, 4, BVarChar(packetSize.ToString()), BVarChar("4096"));
        byte[] name = BVarChar("Microsoft SQL Server");
        w.WriteByte(0xAD);
        WriteUInt16(w, 1 + 4 + name.Length + 4);
        w.WriteByte(1);
        w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
        w.Write(name);
        w.Write(new byte[] { 11, 0, 0x0C, 0x38 });
        w.Write(Done(0, 0, 0));
        return w.ToArray();
    }

    static byte[] Batch(byte[] msg)
    {
        int headers = BitConverter.ToInt32(msg, 0);
        string text = Encoding.Unicode.GetString(msg, headers, msg.Length - headers);
        var w = new MemoryStream();
        List<string> statements = Split(text);
        lock (dbLock)
        {
            for (int i = 0; i < statements.Count; i++)
            {
                ushort more = (ushort)(i < statements.Count - 1 ? 0x01 : 0x00);
                try
                {
                    using var cmd = new SqliteCommand(Translate(statements[i]), db);
                    using var reader = cmd.ExecuteReader();
                    if (reader.FieldCount > 0)
                    {
                        long rows = Results(w, reader);
                        w.Write(Done((ushort)(more | 0x10), 0xC1, rows));
                    }
                    else
                    {
                        w.Write(Done((ushort)(more | 0x10), 0xC3, Math.Max(reader.RecordsAffected, 0)));
                    }
                }
                catch (SqliteException e)
                {
                    Error(w, e.Message);
                    w.Write(Done(0x02, 0, 0));
                    // The batch stops at the first failing statement and rolls back an open
                    // transaction. SQL Server does this only with xact_abort on or for
                    // batch-aborting errors; otherwise it goes on with the next statement.
                    try { new SqliteCommand("rollback", db).ExecuteNonQuery(); } catch (SqliteException) { } // 如 xact_abort：开着的事务回滚
                    break;
                }
            }
        }
        if (statements.Count == 0) w.Write(Done(0, 0, 0));
        return w.ToArray();
    }

    enum Col { Int, BigInt, Float, DateTime, NVarChar }

    static long Results(MemoryStream w, SqliteDataReader reader)
    {
        int n = reader.FieldCount;
        var rows = new List<object[]>();
        while (reader.Read())
        {
            var row = new object[n];
            reader.GetValues(row);
            rows.Add(row);
        }
        var types = new Col[n];
        for (int i = 0; i < n; i++)
        {
            string decl = "";
            try { decl = reader.GetDataTypeName(i).ToLowerInvariant(); } catch (InvalidOperationException) { }
            types[i] = TypeOf(decl, rows.Select(r => r[i]));
        }
        w.WriteByte(0x81);
        WriteUInt16(w, n);
        for (int i = 0; i < n; i++)
        {
            w.Write(new byte[] { 0, 0, 0, 0, 0x01, 0x00 });
            switch (types[i])
            {
                case Col.Int: w.Write(new byte[] { 0x26, 4 }); break;
                case Col.BigInt: w.Write(new byte[] { 0x26, 8 }); break;
                case Col.Float: w.Write(new byte[] { 0x6D, 8 }); break;
                case Col.DateTime: w.Write(new byte[] { 0x6F, 8 }); break;
                default: w.Write(new byte[] { 0xE7, 0x40, 0x1F, 0x09, 0x04, 0xD0, 0x00, 0x34 }); break;
            }
            string name = reader.GetName(i);
            w.Write(BVarChar(name.Length > 128 ? name.Substring(0, 128) : name));
        }
        foreach (object[] row in rows)
        {
            w.WriteByte(0xD1);
            for (int i = 0; i < n; i++) WriteValue(w, types[i], row[i]);
        }
        return rows.Count;
    }

    static Col TypeOf(string decl, IEnumerable<object> values)
    {
        if (decl.Contains("bigint")) return Col.BigInt;
        if (decl.Contains("int")) return Col.Int;
        if (decl.Contains("float") || decl.Contains("real") || decl.Contains("money") || decl.Contains("decimal")) return Col.Float;
        if (decl.Contains("date")) return Col.DateTime;
        if (decl.Contains("char") || decl.Contains("text")) return Col.NVarChar;
        var present = values.Where(v => !(v is DBNull)).ToList();
        if (present.Count > 0 && present.All(v => v is long))
            return present.All(v => (long)v >= int.MinValue && (long)v <= int.MaxValue) ? Col.Int : Col.BigInt;
        if (present.Count > 0 && present.All(v => v is long || v is double)) return Col.Float;
        return Col.NVarChar;
    }

    static void WriteValue(MemoryStream w, Col type, object value)
    {
        string s = value is DBNull ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
        switch (type)
        {
            case Col.Int:
            case Col.BigInt:
                if (!long.TryParse(s, out long l)) { w.WriteByte(0); return; }
                w.WriteByte((byte)(type == Col.Int ? 4 : 8));
                w.Write(type == Col.Int ? BitConverter.GetBytes((int)l) : BitConverter.GetBytes(l));
                return;
            case Col.Float:
                if (!double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double f)) { w.WriteByte(0); return; }
                w.WriteByte(8);
                w.Write(BitConverter.GetBytes(f));
                return;
            case Col.DateTime:
                DateTime? d = ParseDate(s);
                if (d == null) { w.WriteByte(0); return; }
                w.WriteByte(8);
                w.Write(BitConverter.GetBytes((d.Value.Date - new DateTime(1900, 1, 1)).Days));
                w.Write(BitConverter.GetBytes((uint)Math.Round(d.Value.TimeOfDay.TotalMilliseconds * 0.3)));
                return;
            default:
                if (s == null) { WriteUInt16(w, 0xFFFF); return; }
                // Strings longer than 32000 characters are cut, where SQL Server returns the whole
                // value.
                byte[] b = Encoding.Unicode.GetBytes(s.Length > 32000 ? s.Substring(0, 32000) : s);
                WriteUInt16(w, b.Length);
                w.Write(b);
                return;
        }
    }

    static void Error(MemoryStream w, string message)
    {
        var e = new MemoryStream();
        // Every error carries number 50000 and severity 16, not the number SQL Server would give
        // for that error.
        e.Write(BitConverter.GetBytes(50000));
        e.WriteByte(1);
        e.WriteByte(16);
        WriteUInt16(e, message.Length);
        e.Write(Encoding.Unicode.GetBytes(message));
        e.Write(BVarChar("SqlServerStandIn"));
        e.WriteByte(0);
        e.Write(BitConverter.GetBytes(1));
        w.WriteByte(0xAA);
        WriteUInt16(w, (int)e.Length);
        w.Write(e.ToArray());
    }

    static byte[] Done(ushort status, ushort curCmd, long rows)
    {
        var w = new MemoryStream();
        w.WriteByte(0xFD);
        WriteUInt16(w, status);
        WriteUInt16(w, curCmd);
        w.Write(BitConverter.GetBytes(rows));
        return w.ToArray();
    }

    static void EnvChange(MemoryStream w, byte type, byte[] newValue, byte[] oldValue)
    {
        w.WriteByte(0xE3);
        WriteUInt16(w, 1 + newValue.Length + oldValue.Length);
        w.WriteByte(type);
        w.Write(newValue);
        w.Write(oldValue);
    }

    static byte[] BVarChar(string s)
    {
        return new[] { (byte)s.Length }.Concat(Encoding.Unicode.GetBytes(s)).ToArray();
    }

    static void WriteUInt16(Stream w, int v)
    {
        w.WriteByte((byte)(v & 0xFF));
        w.WriteByte((byte)((v >> 8) & 0xFF));
    }
}

// TDS 包的读写：8 字节包头，按协商的包大小拆分
class Tds
{
    readonly Stream stream;
    public int PacketSize = 4096;

    public Tds(Stream stream) { this.stream = stream; }

    public byte Read(out byte[] message)
    {
        var body = new MemoryStream();
        byte type;
        byte[] header = new byte[8];
        do
        {
            stream.ReadExactly(header, 0, 8);
            type = header[0];
            byte[] payload = new byte[((header[2] << 8) | header[3]) - 8];
            stream.ReadExactly(payload, 0, payload.Length);
            body.Write(payload);
        } while ((header[1] & 0x01) == 0);
        message = body.ToArray();
        return type;
    }

    public void Send(byte[] data)
    {
        int chunk = PacketSize - 8, offset = 0;
        byte id = 1;
        do
        {
            int len = Math.Min(chunk, data.Length - offset);
            bool last = offset + len >= data.Length;
            byte[] header = { 0x04, (byte)(last ? 0x01 : 0x00), (byte)((len + 8) >> 8), (byte)((len + 8) & 0xFF), 0, 51, id++, 0 };
            stream.Write(header);
            stream.Write(data, offset, len);
            offset += len;
        } while (offset < data.Length);
        stream.Flush();
    }
}
