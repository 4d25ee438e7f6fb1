/*
 * Each test renders a single data section through DocumentHTML and reads the cells back with
 * Html.header and Html.rows, whose matches expose text, width and span groups. The tests check how
 * the section turns a DataTable into header and body cells.
 */
using System;
using System.Data;
using System.Globalization;
using System.Threading;
using APIReport;
using Xunit;
using static APIReport.Tests.DocumentTests;

namespace APIReport.Tests
{
    public class DataSectionTests
    {
        /// <summary>
        /// With both flags false the output has no script block and no sortable class, as
        /// DocumentTests shows, so only the section's own table markup is matched.
        /// </summary>
        public static string render(ReportSectionData data)
        {
            DocumentHTML document = new DocumentHTML();
            document.addSectionData(data);
            return document.getResult(false, false);
        }

        [Fact]
        public void HeaderFromColumnNamesAndCellsEncoded()
        {
            string html = render(new ReportSectionData(table(new[] { "Name", "Note" }, new object[] { "Dupont", "<b>A&B</b>" }), false));

            Assert.Equal(new[] { "Name", "Note" }, Html.header(html).ConvertAll(m => m.Groups["text"].Value));
            // Cell text is HTML-encoded, so "<b>A&B</b>" must come out as entities rather than
            // live markup.
            Assert.Equal(new[] { "Dupont", "&lt;b&gt;A&amp;B&lt;/b&gt;" }, Html.rows(html)[0].ConvertAll(m => m.Groups["text"].Value));
        }

        [Fact]
        public void InvertOrientationSwapsRowsAndColumnsAndHidesTheTitle()
        {
            // True as the second argument inverts the table: each column becomes a row led by its
            // name, so three data rows give two rows of four cells, and no header row is written.
            ReportSectionData data = new ReportSectionData(table(new[] { "Name", "City" }, new object[] { "Dupont", "Lyon" }, new object[] { "Rossi", "Milano" }, new object[] { "Garcia", "Sevilla" }), true);
            string html = render(data);

            Assert.Empty(Html.header(html));
            Assert.Equal(new[] { "Name", "Dupont", "Rossi", "Garcia" }, Html.rows(html)[0].ConvertAll(m => m.Groups["text"].Value));
            Assert.Equal(new[] { "City", "Lyon", "Milano", "Sevilla" }, Html.rows(html)[1].ConvertAll(m => m.Groups["text"].Value));
        }

        [Fact]
        public void EmptyColumnsAreRemovedUnlessAskedNotTo()
        {
            // An empty string and DBNull both count as empty, so the two-argument constructor
            // drops both columns, while false as the third argument keeps all three.
            object[] row = { "Dupont", "", DBNull.Value };

            Assert.Equal(new[] { "Name" }, Html.header(render(new ReportSectionData(table(new[] { "Name", "Blank", "Null" }, row), false))).ConvertAll(m => m.Groups["text"].Value));
            Assert.Equal(3, Html.header(render(new ReportSectionData(table(new[] { "Name", "Blank", "Null" }, row), false, false))).Count);

            var blank = Html.rows(render(new ReportSectionData(table(new[] { "Blank", "Null" }, new object[] { "", DBNull.Value }), false, false)))[0];
            // Kept empty columns must still get equal widths.
            Assert.Equal(blank[0].Groups["width"].Value, blank[1].Groups["width"].Value);
        }

        [Fact]
        public void DateAtMidnightShowsTheDateAlone()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // Date formatting follows the current culture, so it is pinned to invariant for the
            // expected "05 Mar 2014", and restored in finally so later tests on this thread see
            // their own culture.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                DataTable dt = new DataTable();
                dt.Columns.Add("When", typeof(DateTime));
                dt.Rows.Add(new DateTime(2014, 3, 5));
                dt.Rows.Add(new DateTime(2014, 3, 5, 14, 30, 0));
                dt.Rows.Add(DBNull.Value);

                var rows = Html.rows(render(new ReportSectionData(dt, false, false)));

                Assert.Equal("05 Mar 2014", rows[0][0].Groups["text"].Value);
                // A time other than midnight is appended as hours and minutes; 14:30:00 shows no
                // seconds.
                Assert.Equal("05 Mar 2014 14:30", rows[1][0].Groups["text"].Value);
                Assert.Equal("", rows[2][0].Groups["text"].Value);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void UniqueMergeTitleGivesOneHeaderCellSpanningTheColumns()
        {
            ReportSectionData data = new ReportSectionData(table(new[] { "A", "B", "C" }, new object[] { "1", "2", "3" }), false);
            // UniqueMergeTitle replaces the column names with one header cell whose span equals
            // the column count, 3 here.
            data.UniqueMergeTitle = "Totals";

            var header = Html.header(render(data));

            Assert.Single(header);
            Assert.Equal("Totals", header[0].Groups["text"].Value);
            Assert.Equal("3", header[0].Groups["span"].Value);
        }
    }
}
