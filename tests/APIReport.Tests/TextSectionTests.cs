/*
 * Renders a single text section and compares the whole HTML, checking how font, colour, alignment
 * and special characters are written.
 */
using System.Drawing;
using APIReport;
using Xunit;

namespace APIReport.Tests
{
    public class TextSectionTests
    {
        [Fact]
        public void TextIsFormattedAndEncoded()
        {
            // Accented letters become named entities and the euro sign becomes the word Euro. The
            // CR LF pair becomes a break, but the lone trailing LF stays as it is. Italic wraps
            // bold.
            ReportSectionText text = new ReportSectionText("Caf\u00e9 \u00e0 l'\u00e9t\u00e9 \u20ac\r\nMenu\n");
            text.FontText = new Font("Times new roman", 15, FontStyle.Bold | FontStyle.Italic);
            text.ForeColor = Color.DarkRed;
            text.Alignment = ContentAlignment.MiddleCenter;
            DocumentHTML document = new DocumentHTML();
            document.addSectionText(text);

            Assert.Equal("<div align=\"center\"><div style=\"font-size:15px\"><font color = \"#8B0000\"><i><strong>Caf&eacute; &agrave; l'&eacute;t&eacute; Euro<br>Menu\n</strong></i></font></div></div>", document.getResult(false, false));
        }

        /// <summary>
        /// Only the horizontal part of the alignment decides the div. Without an alignment the text
        /// is left-aligned, with a 10px size and a black colour.
        /// </summary>
        [Theory]
        [InlineData(ContentAlignment.TopRight, "<div align=\"right\">")]
        [InlineData(ContentAlignment.BottomCenter, "<div align=\"center\">")]
        [InlineData(null, "<div align=\"left\">")]
        public void AlignmentGivesTheDivAlign(ContentAlignment? alignment, string div)
        {
            ReportSectionText text = new ReportSectionText("Plain");
            if (alignment.HasValue) text.Alignment = alignment.Value;
            DocumentHTML document = new DocumentHTML();
            document.addSectionText(text);

            Assert.Equal(div + "<div style=\"font-size:10px\"><font color = \"#000000\">Plain</font></div></div>", document.getResult(false, false));
        }
    }
}
