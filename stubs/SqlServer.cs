// A stand-in for Microsoft SQL Server, for running the pages on a machine that has none.
// It speaks the part of TDS 7.4 that System.Data.SqlClient uses here (PRELOGIN, LOGIN7 and SQL
// batches, without TLS) and runs every statement on one shared in-memory SQLite database,
// rewriting the T-SQL that the pages send where SQLite's dialect differs.
// Usage: mono SqlServer.exe <schema file> <port>
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.Data.Sqlite;

public class SqlServer
{
    const string Name = "SqlServer";
    static SqliteConnection db = new SqliteConnection("Data Source=:memory:");

    public static void Main(string[] args)
    {
        db.Open();
        new SqliteCommand(Rewrite(File.ReadAllText(args[0])), db).ExecuteNonQuery();
        TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[1]));
        listener.Start();
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            new Thread(() => Serve(client)).Start();
        }
    }

    static void Serve(TcpClient client)
    {
        using (client)
        {
            try
            {
                Stream s = client.GetStream();
                byte[] message;
                int type;
                while ((message = ReadMessage(s, out type)) != null)
                {
                    var reply = new BinaryWriter(new MemoryStream(), Encoding.Unicode);
                    if (type == 0x12) // PRELOGIN: VERSION, then ENCRYPTION 0x02 (not supported), so no TLS
                        reply.Write(new byte[] { 0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 16, 0, 0, 0, 0, 0, 2 });
                    else if (type == 0x10) // LOGIN7: every login is accepted
                    {
                        reply.Write((byte)0xAD);
                        reply.Write((short)(1 + 4 + 1 + 2 * Name.Length + 4));
                        reply.Write(new byte[] { 1, 0x74, 0, 0, 4 });
                        WriteName(reply, Name);
                        reply.Write(new byte[] { 16, 0, 0, 0 });
                        WriteDone(reply, 0, 0, 0);
                    }
                    else if (type == 0x01) // SQL batch: ALL_HEADERS, whose first 4 bytes give its length, then the text
                    {
                        int skip = BitConverter.ToInt32(message, 0);
                        Execute(Encoding.Unicode.GetString(message, skip, message.Length - skip), reply);
                    }
                    else
                        continue;
                    WriteMessage(s, ((MemoryStream)reply.BaseStream).ToArray());
                }
            }
            catch (IOException)
            {
            }
        }
    }

    /// <summary>
    /// Runs one batch and writes its reply: the rows of a query as NVARCHAR text, or the rows
    /// that a statement changed, or the error that SQLite gave.
    /// </summary>
    static void Execute(string sql, BinaryWriter reply)
    {
        lock (db)
        {
            try
            {
                using (SqliteDataReader r = new SqliteCommand(Rewrite(sql), db).ExecuteReader())
                {
                    if (r.FieldCount == 0)
                    {
                        WriteDone(reply, 0x10, 0xC3, r.RecordsAffected);
                        return;
                    }
                    reply.Write((byte)0x81);
                    reply.Write((short)r.FieldCount);
                    for (int i = 0; i < r.FieldCount; i++)
                    {
                        reply.Write(new byte[] { 0, 0, 0, 0, 1, 0, 0xE7, 0x40, 0x1F, 0x09, 0x04, 0xD0, 0x00, 0x34 });
                        WriteName(reply, r.GetName(i));
                    }
                    int rows = 0;
                    for (; r.Read(); rows++)
                    {
                        reply.Write((byte)0xD1);
                        for (int i = 0; i < r.FieldCount; i++)
                        {
                            object value = r.GetValue(i);
                            if (value is DBNull)
                                reply.Write((ushort)0xFFFF);
                            else
                            {
                                byte[] text = Encoding.Unicode.GetBytes(Convert.ToString(value));
                                reply.Write((ushort)text.Length);
                                reply.Write(text);
                            }
                        }
                    }
                    WriteDone(reply, 0x10, 0xC1, rows);
                }
            }
            catch (SqliteException e)
            {
                string text = Regex.Replace(e.Message, @"\s+", " ");
                reply.Write((byte)0xAA);
                reply.Write((short)(4 + 1 + 1 + 2 + 2 * text.Length + 1 + 2 * Name.Length + 1 + 4));
                reply.Write(50000);
                reply.Write(new byte[] { 1, 16 });
                reply.Write((short)text.Length);
                reply.Write(text.ToCharArray());
                WriteName(reply, Name);
                reply.Write((byte)0);
                reply.Write(1);
                WriteDone(reply, 0x02, 0xC1, 0);
            }
        }
    }

    /// <summary>
    /// Rewrites the T-SQL that SQLite reads otherwise: "top N" becomes "limit N" on that same
    /// select, "int identity(1,1)" an auto-numbered integer primary key, and an insert without
    /// a column list names every column but that key. String literals are left as they are.
    /// </summary>
    static string Rewrite(string sql)
    {
        var literals = new List<string>();
        sql = Regex.Replace(sql, "'(?:[^']|'')*'", m => { literals.Add(m.Value); return "'" + (literals.Count - 1) + "'"; });
        string before;
        do
        {
            before = sql;
            sql = Regex.Replace(sql, @"\bselect\s+top\s+(\d+)\s+((?:[^()]|\([^()]*\))*)", m => "select " + m.Groups[2].Value.TrimEnd() + " limit " + m.Groups[1].Value, RegexOptions.IgnoreCase);
        } while (sql != before);
        sql = Regex.Replace(sql, @"\bint\s+identity\s*\(\s*\d+\s*,\s*\d+\s*\)(\s+primary\s+key)?", "integer primary key", RegexOptions.IgnoreCase);
        sql = Regex.Replace(sql, @"\binsert\s+into\s+(\w+)\s+values\b", m =>
        {
            var columns = new List<string>();
            using (SqliteDataReader r = new SqliteCommand("pragma table_info(" + m.Groups[1].Value + ")", db).ExecuteReader())
                while (r.Read())
                    if (r.GetInt64(5) == 0 || r.GetString(2).ToLower() != "integer")
                        columns.Add(r.GetString(1));
            return "insert into " + m.Groups[1].Value + "(" + string.Join(",", columns) + ") values";
        }, RegexOptions.IgnoreCase);
        return Regex.Replace(sql, @"'(\d+)'", m => literals[int.Parse(m.Groups[1].Value)]);
    }

    static void WriteName(BinaryWriter w, string name)
    {
        w.Write((byte)name.Length);
        w.Write(name.ToCharArray());
    }

    static void WriteDone(BinaryWriter w, short status, short command, long rows)
    {
        w.Write((byte)0xFD);
        w.Write(status);
        w.Write(command);
        w.Write(rows);
    }

    /// <summary>
    /// Reads the packets of one message and returns their joined payload, or null at the end.
    /// </summary>
    static byte[] ReadMessage(Stream s, out int type)
    {
        var payload = new MemoryStream();
        byte[] header = new byte[8];
        do
        {
            if (!ReadFull(s, header))
            {
                type = 0;
                return null;
            }
            byte[] body = new byte[(header[2] << 8 | header[3]) - 8];
            if (!ReadFull(s, body))
                throw new IOException();
            payload.Write(body, 0, body.Length);
        } while ((header[1] & 1) == 0);
        type = header[0];
        return payload.ToArray();
    }

    static bool ReadFull(Stream s, byte[] buffer)
    {
        for (int n, at = 0; at < buffer.Length; at += n)
            if ((n = s.Read(buffer, at, buffer.Length - at)) == 0)
                return false;
        return true;
    }

    /// <summary>
    /// Sends a reply as packets of type 0x04 of at most 4096 bytes, the last one marked.
    /// </summary>
    static void WriteMessage(Stream s, byte[] payload)
    {
        int at = 0;
        do
        {
            int n = Math.Min(4088, payload.Length - at);
            int length = n + 8;
            s.Write(new byte[] { 4, (byte)(at + n == payload.Length ? 1 : 0), (byte)(length >> 8), (byte)length, 0, 0, 1, 0 }, 0, 8);
            s.Write(payload, at, n);
            at += n;
        } while (at < payload.Length);
    }
}
