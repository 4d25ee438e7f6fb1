/*
 * Each test builds a small DataTable and hands it to ReportSectionGraph with a size, titles and a
 * fresh temporary PNG path. It renders the section through DocumentHTML, then checks the img
 * markup or the pixels and bytes of the written file. Each test deletes its files afterwards.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using APIReport;
using Xunit;

namespace APIReport.Tests
{
    public class GraphSectionTests
    {
        public static string tempFile(string extension)
        {
            // The "N" format gives 32 hex digits without dashes, so each test run writes to a file
            // of its own.
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
        }

        public static string render(ReportSectionGraph graph)
        {
            DocumentHTML document = new DocumentHTML();
            document.addSectionGraph(graph);
            return document.getResult(false, false);
        }

        [Theory]
        [InlineData(typeof(DateTime), "img\\graph.png", "img/graph.png")]
        [InlineData(typeof(double), null, null)]
        [InlineData(typeof(string), null, null)]
        public void GraphIsWrittenAsAPngOfTheAskedSize(Type xType, string relativePath, string src)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("X", xType);
            dt.Columns.Add("Sales", typeof(double));
            dt.Columns.Add("Costs");
            dt.Columns.Add("Benefice", typeof(int));
            for (int i = 0; i < 4; i++)
                dt.Rows.Add(xType == typeof(DateTime) ? (object)new DateTime(2013, 1 + i, 1) : xType == typeof(double) ? (object)(i * 1.5) : "Q" + i, 10.5 + i, "1" + i + ",5 kg", -i);
            string path = tempFile(".png");
            ReportSectionGraph graph = new ReportSectionGraph(400, 300, "Benefice", "Date", "EUR", path, dt);
            graph.ArTypeGraph = new[] { TypeGraph.curve, TypeGraph.bar, TypeGraph.dashLine };
            graph.ArColorGraph = new[] { Color.Red, Color.Blue, Color.Lime };
            graph.ArWidthLine = new float[] { 3, 1, 1 };
            graph.RelativePath = relativePath;

            string html = render(graph);

            // The whole output must be exactly two line breaks and a centred img.
            Assert.Equal("<br><br><div align=\"center\"><img src=\"" + (src ?? "file:///" + path) + "\"/></div>", html);
            using (Bitmap png = new Bitmap(path))
                Assert.Equal(new Size(400, 300), png.Size);
            File.Delete(path);
        }

        /// <summary>how many pixels of the one series' colour a curve of that type draws</summary>
        private static int seriesPixels(TypeGraph type)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("X", typeof(double));
            dt.Columns.Add("Y", typeof(double));
            for (int i = 0; i < 10; i++)
                dt.Rows.Add((double)i, (double)(i % 3));
            string path = tempFile(".png");
            ReportSectionGraph graph = new ReportSectionGraph(400, 300, "Dashes", "X", "Y", path, dt);
            graph.ArTypeGraph = new[] { type };
            graph.ArColorGraph = new[] { Color.Lime };
            render(graph);
            int count = 0;
            using (Bitmap png = new Bitmap(path))
                for (int x = 0; x < png.Width; x++)
                    for (int y = 0; y < png.Height; y++)
                        if (png.GetPixel(x, y).ToArgb() == Color.Lime.ToArgb()) count++;
            File.Delete(path);
            return count;
        }

        [Fact]
        public void DashLineIsACurveDrawnDashed()
        {
            int solid = seriesPixels(TypeGraph.curve);
            int dashed = seriesPixels(TypeGraph.dashLine);

            // The dashed line must keep between a quarter and nine tenths of the solid one's
            // pixels; for solid 2000, dashed must lie strictly between 500 and 1800.
            Assert.True(dashed > solid / 4 && dashed < solid * 9 / 10, "solid " + solid + ", dashed " + dashed);
        }

        [Fact]
        public void ACellHoldingTwoNumbersIsDrawnAsTheFirst()
        {
            string[] paths = { tempFile(".png"), tempFile(".png") };
            for (int i = 0; i < 2; i++)
            {
                DataTable dt = new DataTable();
                dt.Columns.Add("X", typeof(double));
                dt.Columns.Add("Y", i == 0 ? typeof(string) : typeof(double));
                // The first pass stores "3/4", "1-2" and "2 / 3" as text, the second the numbers
                // 3, 1 and 2. Byte-identical PNGs show each text is drawn as its first number.
                dt.Rows.Add(1.0, i == 0 ? "3/4" : (object)3.0);
                dt.Rows.Add(2.0, i == 0 ? "1-2" : (object)1.0);
                dt.Rows.Add(3.0, i == 0 ? "2 / 3" : (object)2.0);
                render(new ReportSectionGraph(400, 300, "Parts", "X", "Y", paths[i], dt));
            }

            Assert.Equal(File.ReadAllBytes(paths[1]), File.ReadAllBytes(paths[0]));
            File.Delete(paths[0]);
            File.Delete(paths[1]);
        }

        [Fact]
        public void ATableWithNoRowsHasNoXList()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("X", typeof(double));
            dt.Columns.Add("Y", typeof(double));

            // Assert.Throws needs exactly Exception, not a subclass, and the throw must already
            // come from the constructor, before any rendering.
            Exception e = Assert.Throws<Exception>(() => new ReportSectionGraph(400, 300, "Empty", "X", "Y", tempFile(".png"), dt));

            Assert.Equal("The X list cannot be null", e.Message);
        }
    }
}
