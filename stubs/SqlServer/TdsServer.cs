// Stand-in for Microsoft SQL Server: speaks enough TDS 7.4 for Microsoft.Data.SqlClient with
// Encrypt=False and hands the SQL on to Engine, over a SQLite file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServer
{
    public class TdsServer
    {
        const int PacketSize = 4096;
        readonly TcpListener listener;
        readonly string file;
        readonly object gate = new object();

        /// <summary>
        /// Usage: SqlServer port file.db schema.sql. A new file gets the schema first.
        /// </summary>
        public static void Main(string[] args)
        {
            var server = new TdsServer(int.Parse(args[0]), args[1], args[2]);
            Console.WriteLine("SQL Server stand-in on 127.0.0.1," + server.Port);
            Thread.Sleep(Timeout.Infinite);
        }

        public TdsServer(int port, string file, string schema)
        {
            this.file = file;
            if (!File.Exists(file))
            {
                using var engine = new Engine(file);
                engine.RunScript(File.ReadAllText(schema));
            }
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        public void Stop()
        {
            listener.Stop();
        }

        void Accept()
        {
            try
            {
                while (true)
                {
                    var client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
                // Stop() closed the listener.
            }
        }

        void Serve(TcpClient client)
        {
            using (client)
            using (var engine = new Engine(file))
            {
                var stream = client.GetStream();
                try
                {
                    while (true)
                    {
                        var (type, data) = Receive(stream);
                        var reply = new Writer();
                        // All connections share this one lock, so requests run one at a time
                        // across sessions, whereas SQL Server runs sessions concurrently.
                        lock (gate)
                        {
                            Answer(engine, type, data, reply);
                        }
                        Send(stream, reply.ToArray());
                    }
                }
                catch (IOException)
                {
                    // The client went away.
                }
            }
        }

        static void Answer(Engine engine, byte type, byte[] data, Writer reply)
        {
            switch (type)
            {
                case 0x12: // PRELOGIN: VERSION and ENCRYPTION (not supported)
                    reply.Bytes(0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 16, 0, 0x0F, 0xA0, 0, 0, 2);
                    return;
                case 0x10: // LOGIN7: any login is taken
                    int at = BitConverter.ToUInt16(data, 68), length = BitConverter.ToUInt16(data, 70);
                    reply.EnvChange(1, Encoding.Unicode.GetString(data, at, length * 2), "master");
                    // The packet size is fixed at 4096 whatever the login asked for, while SQL
                    // Server takes the size the client requested.
                    reply.EnvChange(4, PacketSize.ToString(), PacketSize.ToString());
                    reply.Bytes(0xE3, 8, 0, 7, 5, 0x09, 0x04, 0xD0, 0x00, 0x34, 0); // collation
                    reply.LoginAck();
                    reply.Done(0xFD, 0, 0);
                    return;
            }
            bool rpc = type == 0x03;
            byte last = rpc ? (byte)0xFE : (byte)0xFD;
            var parameters = new List<Param>();
            string sql;
            try
            {
                var request = new Reader(data);
                if (type == 0x01) // SQL batch
                {
                    sql = request.Text((data.Length - request.At) / 2);
                }
                else if (rpc && request.UShort() == 0xFFFF && request.UShort() == 10) // sp_executesql
                {
                    request.UShort();
                    while (request.At < data.Length)
                    {
                        parameters.Add(request.Param());
                    }
                    sql = (string)parameters[0].Value;
                }
                else
                {
                    // Only SQL batches and sp_executesql RPCs are answered. Other requests get an
                    // error here, such as the transaction manager requests that SqlClient sends
                    // for BeginTransaction, while SQL Server handles them.
                    throw new NotSupportedException("Request type " + type + " is not supported.");
                }
                // The parameter definition string (the second RPC parameter) is never parsed.
                // Values are bound by name, and an output parameter goes back with the type it was
                // sent with. SQL Server instead declares each parameter from that string.
                var vars = parameters.Skip(2).ToDictionary(p => p.Name, p => p.Value);
                foreach (var result in engine.Execute(sql, vars))
                {
                    if (result.Names != null)
                    {
                        reply.Columns(result);
                        result.Rows.ForEach(row => reply.Row(result.Types, row));
                    }
                    reply.Done(rpc ? (byte)0xFF : (byte)0xFD, 0x11, result.Count);
                }
                if (rpc)
                {
                    reply.Bytes(0x79, 0, 0, 0, 0);
                    for (int i = 2; i < parameters.Count; i++)
                    {
                        if (parameters[i].Output)
                        {
                            reply.ReturnValue(i, parameters[i], vars[parameters[i].Name]);
                        }
                    }
                }
                reply.Done(last, 0, 0);
            }
            catch (Exception e)
            {
                // Output already written for earlier statements of the request is thrown away, so
                // the client sees only the error; SQL Server would first send the results those
                // statements produced.
                reply.Clear();
                reply.Error(e.Message);
                reply.Done(last, 0x02, 0);
            }
        }

        static (byte, byte[]) Receive(Stream stream)
        {
            var message = new MemoryStream();
            var header = new byte[8];
            do
            {
                stream.ReadExactly(header);
                var body = new byte[(header[2] << 8 | header[3]) - 8];
                stream.ReadExactly(body);
                message.Write(body);
            }
            while ((header[1] & 1) == 0);
            return (header[0], message.ToArray());
        }

        static void Send(Stream stream, byte[] data)
        {
            byte id = 1;
            for (int at = 0; ; at += PacketSize - 8)
            {
                int length = Math.Min(PacketSize - 8, data.Length - at) + 8;
                bool last = at + length - 8 == data.Length;
                stream.Write(new byte[] { 4, (byte)(last ? 1 : 0), (byte)(length >> 8), (byte)length, 0, 0, id++, 0 });
                stream.Write(data, at, length - 8);
                if (last)
                {
                    return;
                }
            }
        }
    }

    public class Param
    {
        public string Name;
        public bool Output;
        public SqlType Type;
        public object Value;
    }

    /// <summary>
    /// Reads a request after its ALL_HEADERS.
    /// </summary>
    class Reader
    {
        readonly byte[] data;
        public int At;

        public Reader(byte[] data)
        {
            this.data = data;
            At = BitConverter.ToInt32(data, 0);
        }

        public byte Byte()
        {
            return data[At++];
        }

        public ushort UShort()
        {
            return (ushort)Little(2);
        }

        public long Little(int bytes)
        {
            long value = 0;
            for (int i = bytes - 1; i >= 0; i--)
            {
                value = value << 8 | data[At + i];
            }
            At += bytes;
            return value;
        }

        public string Text(int chars)
        {
            At += chars * 2;
            return Encoding.Unicode.GetString(data, At - chars * 2, chars * 2);
        }

        /// <summary>
        /// One RPC parameter: name, status, TYPE_INFO and value, as Engine's values.
        /// </summary>
        public Param Param()
        {
            var p = new Param { Name = Text(Byte()), Output = (Byte() & 1) != 0 };
            byte type = Byte();
            int length;
            switch (type)
            {
                case 0x26: // INTN
                    p.Type = Byte() == 8 ? SqlType.BigInt : SqlType.Int;
                    length = Byte();
                    p.Value = length == 0 ? null : length == 8 ? Little(8) : (int)Little(4);
                    break;
                case 0x6D: // FLTN
                    Byte();
                    p.Type = SqlType.Float;
                    length = Byte();
                    p.Value = length == 0 ? null : BitConverter.Int64BitsToDouble(Little(8));
                    break;
                case 0x68: // BITN
                    Byte();
                    p.Type = SqlType.Bit;
                    length = Byte();
                    p.Value = length == 0 ? null : Little(1);
                    break;
                case 0xE7: // NVARCHAR, nvarchar(max) as PLP
                    p.Type = SqlType.NVarChar;
                    bool plp = UShort() == 0xFFFF;
                    At += 5;
                    long total = plp ? Little(8) : UShort();
                    if (total == -1 || !plp && total == 0xFFFF)
                    {
                        break;
                    }
                    var text = new StringBuilder();
                    for (length = plp ? (int)Little(4) : (int)total; length > 0; length = plp ? (int)Little(4) : 0)
                    {
                        text.Append(Text(length / 2));
                    }
                    p.Value = text.ToString();
                    break;
                case 0x2A: // DATETIME2N
                    int scale = Byte();
                    p.Type = SqlType.DateTime2;
                    length = Byte();
                    if (length > 0)
                    {
                        long time = Little(length - 3) * (long)Math.Pow(10, 7 - scale);
                        p.Value = Engine.Text(new DateTime(Little(3) * TimeSpan.TicksPerDay + time));
                    }
                    break;
                // Parameter types other than these five fail here, while SQL Server accepts them.
                default:
                    throw new NotSupportedException("Parameter type " + type + " is not supported.");
            }
            return p;
        }
    }

    /// <summary>
    /// Builds the token stream of a reply.
    /// </summary>
    class Writer
    {
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        readonly MemoryStream buffer = new MemoryStream();
        readonly BinaryWriter w;

        public Writer()
        {
            w = new BinaryWriter(buffer);
        }

        public byte[] ToArray()
        {
            return buffer.ToArray();
        }

        public void Clear()
        {
            buffer.SetLength(0);
        }

        public void Bytes(params byte[] bytes)
        {
            w.Write(bytes);
        }

        void Name(string name)
        {
            name = name.Length > 128 ? "" : name;
            w.Write((byte)name.Length);
            w.Write(Encoding.Unicode.GetBytes(name));
        }

        public void EnvChange(byte type, string now, string before)
        {
            w.Write((byte)0xE3);
            w.Write((ushort)(3 + 2 * (now.Length + before.Length)));
            w.Write(type);
            Name(now);
            Name(before);
        }

        public void LoginAck()
        {
            const string server = "SqlServer stand-in";
            w.Write((byte)0xAD);
            w.Write((ushort)(10 + 2 * server.Length));
            Bytes(1, 0x74, 0, 0, 4);
            Name(server);
            Bytes(16, 0, 0x0F, 0xA0);
        }

        public void Done(byte token, ushort status, long count)
        {
            w.Write(token);
            w.Write(status);
            w.Write((ushort)0);
            w.Write(count);
        }

        public void Error(string message)
        {
            w.Write((byte)0xAA);
            w.Write((ushort)(14 + 2 * message.Length));
            // Every error goes out with the same fixed header values and only its message differs,
            // unlike SQL Server, whose errors carry their own number, severity and line.
            w.Write(50000);
            Bytes(1, 16);
            w.Write((ushort)message.Length);
            w.Write(Encoding.Unicode.GetBytes(message));
            Bytes(0, 0);
            w.Write(1);
        }

        public void Columns(Result result)
        {
            w.Write((byte)0x81);
            w.Write((ushort)result.Names.Length);
            for (int i = 0; i < result.Names.Length; i++)
            {
                w.Write(0);
                w.Write((ushort)1);
                TypeInfo(result.Types[i]);
                Name(result.Names[i]);
            }
        }

        public void Row(SqlType[] types, object[] row)
        {
            w.Write((byte)0xD1);
            for (int i = 0; i < row.Length; i++)
            {
                Value(types[i], row[i]);
            }
        }

        public void ReturnValue(int ordinal, Param p, object value)
        {
            w.Write((byte)0xAC);
            w.Write((ushort)ordinal);
            Name(p.Name);
            Bytes(1);
            w.Write(0);
            w.Write((ushort)1);
            TypeInfo(p.Type);
            Value(p.Type, value);
        }

        void TypeInfo(SqlType type)
        {
            switch (type)
            {
                case SqlType.Int: Bytes(0x26, 4); break;
                case SqlType.BigInt: Bytes(0x26, 8); break;
                case SqlType.Float: Bytes(0x6D, 8); break;
                case SqlType.Bit: Bytes(0x68, 1); break;
                case SqlType.DateTime2: Bytes(0x2A, 7); break;
                // Every text column is described as nvarchar(max) and every date with one fixed
                // scale, while SQL Server reports each column's declared length and scale.
                default: Bytes(0xE7, 0xFF, 0xFF); Bytes(Collation); break;
            }
        }

        void Value(SqlType type, object value)
        {
            if (value == null)
            {
                if (type == SqlType.NVarChar)
                {
                    w.Write(ulong.MaxValue);
                }
                else
                {
                    w.Write((byte)0);
                }
                return;
            }
            var invariant = CultureInfo.InvariantCulture;
            switch (type)
            {
                case SqlType.Int: w.Write((byte)4); w.Write(Convert.ToInt32(value)); break;
                case SqlType.BigInt: w.Write((byte)8); w.Write(Convert.ToInt64(value)); break;
                case SqlType.Float: w.Write((byte)8); w.Write(Convert.ToDouble(value, invariant)); break;
                case SqlType.Bit: Bytes(1, (byte)(Convert.ToInt64(value) != 0 ? 1 : 0)); break;
                case SqlType.DateTime2:
                    var date = DateTime.Parse((string)value, invariant);
                    w.Write((byte)8);
                    w.Write(BitConverter.GetBytes(date.TimeOfDay.Ticks), 0, 5);
                    w.Write(BitConverter.GetBytes(date.Ticks / TimeSpan.TicksPerDay), 0, 3);
                    break;
                default:
                    var bytes = Encoding.Unicode.GetBytes(Convert.ToString(value, invariant));
                    w.Write((ulong)bytes.Length);
                    if (bytes.Length > 0)
                    {
                        w.Write(bytes.Length);
                        w.Write(bytes);
                    }
                    w.Write(0);
                    break;
            }
        }
    }
}
