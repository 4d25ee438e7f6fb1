/*
 * Starts the SqlServerStandIn program under mono on a free loopback port with a new database file.
 * It waits until the program accepts TCP connections and exposes a SqlClient connection string for
 * it. Tests use one instance per class as an xUnit fixture, and Dispose kills the process and
 * deletes the file.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace APIReport.Tests
{
    /// <summary>Starts the SQL Server stand-in of stubs/ on a free loopback port with a new database file</summary>
    public class StandInServer : IDisposable
    {
        private readonly Process process;
        private readonly string database = GraphSectionTests.tempFile(".db");
        public readonly string ConnectionString;

        /// <summary>
        /// Binding to port 0 lets the system choose an unused port, which is read back and released
        /// so the server process can take it.
        /// </summary>
        public static int freePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public StandInServer()
        {
            int port = freePort();
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SqlServerStandIn.exe");
            process = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + port + " \"" + database + "\"") { UseShellExecute = false });
            ConnectionString = "Data Source=127.0.0.1," + port + ";User ID=report;Password=report;Connect Timeout=5";
            // Polls by connecting every 100 ms. It gives up after about ten seconds of refusals,
            // or at once if the process has already exited.
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port)) break;
                }
                catch (SocketException)
                {
                    if (attempt == 100 || process.HasExited) throw new Exception("the SQL Server stand-in did not start");
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>runs a batch through SqlClient, giving the count of changed rows</summary>
        public int execute(string sql)
        {
            // Opens a fresh connection for each batch. ExecuteNonQuery returns the affected row
            // count, for example 2 for the two-row insert.
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                connection.Open();
                return new SqlCommand(sql, connection).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// WaitForExit makes sure the process has ended before the database file it used is
        /// deleted.
        /// </summary>
        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
            File.Delete(database);
        }
    }
}
