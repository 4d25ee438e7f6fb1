/*
 * Runs data and graph sections against a database server that the fixture starts once per class.
 * The constructor rebuilds a table of two clients before each test. The tests check the rows and
 * HTML a query yields, the inverted layout, a graph image drawn from a query with a date column,
 * that connections return to the pool, and how failures are wrapped.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using APIReport;
using Xunit;

namespace APIReport.Tests
{
    public class SqlSectionTests : IClassFixture<StandInServer>
    {
        /// <summary>
        /// The note column is null in both rows. The three-argument constructor drops that column,
        /// while the four-argument form with false keeps all four.
        /// </summary>
        private const string clients = "select name, orders, amount, note from clients order by name";
        private readonly StandInServer server;

        /// <summary>
        /// xUnit builds a new instance per test, so the table is created if absent and emptied each
        /// time. The insert must report exactly two changed rows.
        /// </summary>
        public SqlSectionTests(StandInServer server)
        {
            this.server = server;
            server.execute("create table if not exists clients (name nvarchar(20), orders integer, amount real, note nvarchar(10)); delete from clients");
            Assert.Equal(2, server.execute("insert into clients values ('Rossi', 21, 31050.75, null), ('Dupont', 12, 15400.5, null)"));
        }

        [Fact]
        public void DataSectionFromAQuery()
        {
            ReportSectionData data = new ReportSectionData(server.ConnectionString, clients, false);

            // Ordering by name puts the row with 12 orders first. The integer column comes back as
            // long and the real amounts as double.
            Assert.Equal(new object[] { "Dupont", 12L, 15400.5 }, data.Dt.Rows[0].ItemArray);
            Assert.Equal(new object[] { "Rossi", 21L, 31050.75 }, data.Dt.Rows[1].ItemArray);
            string html = DataSectionTests.render(data);
            Assert.Equal(new[] { "name", "orders", "amount" }, Html.header(html).ConvertAll(m => m.Groups["text"].Value));
            Assert.Equal(new[] { "Dupont", "12", "15400.5" }, Html.rows(html)[0].ConvertAll(m => m.Groups["text"].Value));

            Assert.Equal(4, new ReportSectionData(server.ConnectionString, clients, false, false).Dt.Columns.Count);

            // Inverting turns columns into rows. The first row holds the column name followed by
            // each client's value, and the four columns become four rows.
            ReportSectionData inverted = new ReportSectionData(server.ConnectionString, clients, true);
            Assert.Equal(new object[] { "name", "Dupont", "Rossi" }, inverted.Dt.Rows[0].ItemArray);
            Assert.Equal(4, inverted.Dt.Rows.Count);
        }

        [Fact]
        public void GraphFromAQueryWithADateColumn()
        {
            // The first column holds datetime values, so the graph is drawn over a date axis. The
            // third value also carries a time of day.
            server.execute("create table if not exists sales (day datetime, benefice real); delete from sales; insert into sales values ('2013-01-31 00:00:00', 700), ('2013-02-28 00:00:00', -700), ('2013-03-31 12:30:00', 1300)");
            string path = GraphSectionTests.tempFile(".png");

            ReportSectionGraph graph = new ReportSectionGraph(500, 250, "Benefice", "Date", "EUR", path, "select day, benefice from sales order by day", server.ConnectionString);

            Assert.Equal("<br><br><div align=\"center\"><img src=\"file:///" + path + "\"/></div>", GraphSectionTests.render(graph));
            using (Bitmap png = new Bitmap(path))
                Assert.Equal(new Size(500, 250), png.Size);
            File.Delete(path);
        }

        [Fact]
        public void EachQueryGivesItsConnectionBack()
        {
            // With a pool of one connection, a query that kept its connection would make the next
            // open fail after its timeout. Each later call succeeding shows that the earlier one,
            // failed or not, gave its connection back.
            string onePooled = server.ConnectionString + ";Max Pool Size=1";

            Assert.Throws<Exception>(() => new ReportSectionData(onePooled, "select * from missing_table", false));
            Assert.Equal(2, new ReportSectionData(onePooled, clients, false).Dt.Rows.Count);
            Assert.Equal(2, new ReportSectionData(onePooled, clients, false, false).Dt.Rows.Count);
            Assert.Throws<Exception>(() => new ReportSectionGraph(500, 250, "T", "X", "Y", GraphSectionTests.tempFile(".png"), "select from", onePooled));
            new ReportSectionGraph(500, 250, "Orders", "Name", "Orders", GraphSectionTests.tempFile(".png"), "select name, orders from clients", onePooled);
            Assert.Equal(2, new ReportSectionData(onePooled, clients, false).Dt.Rows.Count);
        }

        [Fact]
        public void FailuresAreWrapped()
        {
            // A bad statement surfaces as a plain Exception with a fixed message, with the
            // SqlException kept as the inner exception. The graph section gives the same message.
            Exception refused = Assert.Throws<Exception>(() => new ReportSectionData(server.ConnectionString, "select * from missing_table", false));
            Assert.Equal("Problems with the connection or the sqlStatment is not correct", refused.Message);
            Assert.IsType<SqlException>(refused.InnerException);

            Exception graph = Assert.Throws<Exception>(() => new ReportSectionGraph(500, 250, "T", "X", "Y", GraphSectionTests.tempFile(".png"), "select from", server.ConnectionString));
            Assert.Equal("Problems with the connection or the sqlStatment is not correct", graph.Message);

            // A port just found free has nothing listening, so the connection fails within its
            // two-second timeout. Only the first word of the message is checked, and an inner
            // exception must be present.
            string nowhere = "Data Source=127.0.0.1," + StandInServer.freePort() + ";User ID=report;Password=report;Connect Timeout=2";
            Exception closed = Assert.Throws<Exception>(() => new ReportSectionData(nowhere, clients, false, false));
            Assert.StartsWith("Problem", closed.Message);
            Assert.NotNull(closed.InnerException);
        }
    }
}
