/*
 * Paints a three-by-three grid of signed numbers with one Painter per test, then reads back from
 * the rendered HTML which data cells got a red background and what text and foreground they carry.
 * The painted helper turns each row into dots and X marks, so a whole grid compares as one short
 * string.
 */
using System.Drawing;
using APIReport;
using Xunit;
using static APIReport.Tests.DataSectionTests;
using static APIReport.Tests.DocumentTests;

namespace APIReport.Tests
{
    public class PainterTests
    {
        private static ReportSectionData numbers()
        {
            return new ReportSectionData(table(new[] { "A", "B", "C" },
                new object[] { "1", "-2", "3" },
                new object[] { "-4", "5", "-6" },
                new object[] { "7", "8", "0" }), false);
        }

        /// <summary>the painted cells, X for each red background, rows parted by /</summary>
        private static string painted(ReportSectionData data)
        {
            // A cell counts as painted only when its background is exactly FF0000, the hex of
            // Color.Red; any other colour shows as a dot.
            return string.Join("/", Html.rows(render(data)).ConvertAll(row => string.Concat(row.ConvertAll(m => m.Groups["bg"].Value == "FF0000" ? "X" : "."))));
        }

        /// <summary>
        /// A row or col of -1 leaves that axis free. For example, smaller than 0 limited to col 2
        /// fits only -6 in the second row, so only that cell turns red. Bigger than 4 in col 0 fits
        /// 7, so the whole third row is painted. AlwaysTrue with colAndRow at row 1, col 0 paints
        /// the middle row and the first column.
        /// </summary>
        [Theory]
        [InlineData(ConditionType.smaller, "0", ActionZone.cell, -1, 2, ".../..X/...")]
        [InlineData(ConditionType.smaller, "0", ActionZone.cell, 0, -1, ".X./.../...")]
        [InlineData(ConditionType.bigger, "4", ActionZone.row, -1, 0, ".../.../XXX")]
        [InlineData(ConditionType.equal, "5", ActionZone.col, -1, -1, ".X./.X./.X.")]
        [InlineData(ConditionType.alwaysTrue, "", ActionZone.colAndRow, 1, 0, "X../XXX/X..")]
        [InlineData(ConditionType.equal, "0", ActionZone.all, -1, -1, "XXX/XXX/XXX")]
        public void PainterPaintsItsZoneWhereTheConditionFits(ConditionType condition, string value, ActionZone zone, int row, int col, string expected)
        {
            ReportSectionData data = numbers();
            data.addPainter(new Painter(value, zone, condition, row, col, Color.Red));

            Assert.Equal(expected, painted(data));
        }

        /// <summary>
        /// Only the cell equal to 5 changes. Its text is replaced and wrapped in an italic tag, and
        /// its foreground turns white while its neighbours stay black. Its background still turns
        /// red.
        /// </summary>
        [Fact]
        public void PainterSetsForeColorFontAndValue()
        {
            ReportSectionData data = numbers();
            Painter painter = new Painter("5", ActionZone.cell, ConditionType.equal, -1, -1, Color.Red);
            painter.ForeColor = Color.White;
            painter.Font = new Font("Times new roman", 12, FontStyle.Italic);
            painter.NewValue = "five";
            data.addPainter(painter);

            var rows = Html.rows(render(data));

            Assert.Equal(new[] { "-4", "<i>five</i>", "-6" }, rows[1].ConvertAll(m => m.Groups["text"].Value));
            Assert.Equal(new[] { "000000", "FFFFFF", "000000" }, rows[1].ConvertAll(m => m.Groups["fg"].Value));
            Assert.Equal(".../.X./...", painted(data));
        }
    }
}
