/*
 * These tests check DocumentHTML.getResult on whole documents. Sections must come out in the order
 * they were added, and the script blocks are written only on an instance's first call. Only data
 * sections that show their title get the sortable class. The table helper is imported by
 * DataSectionTests to build its tables too.
 */
using System.Data;
using System.Text.RegularExpressions;
using APIReport;
using Xunit;

namespace APIReport.Tests
{
    public class DocumentTests
    {
        /// <summary>a table of the given columns, each row given as its values</summary>
        public static DataTable table(string[] columns, params object[][] rows)
        {
            // Columns added by name alone hold strings, and each row's values fill them in column
            // order, so a row longer than the column list throws.
            DataTable dt = new DataTable();
            foreach (string column in columns)
                dt.Columns.Add(column);
            foreach (object[] row in rows)
                dt.Rows.Add(row);
            return dt;
        }

        [Fact]
        public void SectionsRenderInTheOrderAdded()
        {
            DocumentHTML document = new DocumentHTML();
            document.addSectionText(new ReportSectionText("Intro"));
            document.addSectionData(new ReportSectionData(table(new[] { "Client" }, new object[] { "Dupont" }), false));
            document.addSectionImage(new ReportSectionImage("/tmp/pic.jpg"));

            string html = document.getResult(false, false);

            int text = html.IndexOf("Intro");
            int data = html.IndexOf(">Dupont<");
            int image = html.IndexOf("<img src=\"file:////tmp/pic.jpg\"/>");
            Assert.True(text >= 0 && text < data && data < image, html);
        }

        [Fact]
        public void ScriptsComeOncePerInstance()
        {
            DocumentHTML document = new DocumentHTML();
            document.addSectionData(new ReportSectionData(table(new[] { "Client" }, new object[] { "Dupont" }), false));

            string first = document.getResult(true, true);
            // On the second call the same instance writes no script block, yet the table keeps its
            // highlight handler, which relies on the script from the first call.
            string second = document.getResult(true, true);

            Assert.Equal(2, Regex.Matches(first, "<script language=\"javascript\">").Count);
            Assert.True(first.LastIndexOf("</script>") < first.IndexOf("<table width"));
            Assert.DoesNotContain("<script", second);
            Assert.Contains("trackTableHighlight(event, '#DAFCF9')", second);
            Assert.DoesNotContain("<script", new DocumentHTML().getResult(false, false));
        }

        [Fact]
        public void OnlyATableShowingItsTitleIsSortable()
        {
            DocumentHTML document = new DocumentHTML();
            document.addSectionData(new ReportSectionData(table(new[] { "Client" }, new object[] { "Dupont" }), false));
            document.addSectionData(new ReportSectionData(table(new[] { "Client" }, new object[] { "Rossi" }), true));

            // Splitting on the table tag leaves the text before the first table in element 0, so
            // tables[1] and tables[2] are the two sections in the order added. The second is
            // inverted, which hides its title, so it must not be sortable.
            string[] tables = Regex.Split(document.getResult(false, true), "<table width");

            Assert.Contains("class = \"sortable\"", tables[1]);
            Assert.DoesNotContain("class = \"sortable\"", tables[2]);
            // With the second flag false, even a titled table gets no sortable class.
            Assert.DoesNotContain("sortable\"", Regex.Split(document.getResult(false, false), "<table width")[1]);
        }
    }
}
