// Stand-in for Microsoft SQL Server, which can't be had here. clsApp talks to SQL Server through
// System.Data.SqlClient (TDS on port 1433); this program speaks just enough TDS 7.x on 127.0.0.1 for
// those statements and hands each one, as written, to SQLite (Microsoft.Data.Sqlite), with newid() defined.
// Handled: PRELOGIN (no encryption), LOGIN7, SQL batches, RPC sp_executesql with NVARCHAR parameters,
// begin/commit/rollback transaction requests, the pooled-connection reset flag; results are NVARCHAR columns.
// Usage: TdsServer <schema.sql> <database-file> [port]
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.Data.Sqlite;

if (args.Length < 2) { Console.Error.WriteLine("usage: TdsServer <schema.sql> <database-file> [port]"); return 2; }
string cs = new SqliteConnectionStringBuilder { DataSource = args[1] }.ToString();
using (var db = Session.Open(cs))
using (var cmd = db.CreateCommand()) { cmd.CommandText = File.ReadAllText(args[0]); cmd.ExecuteNonQuery(); }
int port = args.Length > 2 ? int.Parse(args[2]) : 1433;
var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine($"TdsServer listening on 127.0.0.1:{port} (SQLite file {args[1]})");
while (true)
{
    var client = listener.AcceptTcpClient();
    new Thread(() => new Session(client, cs).Run()) { IsBackground = true }.Start();
}

class Session
{
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };   // Latin1_General_CI_AS
    readonly TcpClient client; readonly NetworkStream net; readonly SqliteConnection db;
    readonly MemoryStream o = new();   // response being built
    SqliteTransaction tx; long txId = 0x100; int packetSize = 4096; byte packetId;

    public Session(TcpClient c, string cs) { client = c; net = c.GetStream(); db = Open(cs); }

    public static SqliteConnection Open(string cs)
    {
        var db = new SqliteConnection(cs);
        db.Open();
        db.CreateFunction("newid", () => Guid.NewGuid().ToString().ToUpperInvariant());
        return db;
    }

    public void Run()
    {
        using (client) using (db)
            try
            {
                while (Read(out byte type, out byte status, out byte[] msg))
                {
                    o.SetLength(0);
                    if ((status & 0x18) != 0)   // reset connection (0x10: keep the transaction)
                    {
                        if ((status & 0x08) != 0 && tx != null) { tx.Rollback(); tx = null; }
                        Env(18, new byte[0], new byte[0], false);
                    }
                    switch (type)
                    {
                        case 0x12: PreLogin(); break;
                        case 0x10: Login(msg); break;
                        case 0x01: Exec(Encoding.Unicode.GetString(msg, I32(msg, 0), msg.Length - I32(msg, 0)), new(), false); break;
                        case 0x03: Rpc(msg); break;
                        case 0x0E: Tran(msg); break;
                        default: Error("unsupported TDS request type " + type); Done(0xFD, 2, 0, 0); break;
                    }
                    Send(o.ToArray());
                    if (type == 0x10) packetSize = Math.Clamp(I32(msg, 8), 512, 32767);
                }
            }
            catch (Exception e) when (e is IOException or EndOfStreamException or SocketException) { }
    }

    bool Read(out byte type, out byte status, out byte[] msg)
    {
        var buf = new MemoryStream(); var h = new byte[8]; type = status = 0;
        do
        {
            if (net.ReadAtLeast(h, 8, false) < 8) { msg = null; return false; }
            if (buf.Length == 0) { type = h[0]; status = h[1]; }
            var body = new byte[(h[2] << 8 | h[3]) - 8];
            net.ReadExactly(body);
            buf.Write(body);
        } while ((h[1] & 1) == 0);
        msg = buf.ToArray();
        return true;
    }

    void Send(byte[] data)   // tabular result, split into packets of the agreed size
    {
        int off = 0, max = packetSize - 8;
        do
        {
            int n = Math.Min(max, data.Length - off);
            bool last = off + n == data.Length;
            var p = new byte[n + 8];
            p[0] = 0x04; p[1] = (byte)(last ? 1 : 0); p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8); p[6] = ++packetId;
            Array.Copy(data, off, p, 8, n);
            net.Write(p);
            off += n;
        } while (off < data.Length);
    }

    void PreLogin()
    {   // options VERSION and ENCRYPTION (0x02 = not supported), then their data
        o.Write(new byte[] { 0x00, 0, 11, 0, 6, 0x01, 0, 17, 0, 1, 0xFF, 15, 0, 0x07, 0xD0, 0, 0, 0x02 });
    }

    void Login(byte[] m)
    {
        // Only the database name is read from LOGIN7, and the user name and password are never
        // checked. SQL Server, by contrast, authenticates the login and refuses a database that
        // does not exist.
        int ib = U16(m, 68), cch = U16(m, 70);
        string database = cch > 0 ? Encoding.Unicode.GetString(m, ib, cch * 2) : "master";
        Env(1, Encoding.Unicode.GetBytes(database), Encoding.Unicode.GetBytes("master"), true);
        Env(7, Collation, new byte[0], false);   // the client needs a default collation for NVARCHAR parameters
        var prog = Encoding.Unicode.GetBytes("TdsServer");
        o.WriteByte(0xAD); W16(1 + 4 + 1 + prog.Length + 4); o.WriteByte(1);
        o.Write(new[] { m[7], m[6], m[5], m[4] });   // the client's TDS version, big-endian
        o.WriteByte((byte)(prog.Length / 2)); o.Write(prog); o.Write(new byte[] { 15, 0, 0x07, 0xD0 });
        string size = Math.Clamp(I32(m, 8), 512, 32767).ToString(CultureInfo.InvariantCulture);
        Env(4, Encoding.Unicode.GetBytes(size), Encoding.Unicode.GetBytes("4096"), true);
        Done(0xFD, 0, 0, 0);
    }

    void Rpc(byte[] m)
    {
        int p = I32(m, 0), nameLen = U16(m, p); p += 2;
        string proc = "";
        if (nameLen == 0xFFFF) { proc = U16(m, p) == 10 ? "sp_executesql" : "#" + U16(m, p); p += 2; }
        else { proc = Encoding.Unicode.GetString(m, p, nameLen * 2); p += nameLen * 2; }
        p += 2;   // option flags
        var ps = new List<(string, string)>();
        while (p < m.Length)
        {
            int n = m[p++]; string name = Encoding.Unicode.GetString(m, p, n * 2); p += n * 2 + 1;   // + status flags
            byte type = m[p++];
            // Only NVARCHAR parameters are read, whereas SQL Server accepts parameters of any
            // type.
            if (type != 0xE7) { Error($"unsupported parameter type 0x{type:X2} for {name}"); Done(0xFD, 2, 0, 0); return; }
            int maxLen = U16(m, p); p += 2 + 5;   // + collation
            string v = null;
            if (maxLen == 0xFFFF)   // PLP: total length, then chunks ending with a zero-length one
            {
                bool isNull = BitConverter.ToUInt64(m, p) == ulong.MaxValue; p += 8;
                var sb = new StringBuilder();
                for (int len; !isNull && (len = I32(m, p)) != 0; p += len) { p += 4; sb.Append(Encoding.Unicode.GetString(m, p, len)); }
                if (!isNull) { p += 4; v = sb.ToString(); }
            }
            else { int len = U16(m, p); p += 2; if (len != 0xFFFF) { v = Encoding.Unicode.GetString(m, p, len); p += len; } }
            ps.Add((name, v));
        }
        if (!proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase) || ps.Count == 0)
        { Error("only sp_executesql is supported, not " + proc); Done(0xFD, 2, 0, 0); return; }
        // The second sp_executesql parameter, the declaration list, is skipped. Types declared
        // there therefore have no effect, unlike in SQL Server.
        Exec(ps[0].Item2, ps.Skip(2).ToList(), true);
    }

    void Exec(string sql, List<(string, string)> ps, bool rpc)
    {
        byte doneToken = rpc ? (byte)0xFF : (byte)0xFD;   // DONEINPROC inside sp_executesql
        var dones = new List<long>();
        try
        {
            using var cmd = db.CreateCommand();
            cmd.CommandText = sql; cmd.Transaction = tx;
            foreach (var (name, v) in ps) cmd.Parameters.AddWithValue(name, (object)v ?? DBNull.Value);
            using var r = cmd.ExecuteReader();
            do
            {
                if (r.FieldCount == 0) continue;
                o.WriteByte(0x81); W16(r.FieldCount);   // COLMETADATA, every column NVARCHAR(4000)
                for (int i = 0; i < r.FieldCount; i++)
                {
                    W32(0); W16(1); o.WriteByte(0xE7); W16(8000); o.Write(Collation); BVar(r.GetName(i));
                }
                long rows = 0;
                for (; r.Read(); rows++)
                {
                    o.WriteByte(0xD1);
                    for (int i = 0; i < r.FieldCount; i++)
                    {
                        if (r.IsDBNull(i)) { W16(0xFFFF); continue; }
                        // Each value is sent as text converted with the invariant culture, so
                        // clients get strings where SQL Server would send the column's own type,
                        // such as int or datetime.
                        var b = Encoding.Unicode.GetBytes(Convert.ToString(r.GetValue(i), CultureInfo.InvariantCulture));
                        W16(b.Length); o.Write(b);
                    }
                }
                dones.Add(Done(doneToken, 0x10, 0xC1, rows));
            } while (r.NextResult());
            if (dones.Count == 0) dones.Add(Done(doneToken, 0x10, 0, Math.Max(r.RecordsAffected, 0)));
        }
        catch (Exception e) when (e is SqliteException or InvalidOperationException)
        {
            Error(e.Message);
            dones.Add(Done(doneToken, 2, 0, 0));
        }
        if (rpc) { o.WriteByte(0x79); W32(0); Done(0xFE, 0, 0, 0); }   // RETURNSTATUS, DONEPROC
        var buf = o.GetBuffer();
        foreach (var at in rpc ? dones : dones.SkipLast(1)) buf[at] |= 1;   // DONE_MORE on all but the last
    }

    void Tran(byte[] m)
    {
        // Only begin (5), commit (7) and rollback (8) are handled; save points and any other
        // transaction request that SQL Server accepts end in an error here.
        int kind = U16(m, I32(m, 0));
        try
        {
            // deferred: like SQL Server, beginning takes no lock; a statement that writes does
            if (kind == 5) { tx = db.BeginTransaction(deferred: true); txId++; Env(8, BitConverter.GetBytes(txId), new byte[0], false); }
            else if ((kind == 7 || kind == 8) && tx != null)
            {
                if (kind == 7) tx.Commit(); else tx.Rollback();
                tx = null;
                Env((byte)(kind == 7 ? 9 : 10), new byte[0], BitConverter.GetBytes(txId), false);
            }
            else throw new InvalidOperationException(tx == null ? "no transaction is active" : "unsupported transaction request " + kind);
            Done(0xFD, 0, 0, 0);
        }
        catch (Exception e) when (e is SqliteException or InvalidOperationException) { Error(e.Message); Done(0xFD, 2, 0, 0); }
    }

    void Env(byte type, byte[] nv, byte[] ov, bool chars)
    {
        o.WriteByte(0xE3); W16(3 + nv.Length + ov.Length); o.WriteByte(type);
        o.WriteByte((byte)(chars ? nv.Length / 2 : nv.Length)); o.Write(nv);
        o.WriteByte((byte)(chars ? ov.Length / 2 : ov.Length)); o.Write(ov);
    }

    void Error(string text)
    {
        var msg = Encoding.Unicode.GetBytes(text); var srv = Encoding.Unicode.GetBytes("TdsServer");
        o.WriteByte(0xAA); W16(4 + 1 + 1 + 2 + msg.Length + 1 + srv.Length + 1 + 4);
        // Every error carries number 50000 and class 16, whereas SQL Server reports the real error
        // number and severity.
        W32(50000); o.WriteByte(1); o.WriteByte(16);   // number, state, class 16 (user-correctable error)
        W16(msg.Length / 2); o.Write(msg); o.WriteByte((byte)(srv.Length / 2)); o.Write(srv); o.WriteByte(0); W32(1);
    }

    long Done(byte token, int status, int curCmd, long rows)   // returns the position of the status byte
    {
        o.WriteByte(token); long at = o.Position; W16(status); W16(curCmd); o.Write(BitConverter.GetBytes(rows));
        return at;
    }

    void BVar(string s) { var b = Encoding.Unicode.GetBytes(s); o.WriteByte((byte)s.Length); o.Write(b); }
    void W16(int v) { o.WriteByte((byte)v); o.WriteByte((byte)(v >> 8)); }
    void W32(int v) => o.Write(BitConverter.GetBytes(v));
    static int U16(byte[] b, int at) => b[at] | b[at + 1] << 8;
    static int I32(byte[] b, int at) => BitConverter.ToInt32(b, at);
}
