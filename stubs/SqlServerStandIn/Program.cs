// Stand-in for SQL Server, for development and tests on machines where no SQL Server can run.
// It is not SQL Server: it listens on 127.0.0.1, speaks the part of TDS 7.4 (MS-TDS) that SqlClient
// needs for a login and SQL batches, and hands every batch to SQLite (Mono.Data.Sqlite) over the
// database file given on its command line. No encryption, no authentication (any user and password),
// no RPC, no transactions. Usage: mono SqlServerStandIn.exe PORT DATABASE_FILE
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>
    /// Each TCP client runs on its own thread with its own SQLite connection. Packets are joined
    /// into messages, prelogin and login get fixed replies, and each batch's text runs through
    /// SQLite. Rows, counts or errors are then encoded as TDS tokens and sent back in packets of at
    /// most 4096 bytes.
    /// </summary>
    class Program
    {
        //message types of the packet header
        private const byte SQL_BATCH = 0x01;
        private const byte TABULAR_RESULT = 0x04;
        private const byte LOGIN7 = 0x10;
        private const byte PRELOGIN = 0x12;
        private const int PACKET_SIZE = 4096;

        //column types sent in COLMETADATA
        private const byte INTN = 0x26;
        private const byte FLTN = 0x6D;
        private const byte DATETIMN = 0x6F;
        private const byte NVARCHAR = 0xE7;
        private static readonly byte[] collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        private static string connectionString;

        static void Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("Usage: mono SqlServerStandIn.exe PORT DATABASE_FILE");
                Environment.Exit(2);
            }
            connectionString = "Data Source=" + args[1] + ";Version=3";
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("SqlServerStandIn listening on 127.0.0.1," + args[0] + " with " + args[1]);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Thread thread = new Thread(() => serve(client));
                thread.IsBackground = true;
                thread.Start();
            }
        }

        /// <summary>answers one client connection until it closes</summary>
        private static void serve(TcpClient client)
        {
            using (client)
            using (SqliteConnection db = new SqliteConnection(connectionString))
            {
                NetworkStream stream = client.GetStream();
                try
                {
                    db.Open();
                    byte type;
                    byte[] payload;
                    while ((payload = readMessage(stream, out type)) != null)
                    {
                        // Message types other than prelogin, login and SQL batch, such as RPC
                        // calls or attention, get no reply here, whereas SQL Server answers them.
                        if (type == PRELOGIN)
                            sendMessage(stream, preLoginResponse());
                        else if (type == LOGIN7)
                            sendMessage(stream, loginResponse());
                        else if (type == SQL_BATCH)
                            sendMessage(stream, batchResponse(db, payload));
                    }
                }
                catch (IOException)
                {
                    //the client went away
                }
            }
        }

        /// <summary>reads the packets of one message, null once the client has closed the connection</summary>
        private static byte[] readMessage(Stream stream, out byte type)
        {
            MemoryStream message = new MemoryStream();
            byte status;
            type = 0;
            do
            {
                byte[] header = readExactly(stream, 8);
                if (header == null) return null;
                type = header[0];
                status = header[1];
                byte[] data = readExactly(stream, ((header[2] << 8) | header[3]) - 8);
                if (data == null) return null;
                message.Write(data, 0, data.Length);
            } while ((status & 0x01) == 0);
            return message.ToArray();
        }

        private static byte[] readExactly(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n == 0) return null;
                read += n;
            }
            return buffer;
        }

        /// <summary>sends a tabular result in packets of PACKET_SIZE bytes at most, the last one marked end of message</summary>
        private static void sendMessage(Stream stream, byte[] payload)
        {
            int offset = 0;
            byte packetId = 1;
            do
            {
                int n = Math.Min(PACKET_SIZE - 8, payload.Length - offset);
                bool last = offset + n == payload.Length;
                int length = n + 8;
                byte[] header = { TABULAR_RESULT, (byte)(last ? 0x01 : 0x00), (byte)(length >> 8), (byte)length, 0, 0, packetId++, 0 };
                stream.Write(header, 0, 8);
                stream.Write(payload, offset, n);
                offset += n;
            } while (offset < payload.Length);
            stream.Flush();
        }

        /// <summary>PRELOGIN answer: version, encryption not supported (the login comes in clear), no instance, no MARS</summary>
        private static byte[] preLoginResponse()
        {
            byte[][] options = {
                new byte[] { 0x00, 15, 0, 0x07, 0xD0, 0, 0 },   //VERSION 15.0.2000.0
                new byte[] { 0x01, 0x02 },                      //ENCRYPTION: not supported
                new byte[] { 0x02, 0x00 },                      //INSTOPT
                new byte[] { 0x04, 0x00 } };                    //MARS off
            MemoryStream ms = new MemoryStream();
            int offset = options.Length * 5 + 1;
            foreach (byte[] option in options)
            {
                int length = option.Length - 1;
                ms.Write(new byte[] { option[0], (byte)(offset >> 8), (byte)offset, (byte)(length >> 8), (byte)length }, 0, 5);
                offset += length;
            }
            ms.WriteByte(0xFF);
            foreach (byte[] option in options)
                ms.Write(option, 1, option.Length - 1);
            return ms.ToArray();
        }

        /// <summary>LOGIN7 answer: LOGINACK for TDS 7.4, then DONE - whatever the user and password</summary>
        private static byte[] loginResponse()
        {
            // The LOGIN7 payload is never read, so any user name and password succeed, unlike SQL
            // Server, which checks them before sending LOGINACK.
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            string progName = "SqlServerStandIn";
            bw.Write((byte)0xAD);
            bw.Write((ushort)(1 + 4 + 1 + 2 * progName.Length + 4));
            bw.Write((byte)0x01);                                   //interface: T-SQL
            bw.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });        //TDS 7.4
            writeBVarChar(bw, progName);
            bw.Write(new byte[] { 15, 0, 0x07, 0xD0 });
            writeDone(bw, 0x0000, 0);
            return ms.ToArray();
        }

        /// <summary>runs an SQL batch through SQLite: its rows, the count of changed rows, or an error</summary>
        private static byte[] batchResponse(SqliteConnection db, byte[] payload)
        {
            //skip ALL_HEADERS, whose first 4 bytes give its length
            int headersLength = BitConverter.ToInt32(payload, 0);
            // The batch text goes to SQLite unchanged, so T-SQL that SQLite cannot parse fails
            // with SQLite's message instead of running as it would on SQL Server.
            string sql = Encoding.Unicode.GetString(payload, headersLength, payload.Length - headersLength);

            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            try
            {
                using (SqliteCommand cmd = new SqliteCommand(sql, db))
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    do
                    {
                        if (reader.FieldCount > 0)
                            writeResultSet(bw, reader);
                    } while (reader.NextResult());
                    int changed = reader.RecordsAffected;
                    writeDone(bw, changed >= 0 ? 0x0010 : 0x0000, Math.Max(changed, 0));
                }
            }
            catch (Exception exc)
            {
                // Every failure becomes one error of number 50000 and class 16, whereas SQL Server
                // gives each error its own number and class.
                ms.SetLength(0);
                writeError(bw, exc.Message);
                writeDone(bw, 0x0002, 0);
            }
            bw.Flush();
            return ms.ToArray();
        }

        /// <summary>COLMETADATA, one ROW per row and DONE with the count; the columns are typed by their declared type, else by their first value</summary>
        private static void writeResultSet(BinaryWriter bw, SqliteDataReader reader)
        {
            List<object[]> rows = new List<object[]>();
            while (reader.Read())
            {
                object[] values = new object[reader.FieldCount];
                reader.GetValues(values);
                rows.Add(values);
            }

            byte[] types = new byte[reader.FieldCount];
            bw.Write((byte)0x81);
            bw.Write((ushort)reader.FieldCount);
            for (int col = 0; col < reader.FieldCount; col++)
            {
                // Every column is sent as a nullable 8-byte integer, 8-byte float, datetime or
                // nvarchar, chosen from SQLite's declared type or first value, unlike SQL Server,
                // which reports each column's own SQL type.
                types[col] = columnType(reader.GetDataTypeName(col), rows, col);
                bw.Write((uint)0);                  //user type
                bw.Write((ushort)0x0001);           //nullable
                bw.Write(types[col]);
                if (types[col] == NVARCHAR)
                {
                    bw.Write((ushort)8000);
                    bw.Write(collation);
                }
                else bw.Write((byte)8);
                writeBVarChar(bw, reader.GetName(col));
            }

            foreach (object[] values in rows)
            {
                bw.Write((byte)0xD1);
                for (int col = 0; col < values.Length; col++)
                    writeValue(bw, types[col], values[col]);
            }
            writeDone(bw, 0x0011, rows.Count);      //count, more to come
        }

        private static byte columnType(string declaredType, List<object[]> rows, int col)
        {
            string declared = (declaredType ?? "").ToUpperInvariant();
            if (declared.Contains("INT")) return INTN;
            if (declared.Contains("REAL") || declared.Contains("FLOA") || declared.Contains("DOUB")) return FLTN;
            if (declared.Contains("DATE") || declared.Contains("TIME")) return DATETIMN;
            if (declared.Contains("CHAR") || declared.Contains("TEXT")) return NVARCHAR;
            foreach (object[] values in rows)
            {
                if (values[col] is long) return INTN;
                if (values[col] is double) return FLTN;
                if (values[col] is DateTime) return DATETIMN;
                if (!(values[col] is DBNull)) break;
            }
            return NVARCHAR;
        }

        private static void writeValue(BinaryWriter bw, byte type, object value)
        {
            if (value == null || value is DBNull)
            {
                if (type == NVARCHAR) bw.Write((ushort)0xFFFF);
                else bw.Write((byte)0);
                return;
            }
            if (type == NVARCHAR)
            {
                byte[] text = Encoding.Unicode.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture));
                bw.Write((ushort)text.Length);
                bw.Write(text);
                return;
            }
            bw.Write((byte)8);
            if (type == INTN)
                bw.Write(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            else if (type == FLTN)
                bw.Write(Convert.ToDouble(value, CultureInfo.InvariantCulture));
            else
            {
                //days since 1900-01-01, then 1/300 seconds since midnight
                DateTime date = Convert.ToDateTime(value, CultureInfo.InvariantCulture);
                bw.Write((date.Date - new DateTime(1900, 1, 1)).Days);
                bw.Write((uint)Math.Round(date.TimeOfDay.TotalMilliseconds * 0.3));
            }
        }

        /// <summary>ERROR token of class 16, which SqlClient throws as a SqlException</summary>
        private static void writeError(BinaryWriter bw, string message)
        {
            string server = "SqlServerStandIn";
            bw.Write((byte)0xAA);
            bw.Write((ushort)(4 + 1 + 1 + 2 + 2 * message.Length + 1 + 2 * server.Length + 1 + 4));
            bw.Write(50000);        //number
            bw.Write((byte)1);      //state
            bw.Write((byte)16);     //class
            bw.Write((ushort)message.Length);
            bw.Write(Encoding.Unicode.GetBytes(message));
            writeBVarChar(bw, server);
            writeBVarChar(bw, "");
            bw.Write(1);            //line number
        }

        private static void writeDone(BinaryWriter bw, int status, long rowCount)
        {
            bw.Write((byte)0xFD);
            bw.Write((ushort)status);
            bw.Write((ushort)0);
            bw.Write(rowCount);
        }

        private static void writeBVarChar(BinaryWriter bw, string text)
        {
            bw.Write((byte)text.Length);
            bw.Write(Encoding.Unicode.GetBytes(text));
        }
    }
}
