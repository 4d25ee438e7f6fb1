using System;
using System.Data;
using System.Windows.Forms;
using APIReport;
using System.IO;
using System.Drawing;

namespace Sample
{
    class Program
    {
        static string AppPath = Application.StartupPath; // AppPath => contains the path of the application running by default. It's here where we will generate the HTML file and other ressources (images, ...).
                                                       // By default, the application path is floder Exe
        static void Main(string[] args)
        {
            /************************************************************************/
            /* Text part 1                                                          */
            /************************************************************************/
            ReportSectionText text1 = new ReportSectionText("This is my data first simple table of client : ");
            text1.FontText = new Font("Times new roman", 15, FontStyle.Bold); // Default => Times 10 pts
            text1.ForeColor = Color.DarkRed; // Set the color of text (Default color => Black)
            text1.Alignment = ContentAlignment.MiddleCenter; // Alignement of text (Default alignment => Left)
            /************************************************************************/
            /* Data part 1                                                          */
            /************************************************************************/
            ReportSectionData data1 = new ReportSectionData(getData_1(), false); // The false argument indicate that we don't want to split this table into several page if the table is too long...(True by default) For the demonstration this argument will be set to false
            /************************************************************************/
            /* Text part 2                                                          */
            /************************************************************************/
            ReportSectionText text2 = new ReportSectionText("\r\n\r\nThis is the same table as before but customized :");
            text2.FontText = new Font("Times new roman", 15, FontStyle.Bold); // Default => Times 10 pts
            text2.ForeColor = Color.DarkRed; // Set the color of text (Default color => Black)
            text2.Alignment = ContentAlignment.MiddleCenter; // Alignement of text (Default alignment => Left)
            /************************************************************************/
            /* Data part 2                                                          */
            /************************************************************************/
            ReportSectionData data2 = new ReportSectionData(getData_1(), false);
            /// Background color of cells
            data2.setAlternatingRowBgColorAlgo1(Color.FromArgb(255, 249, 230), Color.FromArgb(255, 240, 210));

            /// Text color of cells
            data2.ForeColorCells[2][2] = Color.White;
            // Indexing [2][2] needs at least three rows and three columns. getData_1 supplies up
            // to ten rows and six columns, so a shorter CSV makes this line throw.
            data2.BgColorCells[2][2] = Color.FromArgb(200, 50, 0); // Handle specific cell

            // Other function to handle background color or font color of cells
            data2.setBgColorAllTitle(Color.FromArgb(255, 236, 176));
            data2.setBgColorByColumn(0, Color.FromArgb(255, 226, 140), true);

            /// Table STYLE 
            data2.InnerBorderColorRow = Color.FromArgb(247, 218, 119);
            data2.InnerBorderColorCol = Color.FromArgb(247, 218, 119);
            data2.OuterBorderColor = Color.FromArgb(200, 150, 75);

            /// Font
            data2.setFontAllCells(new Font("Times new roman", 10));
            // This is set after setFontAllCells, so the call on the line above does not replace
            // it. The column-0 font set next leaves column 2 untouched.
            data2.FontCells[2][2] = new Font("Times new roman", 14, FontStyle.Bold);
            data2.setFontByColumn(0, new Font("Times new roman", 12, FontStyle.Bold));
            // Column Width
            data2.ColWidth[3] = 145;

            /************************************************************************/
            /* Text part 3                                                          */
            /************************************************************************/
            ReportSectionText text3 = new ReportSectionText("\r\n\r\nThis is another data table. All value below zero are painted in red into the last column. Made in 2 lines of codes...");
            text3.FontText = new Font("Times new roman", 15, FontStyle.Bold); // Default => Times 10 pts
            text3.ForeColor = Color.DarkRed; // Set the color of text (Default color => Black)
            text3.Alignment = ContentAlignment.MiddleCenter; // Alignement of text (Default alignment => Left)
            /************************************************************************/
            /* Data part 3                                                          */
            /************************************************************************/
            ReportSectionData data3 = new ReportSectionData(getData_2(), false);
            // Define a Painter
            Painter painter2 = new Painter("0", ActionZone.cell, ConditionType.smaller, -1, data3.getDataTable().Columns.Count - 1, Color.Red);
            // Both painters act on the same column with opposite conditions against "0", so each
            // body cell there gets at most one of the two colors.
            Painter painter1 = new Painter("0", ActionZone.cell, ConditionType.bigger, -1, data3.getDataTable().Columns.Count - 1, Color.LightGreen);
            // Add Painters to the data object
            data3.addPainter(painter2);
            data3.addPainter(painter1);

            /************************************************************************/
            /* Graph part 3                                                         */
            /************************************************************************/
            ReportSectionGraph graphPart = new ReportSectionGraph(800, 600, "Benefice done by the company the last year", "Date", "Benefice in EURO", (AppPath + @"/imgSampleGraph.png"), getData_2());
            // The three arrays hold one entry per value column of getData_2, which are the three
            // columns after the date. All three must keep the same length as that column count.
            graphPart.ArWidthLine = new float[3] { 3,1,1 };
            graphPart.ArTypeGraph = new TypeGraph[3] { TypeGraph.curve,TypeGraph.curve,TypeGraph.dashLine };
            graphPart.ArColorGraph = new Color[3] { Color.Red, Color.Green, Color.Tan }; // You could also use your own custom color (for example Color.FromArgb(222,112,255);

            // PS : RelativePath is only important if you need to generate the html file. If you only need to have the Graph alone as a return of your Http web service for example, you don't have to set this property.
            graphPart.RelativePath = "imgSampleGraph.png";

            /************************************************************************/
            /* Text part 4                                                          */
            /************************************************************************/
            ReportSectionText text4 = new ReportSectionText("\r\n\r\nAnd this is a picture...");
            text4.FontText = new Font("Times new roman", 15, FontStyle.Bold); // Default => Times 10 pts
            text4.ForeColor = Color.DarkRed; // Set the color of text (Default color => Black)
            text4.Alignment = ContentAlignment.MiddleCenter; // Alignement of text (Default alignment => Left)
            /************************************************************************/
            /* Image part                                                           */
            /************************************************************************/
            ReportSectionImage image = new ReportSectionImage(AppPath + @"\sampleImage.jpg");
            image.Position = Position.center; // Set the position of our sample image..the default position is left
            // This must match the file name used in the constructor so the page finds the picture
            // when it sits in the same folder as sample.html.
            image.RelativePath = "sampleImage.jpg";
            // Create my document object
            DocumentHTML document = new DocumentHTML();

            // Add section one by one
            document.addSectionText(text1);
            document.addSectionData(data1);
            document.addSectionText(text2);
            document.addSectionData(data2);
            document.addSectionText(text3);
            document.addSectionData(data3);
            document.addSectionGraph(graphPart);
            document.addSectionText(text4);
            document.addSectionImage(image);

            // Save to file with stream writer. The result of getResult function is a HTML string already optimized (alignment, CSS, etc) 
            StreamWriter sw = new StreamWriter(AppPath + @"/sample.html");
            sw.WriteLine(document.getResult(true, true));
            // Close flushes the buffered HTML; without it the file can be left incomplete.
            sw.Close();

            Console.WriteLine("All of the samples has been genereted in " + AppPath + " directory.");
            Console.WriteLine("Press ENTER to exit");
            // This keeps the console window open until a key is read.
            Console.Read();
        }

        /// <summary>
        /// Function to the content of csv file and transform it in a datatable
        /// </summary>
        /// <returns>A DataTable associated to a csv file</returns>
        static DataTable getData_1()
        {
            DataTable res = new DataTable();
            // This relative name resolves against the current working directory, not AppPath.
            // Running the program from another folder looks for the CSV there.
            using (StreamReader sr = new StreamReader("dataSource1.csv"))
            {
                string lineHeader = sr.ReadLine();
                string[] arHeader = lineHeader.Split(',');

                // The header line must hold at least six comma-separated names, or indexing arHeader
                // throws. An empty file makes ReadLine return null, so the Split call above throws
                // instead of producing an empty table.
                for (int i = 0; i < 6; i++)
                    res.Columns.Add(arHeader[i]);

                int nbRow = 0;
                string row;
                // At most ten data rows are read, and anything after them is ignored. The nbRow check
                // comes first so that no eleventh line is consumed.
                while (nbRow < 10 && (row = sr.ReadLine()) != null)
                {
                    nbRow++;

                    // Fields are split on every comma with no handling of quotes. Each data row must
                    // have at least six fields, or ar[i] throws below. Extra fields are dropped.
                    string[] ar = row.Split(',');

                    DataRow r = res.NewRow();

                    for (int i = 0; i < 6; i++)
                    {
                        r[i] = ar[i];
                    }

                    res.Rows.Add(r);
                }
            }

            return res;
        }

        /// <summary>
        /// Function to the content of csv file and transform it in a datatable(2) (Same as getData_1 with a different columns number)
        /// </summary>
        /// <returns>A DataTable associated to a csv file</returns>
        static DataTable getData_2()
        {
            DataTable res = new DataTable();
            using (StreamReader sr = new StreamReader("dataSource2.csv"))
            {
                string lineHeader = sr.ReadLine();
                string[] arHeader = lineHeader.Split(',');

                // Same layout rules as getData_1, but with four columns: one date column followed by
                // three value columns.
                for (int i = 0; i < 4; i++)
                    res.Columns.Add(arHeader[i]);

                int nbRow = 0;
                string row;
                while (nbRow < 10 && (row = sr.ReadLine()) != null)
                {
                    nbRow++;

                    string[] ar = row.Split(',');

                    DataRow r = res.NewRow();

                    for (int i = 0; i < 4; i++)
                    {
                        if (i == 0)
                            r[0] = Convert.ToDateTime(ar[0], new System.Globalization.CultureInfo("en-US", false).DateTimeFormat);
                        else
                            r[i] = ar[i];
                    }

                    res.Rows.Add(r);
                }
            }

            return res;
        }
    }
}
