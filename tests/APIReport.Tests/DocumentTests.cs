using System.Data;
using APIReport;
using Xunit;

namespace APIReport.Tests
{
    public class DocumentTests
    {
        [Fact]
        public void SectionsRenderInTheOrderAdded()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Client");
            dt.Rows.Add("Dupont");
            DocumentHTML document = new DocumentHTML();
            document.addSectionText(new ReportSectionText("Intro"));
            document.addSectionData(new ReportSectionData(dt, false));
            document.addSectionImage(new ReportSectionImage("/tmp/pic.jpg"));

            string html = document.getResult(false, false);

            int text = html.IndexOf("Intro");
            int table = html.IndexOf("Dupont");
            int image = html.IndexOf("<img src=\"file:////tmp/pic.jpg\"/>");
            Assert.True(text >= 0 && text < table && table < image);
        }
    }
}
