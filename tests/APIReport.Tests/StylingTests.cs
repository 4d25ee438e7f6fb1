/*
 * Checks how the colour, font and wrapping settings of a data section show up in the rendered
 * cells. The Html helper reads them back as hex backgrounds, foregrounds, text and style. Two
 * tests use a two-row grid of numbers, and the last builds its own table with one long cell.
 */
using System.Drawing;
using APIReport;
using Xunit;
using static APIReport.Tests.DataSectionTests;
using static APIReport.Tests.DocumentTests;

namespace APIReport.Tests
{
    public class StylingTests
    {
        private static ReportSectionData numbers()
        {
            return new ReportSectionData(table(new[] { "A", "B", "C" }, new object[] { "1", "2", "3" }, new object[] { "4", "5", "6" }), false);
        }

        [Fact]
        public void ColoursAndFontsLandInTheirCells()
        {
            ReportSectionData data = numbers();
            data.setAlternatingRowBgColorAlgo1(Color.FromArgb(255, 249, 230), Color.FromArgb(255, 240, 210));
            data.setBgColorAllTitle(Color.FromArgb(255, 236, 176));
            data.setBgColorByColumn(2, Color.FromArgb(255, 226, 140), true);
            data.setFontByColumn(0, new Font("Times new roman", 14, FontStyle.Bold));
            data.ForeColorCells[1][1] = Color.White;

            string html = render(data);
            var rows = Html.rows(html);

            // The column setting with true also covers the header, so the third title cell takes
            // that colour. Every cell of column 2 takes it too, over the title and alternating
            // colours.
            Assert.Equal(new[] { "FFECB0", "FFECB0", "FFE28C" }, Html.header(html).ConvertAll(m => m.Groups["bg"].Value));
            // Algo1 alternates by row, giving row 0 the first colour and row 1 the second.
            Assert.Equal(new[] { "FFF9E6", "FFF9E6", "FFE28C" }, rows[0].ConvertAll(m => m.Groups["bg"].Value));
            Assert.Equal(new[] { "FFF0D2", "FFF0D2", "FFE28C" }, rows[1].ConvertAll(m => m.Groups["bg"].Value));
            Assert.Equal(new[] { "000000", "FFFFFF", "000000" }, rows[1].ConvertAll(m => m.Groups["fg"].Value));
            // The bold font set on column 0 shows as a strong tag and a 14px size, while the other
            // cells keep 12px.
            Assert.Equal(new[] { "<strong>4</strong>", "5", "6" }, rows[1].ConvertAll(m => m.Groups["text"].Value));
            Assert.StartsWith("font-size:14px;", rows[1][0].Groups["style"].Value);
            Assert.StartsWith("font-size:12px;", rows[1][1].Groups["style"].Value);
        }

        [Fact]
        public void AlternatingAlgorithmsColourByRowAndByColumn()
        {
            ReportSectionData data = numbers();
            data.setAlternatingRowBgColorAlgo2(Color.FromArgb(255, 255, 255), Color.FromArgb(241, 241, 241), Color.FromArgb(200, 200, 200), Color.FromArgb(100, 100, 100));
            var rows = Html.rows(render(data));

            // Algo2 blends across row 0 from the first colour to the second, and across row 1 from
            // the third to the fourth. Halfway between 255 and 241 gives 248, which is F8, and
            // halfway between 200 and 100 gives 150, which is 96.
            Assert.Equal(new[] { "FFFFFF", "F8F8F8", "F1F1F1" }, rows[0].ConvertAll(m => m.Groups["bg"].Value));
            Assert.Equal(new[] { "C8C8C8", "969696", "646464" }, rows[1].ConvertAll(m => m.Groups["bg"].Value));

            data.setAlternatingColumnBgColorAlgo1(Color.Red, Color.Blue);
            rows = Html.rows(render(data));

            // The column algorithm set afterwards replaces the row colours. Even columns take the
            // second colour and odd ones the first, so column 0 is blue.
            Assert.Equal(new[] { "0000FF", "FF0000", "0000FF" }, rows[1].ConvertAll(m => m.Groups["bg"].Value));
        }

        [Fact]
        public void AdjustColumnContentWrapsACellWiderThanItsColumn()
        {
            ReportSectionData data = new ReportSectionData(table(new[] { "A", "B" }, new object[] { "A rather long sentence of text", "short" }), false);
            // A 60-pixel column is narrower than the sentence, so adjustColumnContent inserts
            // breaks. Removing them must give back the text unchanged, and the short cell gets
            // none.
            data.ColWidth[0] = 60;
            data.adjustColumnContent();

            var cells = Html.rows(render(data))[0];

            Assert.Contains("<br>", cells[0].Groups["text"].Value);
            Assert.Equal("A rather long sentence of text", cells[0].Groups["text"].Value.Replace("<br>", ""));
            Assert.Equal("short", cells[1].Groups["text"].Value);
        }
    }
}
