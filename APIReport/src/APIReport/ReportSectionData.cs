using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Collections;

namespace APIReport
{
    /// <summary>This class is holding all information about the data - table format etc.</summary>
    public class ReportSectionData
    {
        #region members
        private Font[][] fontCells;
        private Color[][] bgColorCells;
        private ContentAlignment alignment;
        private Color[][] foreColorCells;
        private Color[] foreColorTitle;
        private string[] title;
        private DataTable dt;
        private Font[] fontTitle;
        private Color[] bgColorColumnTitle;
        private double outerBorderWidth = 1;
        private double innerBorderRowWidth = 1;
        private double innerBorderColumnWidth = 1;
        private int totalWidth = 800;
        private int heightRow = 24;
        private int cellPadding = -1;              //if the value is not given by the user -1, then default value will be assigned
        private int cellPaddingHorizontal = -1;     //if the value is not given by the user -1, then default value will be assigned
        private int cellPaddingVertical = -1;       //if the value is not given by the user -1, then default value will be assigned
        //---------------------------------------------------------------
        //mergeing of the columns we have @@1 up to @@XXXXXXXXX9 possible merges
        private string uniqueMergeTitle = "";
        //---------------------------------------------------------------
        //border colors
        private Color innerBorderColorCol = Color.Gray;
        private Color innerBorderColorRow = Color.LightGray;
        private Color outerBorderColor = Color.Black;
        private Color highLightColor = Color.FromArgb(218, 252, 249);
        private bool showTitle = true;
        private int[] colWidth;                    //width of the cells = content of the column
        private int[] colWidthMin;
        public double adjustementMeasureStringPixel = 1;        //need to adjust the width, cause when using the MeasureString function
        //---------------------------------------------------------------
        //position of the table relative to the panel
        private Position position = Position.center;
        private int top = 0;
        private int left = 0;
        #endregion

        #region constructor

        /// <summary>Constructor - using a sql statment for defining the content <para>(in case of large amount of columns or rows orientation can be inverted to get a better report)</para></summary>
        /// <param name="connectionString">string containing everything to build a sql connection</param>
        /// <param name="sqlStatment">string containing a sql command as you are using to get the data from a sql server</param>
        public ReportSectionData(string connectionString, string sqlStatment, bool invertOrientation)
        {
            //try to open the connection with the sql server
            try
            {
                using (SqlConnection conn = new SqlConnection(connectionString))
                {
                    conn.Open();
                    //then create the sql command ans set the timeout period
                    SqlCommand cmd = new SqlCommand(sqlStatment, conn);
                    // Timeout is in seconds, as SqlCommand defines it.
                    cmd.CommandTimeout = 1000;
                    //then get all wanted data and fill them into the datatable
                    Dt = new DataTable();
                    // Load consumes the reader; any failure here reaches the catch blocks below and is
                    // wrapped in a plain Exception with the original as inner exception.
                    Dt.Load(cmd.ExecuteReader());
                }
            }
            catch (System.InvalidOperationException exc)
            {
                // InvalidOperationException derives from Exception, so it must be caught before
                // the general handler or it would be swallowed there.
                throw new Exception("Problem with the connection string or an internal error (connectionn already opened)", exc);
            }
            catch (SqlException exc)
            {
                // SqlException also has to come before the general Exception handler to get its
                // own message.
                throw new Exception("Problems with the connection or the sqlStatment is not correct", exc);
            }
            catch (Exception exc)
            {
                throw new Exception("Problems when loading data from the sql statment", exc);
            }
            // Inversion happens before initializeVariable so that fonts, colours and widths are
            // sized for the swapped shape.
            if (invertOrientation)
                invertRowColumn();

            // This overload always removes columns whose cells are all empty.
            initializeVariable(true);
        }


        /// <summary>Constructor - using a sql statment for defining the content <para>(in case of large amount of columns or rows orientation can be inverted to get a better report)</para></summary>
        /// <param name="connectionString">string containing everything to build a sql connection</param>
        /// <param name="sqlStatment">string containing a sql command as you are using to get the data from a sql server</param>
        public ReportSectionData(string connectionString, string sqlStatment, bool invertOrientation, bool removeEmptyColumns)
        {
            //try to open the connection with the sql server
            try
            {
                using (SqlConnection conn = new SqlConnection(connectionString))
                {
                    conn.Open();
                    //then create the sql command ans set the timeout period
                    SqlCommand cmd = new SqlCommand(sqlStatment, conn);
                    cmd.CommandTimeout = 1000;
                    //then get all wanted data and fill them into the datatable
                    Dt = new DataTable();
                    Dt.Load(cmd.ExecuteReader());
                }
            }
            catch (System.InvalidOperationException exc)
            {
                throw new Exception("Problem with the connection string or an internal error (connectionn already opened)", exc);
            }
            catch (SqlException exc)
            {
                throw new Exception("Problems with the connection or the sqlStatment is not correct", exc);
            }
            catch (Exception exc)
            {
                throw new Exception("Problems when loading data from the sql statment", exc);
            }
            if (invertOrientation)
                invertRowColumn();

            initializeVariable(removeEmptyColumns);
        }




        /// <summary>Default Constructor</summary>
        private ReportSectionData()
        {
        }

        /// <summary>Constructor - using the content of a datatable filling the report<para>(in case of large amount of columns or rows orientation can be inverted to get a better report)</para></summary>
        /// <param name="dt">content of the datatable will be brought to screen, the datatable will not be changed by any aspect</param>
        public ReportSectionData(DataTable dt, bool invertOrientation)
        {
            // The same table instance is kept, so removing empty columns, painter values and
            // wrapped text all change the caller's table, unless invertOrientation swaps in a new
            // one.
            Dt = dt;
            if (invertOrientation)
                invertRowColumn();

            initializeVariable(true);
        }

        /// <summary>Constructor - using the content of a datatable filling the report<para>(in case of large amount of columns or rows orientation can be inverted to get a better report)</para></summary>
        /// <param name="dt">content of the datatable will be brought to screen, the datatable will not be changed by any aspect</param>
        public ReportSectionData(DataTable dt, bool invertOrientation, bool removeEmptyColumns)
        {
            Dt = dt;
            if (invertOrientation)
                invertRowColumn();

            initializeVariable(removeEmptyColumns);
        }


        //Help function for converting color to html 16bit hex
        private static string convertRGBtoHEX(int N)
        {
            // Turns 0..255 into two hex digits, e.g. 171 -> (171-11)/16 = 10 -> "A", 171%16 = 11
            // -> "B", giving "AB". Values outside 0..255 make Substring throw.
            return ("0123456789ABCDEF".Substring((N - N % 16) / 16, 1) + "0123456789ABCDEF".Substring(N % 16, 1));
        }

        #endregion

        public DataTable Dt
        {
            get { return dt; }
            set { dt = value; }
        }
        /// <summary>the table shown by this section</summary>
        public DataTable getDataTable()
        {
            return dt;
        }
        public string UniqueMergeTitle
        {
            get { return uniqueMergeTitle; }
            set { uniqueMergeTitle = value; }
        }
        public Color[][] ForeColorCells
        {
            get { return foreColorCells; }
            set { foreColorCells = value; }
        }
        public Color[] ForeColorTitle
        {
            get { return foreColorTitle; }
            set { foreColorTitle = value; }
        }
        public Color[] BgColorColumnTitle
        {
            get { return bgColorColumnTitle; }
            set { bgColorColumnTitle = value; }
        }
        public string[] Title
        {
            get { return title; }
            set { title = value; }
        }
        public Font[] FontTitle
        {
            get { return fontTitle; }
            set { fontTitle = value; }
        }
        public Font[][] FontCells
        {
            get { return fontCells; }
            set { fontCells = value; }
        }
        public Color[][] BgColorCells
        {
            get { return bgColorCells; }
            set { bgColorCells = value; }
        }
        public double InnerBorderRowWidth
        {
            get { return innerBorderRowWidth; }
            set { innerBorderRowWidth = value; }
        }
        public double InnerBorderColumnWidth
        {
            get { return innerBorderColumnWidth; }
            set { innerBorderColumnWidth = value; }
        }
        public double OuterBorderWidth
        {
            get { return outerBorderWidth; }
            set { outerBorderWidth = value; }
        }
        public int TotalWidth
        {
            get { return totalWidth; }
            set { totalWidth = value; }
        }
        public int HeightRow
        {
            get { return heightRow; }
            set { heightRow = value; }
        }
        public int CellPadding
        {
            get { return cellPadding; }
            // Setting the combined padding overwrites both directional paddings; setting one
            // direction leaves the others alone.
            set { cellPadding = value; cellPaddingHorizontal = value; cellPaddingVertical = value; }
        }
        public int CellPaddingHorizontal
        {
            get { return cellPaddingHorizontal; }
            set { cellPaddingHorizontal = value; }
        }
        public int CellPaddingVertical
        {
            get { return cellPaddingVertical; }
            set { cellPaddingVertical = value; }
        }
        public Color HighLightColor
        {
            get { return highLightColor; }
            set { highLightColor = value; }
        }
        /// <summary>Alignment of the text inside the cells and of the title text as well</summary>
        public ContentAlignment Alignment
        {
            get { return alignment; }
            set { alignment = value; }
        }
        public string Align
        {
            get
            {
                // Every alignment not in the centre or right groups, including Left ones, maps to
                // "left".
                if (alignment == ContentAlignment.BottomCenter || alignment == ContentAlignment.MiddleCenter || alignment == ContentAlignment.TopCenter)
                    return "center";
                else if (alignment == ContentAlignment.BottomRight || alignment == ContentAlignment.MiddleRight || alignment == ContentAlignment.TopRight)
                    return "right";
                else return "left";
            }
        }
        public Color InnerBorderColorCol
        {
            get { return innerBorderColorCol; }
            set { innerBorderColorCol = value; }
        }
        public Color InnerBorderColorRow
        {
            get { return innerBorderColorRow; }
            set { innerBorderColorRow = value; }
        }
        public Color OuterBorderColor
        {
            get { return outerBorderColor; }
            set { outerBorderColor = value; }
        }
        public bool ShowTitle
        {
            get { return showTitle; }
            set { showTitle = value; }
        }
        public int[] ColWidth
        {
            get { return colWidth; }
            set { colWidth = value; }
        }
        public int[] ColWidthMin
        {
            get { return colWidthMin; }
            set { colWidthMin = value; }
        }
        public Position Position
        {
            get { return position; }
            set { position = value; }
        }
        public int Top
        {
            get { return top; }
            set { top = value; }
        }
        public int Left
        {
            get { return left; }
            set { left = value; }
        }

        #region design function

        /// <summary>set the format, textstyle and size of the font of all cells</summary>
        public void setFontAllCells(Font font)
        {
            // Replaces the whole array, so fonts from earlier per-column or painter calls are
            // lost.
            fontCells = new Font[Dt.Rows.Count][];
            for (int rows = 0; rows < dt.Rows.Count; rows++)
            {
                fontCells[rows] = new Font[Dt.Columns.Count];
                for (int cols = 0; cols < Dt.Columns.Count; cols++)
                {
                    FontCells[rows][cols] = font;
                }
            }

        }
        /// <summary>set the format, textstyle and size of the font of all Titlees</summary>
        public void setFontAllTitle(Font font)
        {
            FontTitle = new Font[dt.Columns.Count];
            for (int cols = 0; cols < dt.Columns.Count; cols++)
            {
                FontTitle[cols] = font;
            }
        }

        /// <summary>set the bgcolor of the Titlees</summary>
        public void setBgColorAllTitle(Color color)
        {
            for (int cols = 0; cols < dt.Columns.Count; cols++)
            {
                // Writes into the existing array; it has to exist with at least one entry per
                // column, which initializeVariable ensures.
                bgColorColumnTitle[cols] = color;
            }
        }

        /// <summary>set the bgcolor of a column</summary>
        /// <param name="indexColumn">index of the column that has to be colored</param>
        /// <param name="colorTheTitle">in case of true the title will also be colored</param>
        public void setBgColorByColumn(int indexColumn, Color color, bool colorTheTitle)
        {
            for (int rows = 0; rows < dt.Rows.Count; rows++)
            {
                // Needs bgColorCells sized for the current table; indexColumn is not
                // range-checked.
                bgColorCells[rows][indexColumn] = color;
            }
            if (colorTheTitle)
            {
                bgColorColumnTitle[indexColumn] = color;
            }
        }

        /// <summary>set the font of a column</summary>
        public void setFontByColumn(int indexColumn, Font font)
        {
            for (int rows = 0; rows < dt.Rows.Count; rows++)
            {
                FontCells[rows][indexColumn] = font;
            }
        }
        /// <summary>use this function for adding painters - painters check the content of the cells and if the condition fits to the content of individual column can overrule the set state of the related cell <para>if more than one painter fits to the cell only the first one will be executed</para></summary>
        public void addPainter(Painter myPainter)
        {
            // Pulls the first number-like run out of the cell text, so "EUR 12.5" compares as
            // 12.5. A cell with no digits gives an empty match, and TryParse then fails, so the
            // cell is skipped.
            Regex rx = new Regex(@"([-]|[.]|[-.]|[0-9]?)[0-9]*[.]*[0-9]+");
            //find the relevant column
            for (int colCounter = 0; colCounter < Dt.Columns.Count; colCounter++)
            {
                //first check if the column is the one the user selected
                if (myPainter.ColConditionZone == -1 || myPainter.ColConditionZone == colCounter)
                {
                    //then check if the cells fit to the condition
                    for (int rowCounter = 0; rowCounter < dt.Rows.Count; rowCounter++)
                    {
                        //first check if the row is the one the user selected
                        if (myPainter.RowConditionZone == -1 || myPainter.RowConditionZone == rowCounter)
                        {
                            string cellValue = "";
                            // DBNull cells are treated as an empty string, so they match an equal
                            // condition only when ConditionValue is "".
                            if (Dt.Rows[rowCounter][colCounter].GetType() != typeof(System.DBNull))
                                cellValue = Dt.Rows[rowCounter][colCounter].ToString();

                            // bigger and smaller only fire when both the cell and ConditionValue
                            // parse as doubles; otherwise nothing happens.
                            if (myPainter.MyConditionType == ConditionType.bigger || myPainter.MyConditionType == ConditionType.smaller)
                            {
                                double cellNumber;
                                if (double.TryParse(rx.Match(cellValue).Value, out cellNumber))
                                {
                                    double conditionvalue;
                                    // ConditionValue is parsed again for every cell; a non-numeric
                                    // value means a bigger or smaller painter never fires.
                                    if (double.TryParse(myPainter.ConditionValue, out conditionvalue))
                                    {
                                        if (myPainter.MyConditionType == ConditionType.bigger && cellNumber > conditionvalue)
                                        {
                                            makePainterAction(myPainter, rowCounter, colCounter);
                                            // The all zone paints the whole table at once, so the
                                            // first matching cell ends the scan.
                                            if (myPainter.MyActionZone == ActionZone.all)
                                                return;
                                            // After a column-wide action, the remaining rows of
                                            // this column are skipped; the scan goes on with the
                                            // next column.
                                            if (myPainter.MyActionZone == ActionZone.col || myPainter.MyActionZone == ActionZone.colAndRow)
                                                //because the color of the column can overrule cell or row color
                                                // the column action is to do - colored cells can not be overruled
                                                break;
                                        }
                                        if (myPainter.MyConditionType == ConditionType.smaller && cellNumber < conditionvalue)
                                        {
                                            makePainterAction(myPainter, rowCounter, colCounter);
                                            if (myPainter.MyActionZone == ActionZone.all)
                                                return;
                                            if (myPainter.MyActionZone == ActionZone.col || myPainter.MyActionZone == ActionZone.colAndRow)
                                                //because the color of the column can overrule cell or row color
                                                // the column action is to do - colored cells can not be overruled
                                                break;
                                        }
                                    }
                                }
                            }
                            if (myPainter.MyConditionType == ConditionType.equal && cellValue == myPainter.ConditionValue)
                            {
                                makePainterAction(myPainter, rowCounter, colCounter);
                                if (myPainter.MyActionZone == ActionZone.all)
                                    return;
                                if (myPainter.MyActionZone == ActionZone.col || myPainter.MyActionZone == ActionZone.colAndRow)
                                    //because the color of the column can overrule cell or row color
                                    // the column action is to do - colored cells can not be overruled
                                    break;
                            }
                            // like uses the same exact string comparison as equal; no pattern
                            // matching happens.
                            if (myPainter.MyConditionType == ConditionType.like && cellValue == myPainter.ConditionValue)
                            {
                                makePainterAction(myPainter, rowCounter, colCounter);
                                if (myPainter.MyActionZone == ActionZone.all)
                                    return;
                                if (myPainter.MyActionZone == ActionZone.col || myPainter.MyActionZone == ActionZone.colAndRow)
                                    //because the color of the column can overrule cell or row color
                                    // the column action is to do - colored cells can not be overruled
                                    break;
                            }
                            // alwaysTrue fires on every cell in the selected zone, so with the
                            // cell zone it paints each one.
                            if (myPainter.MyConditionType == ConditionType.alwaysTrue)
                            {
                                makePainterAction(myPainter, rowCounter, colCounter);
                                if (myPainter.MyActionZone == ActionZone.all)
                                    return;
                                if (myPainter.MyActionZone == ActionZone.col || myPainter.MyActionZone == ActionZone.colAndRow)
                                    //because the color of the column can overrule cell or row color
                                    // the column action is to do - colored cells can not be overruled
                                    break;
                            }
                        }
                    }
                }
            }
        }



        #endregion

        #region helpfunctions


        /// <summary>calculating the with of one or more relevant textstrings - relevant string is the longest word inside the string</summary>
        private int getLongestWordLength(string sentence, int row, int col, bool isCell)
        {
            // Returns the widest space-separated word in pixels, scaled by
            // adjustementMeasureStringPixel. Only spaces split words; tabs and line breaks do not.
            int finalResult = 0;
            string word = "";
            Bitmap objBitmap = new Bitmap(1, 1);         //Create Bitmap graphic
            Graphics objGraphics;
            int result = 0;

            for (int i = 0; i < sentence.Length; i++)
            {
                if (sentence[i] == ' ')
                {
                    // A new Graphics is made per word and disposed after measuring.
                    objGraphics = Graphics.FromImage(objBitmap);
                    if (isCell)
                        result = Convert.ToInt32(objGraphics.MeasureString(word, FontCells[row][col]).Width / adjustementMeasureStringPixel);
                    else
                        result = Convert.ToInt32(objGraphics.MeasureString(word, FontTitle[col]).Width / adjustementMeasureStringPixel);
                    if (result > finalResult)
                        finalResult = result;
                    objGraphics.Dispose();

                    word = "";
                }
                else
                    word += sentence[i];
            }
            // Measures the word after the last space; this also covers a sentence with no spaces
            // at all.
            objGraphics = Graphics.FromImage(objBitmap);
            if (isCell)
                result = Convert.ToInt32(objGraphics.MeasureString(word, FontCells[row][col]).Width / adjustementMeasureStringPixel);
            else
                result = Convert.ToInt32(objGraphics.MeasureString(word, FontTitle[col]).Width / adjustementMeasureStringPixel);
            if (result > finalResult)
                finalResult = result;
            objGraphics.Dispose();
            objBitmap.Dispose();
            return finalResult;
        }

        //helpfunction for converting a red/green/blue value to the red/green/blue part of the html color code
        private static string getHtmlColor(Color c, int part)
        {
            // Builds the six-digit RRGGBB string; part 0 returns red, 1 green, and any other value
            // blue. For Color.FromArgb(218, 252, 249), part 1 gives "FC".
            char[] digits = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F' };
            byte[] bytes = new byte[3] { c.R, c.G, c.B };
            char[] chars = new char[bytes.Length * 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                int b = bytes[i];
                chars[i * 2] = digits[b >> 4];
                chars[i * 2 + 1] = digits[b & 0xF];
            }
            string tmp = new string(chars);

            if (part == 0)
            {
                return tmp.Substring(0, 2);
            }
            else if (part == 1)
            {
                return tmp.Substring(2, 2);
            }
            else
            {
                return tmp.Substring(4, 2);
            }
        }

        //help function cause the use of the painter are needed at two places
        private void makePainterAction(Painter myPainter, int row, int col)
        {
            // The zones are tested one after another with no else, but MyActionZone holds one
            // value, so exactly one block runs.
            if (myPainter.MyActionZone == ActionZone.all)
            {
                //---------------------------
                if (myPainter.HasDefinedBackgroundColor)
                {
                    for (int rows = 0; rows < dt.Rows.Count; rows++)
                    {
                        for (int cols = 0; cols < Dt.Columns.Count; cols++)
                        {
                            BgColorCells[rows][cols] = myPainter.BackgroundColor;
                        }
                    }
                }

                //---------------------------
                if (myPainter.HasDefinedForeColor)
                {
                    for (int rows = 0; rows < dt.Rows.Count; rows++)
                    {
                        for (int cols = 0; cols < Dt.Columns.Count; cols++)
                        {
                            ForeColorCells[rows][cols] = myPainter.ForeColor;
                        }
                    }
                }
                //---------------------------
                if (myPainter.HasDefinedFont)
                {
                    for (int rows = 0; rows < dt.Rows.Count; rows++)
                    {
                        for (int cols = 0; cols < Dt.Columns.Count; cols++)
                        {
                            FontCells[rows][cols] = myPainter.Font;
                        }
                    }
                }
                //---------------------------
                if (myPainter.HasNewValue)
                {
                    for (int rows = 0; rows < dt.Rows.Count; rows++)
                    {
                        for (int cols = 0; cols < Dt.Columns.Count; cols++)
                        {
                            // NewValue is written into the DataTable itself, so later width and
                            // wrap calculations see the replaced text.
                            Dt.Rows[rows][cols] = myPainter.NewValue;
                        }
                    }
                }
            }

            if (myPainter.MyActionZone == ActionZone.col)
            {
                //---------------------------
                if (myPainter.HasDefinedBackgroundColor)
                {
                    for (int rows = 0; rows < dt.Rows.Count; rows++)
                    {
                        BgColorCells[rows][col] = myPainter.BackgroundColor;
                    }
                }
                //---------------------------
                if (myPainter.HasDefinedForeColor)
                {
                    for (int rows = 0; rows < dt.Rows.Count; rows++)
                    {
                        ForeColorCells[rows][col] = myPainter.ForeColor;
                    }
                }
                //---------------------------
                if (myPainter.HasDefinedFont)
                {
                    for (int rows = 0; rows < dt.Rows.Count; rows++)
                    {
                        FontCells[rows][col] = myPainter.Font;
                    }
                }
                //---------------------------
                if (myPainter.HasNewValue)
                {
                    for (int rows = 0; rows < dt.Rows.Count; rows++)
                    {
                        Dt.Rows[rows][col] = myPainter.NewValue;
                    }
                }
            }

            if (myPainter.MyActionZone == ActionZone.row)
            {
                //---------------------------
                if (myPainter.HasDefinedBackgroundColor)
                {
                    for (int cols = 0; cols < Dt.Columns.Count; cols++)
                    {
                        BgColorCells[row][cols] = myPainter.BackgroundColor;
                    }
                }
                //-------------------------
                if (myPainter.HasDefinedForeColor)
                {
                    for (int cols = 0; cols < Dt.Columns.Count; cols++)
                    {
                        ForeColorCells[row][cols] = myPainter.ForeColor;
                    }
                }
                //-------------------------
                if (myPainter.HasDefinedFont)
                {
                    for (int cols = 0; cols < Dt.Columns.Count; cols++)
                    {
                        FontCells[row][cols] = myPainter.Font;
                    }
                }
                //-------------------------
                if (myPainter.HasNewValue)
                {
                    for (int cols = 0; cols < Dt.Columns.Count; cols++)
                    {
                        Dt.Rows[row][cols] = myPainter.NewValue;
                    }
                }
            }

            if (myPainter.MyActionZone == ActionZone.colAndRow)
            {
                //---------------------------
                if (myPainter.HasDefinedBackgroundColor)
                {
                    for (int rows = 0; rows < dt.Rows.Count; rows++)
                    {
                        for (int cols = 0; cols < Dt.Columns.Count; cols++)
                        {
                            // Paints the cross through the matched cell: its whole row and its
                            // whole column.
                            if (rows == row || cols == col)
                                BgColorCells[rows][cols] = myPainter.BackgroundColor;
                        }
                    }
                }
                //---------------------------
                if (myPainter.HasDefinedForeColor)
                {
                    for (int rows = 0; rows < dt.Rows.Count; rows++)
                    {
                        for (int cols = 0; cols < Dt.Columns.Count; cols++)
                        {
                            if (rows == row || cols == col)
                                ForeColorCells[rows][cols] = myPainter.ForeColor;
                        }
                    }
                }

                //---------------------------
                if (myPainter.HasDefinedFont)
                {
                    for (int rows = 0; rows < dt.Rows.Count; rows++)
                    {
                        for (int cols = 0; cols < Dt.Columns.Count; cols++)
                        {
                            if (rows == row || cols == col)
                                FontCells[rows][cols] = myPainter.Font;
                        }
                    }
                }

                //---------------------------
                if (myPainter.HasNewValue)
                {
                    for (int rows = 0; rows < dt.Rows.Count; rows++)
                    {
                        for (int cols = 0; cols < Dt.Columns.Count; cols++)
                        {
                            if (rows == row || cols == col)
                                Dt.Rows[rows][cols] = myPainter.NewValue;
                        }
                    }
                }
            }
            if (myPainter.MyActionZone == ActionZone.cell)
            {
                //---------------------------
                if (myPainter.HasDefinedBackgroundColor)
                {
                    BgColorCells[row][col] = myPainter.BackgroundColor;
                }
                //---------------------------
                if (myPainter.HasDefinedForeColor)
                {
                    ForeColorCells[row][col] = myPainter.ForeColor;
                }
                //---------------------------
                if (myPainter.HasDefinedFont)
                {
                    FontCells[row][col] = myPainter.Font;
                }
                //---------------------------
                if (myPainter.HasNewValue)
                {
                    Dt.Rows[row][col] = myPainter.NewValue;
                }
            }
        }
        #endregion

        #region helperfunctions needed overhere from main module


        /// <summary>calculate automatically width of the columns - using as argument is the width of the table</summary>
        public void calculateWidthAutomatically()
        {
            Bitmap objBitmap = new Bitmap(1, 1);         //Create Bitmap graphic
            Graphics objGraphics = Graphics.FromImage(objBitmap);

            // The arrays are reallocated whenever the column count changed, e.g. after inversion
            // or column removal.
            if (colWidth == null || colWidth.Length != Dt.Columns.Count)
            {
                colWidth = new int[Dt.Columns.Count];
            }
            if (colWidthMin == null || colWidthMin.Length != Dt.Columns.Count)
            {
                colWidthMin = new int[Dt.Columns.Count];
            }

            // With no rows the arrays keep their allocated zeros, so every column width is 0.
            if (Dt.Rows.Count == 0)
                return;

            //need different values later on (avg length, max length and longest word per column
            ArrayList avg = new ArrayList();
            ArrayList max = new ArrayList();
            ArrayList longestWord = new ArrayList();
            ArrayList measure = new ArrayList();
            int rowNumber = 0;
            int colLength = 0;
            foreach (DataRow row in Dt.Rows)
            {
                rowNumber++;
                for (int colCount = 0; colCount < Dt.Columns.Count; colCount++)
                {
                    string val = "";
                    // Strips HTML-like tags before measuring, so markup does not widen a column.
                    // DBNull is not null and passes through as "".
                    if (row[colCount] != null) val = Regex.Replace(Convert.ToString(row[colCount]), "<(.|\n)*?>", String.Empty);
                    colLength = val.Length;
                    // rowNumber counts rows from 1; the first row seeds the per-column lists, later
                    // rows update them.
                    if (rowNumber == 1)
                    {
                        avg.Add(colLength);
                        max.Add(colLength);
                        longestWord.Add(getLongestWordLength(val, rowNumber - 1, colCount, true));
                        measure.Add(Convert.ToInt32(objGraphics.MeasureString(val, FontCells[rowNumber - 1][colCount]).Width / adjustementMeasureStringPixel));
                    }
                    else
                    {
                        // Running integer mean: the mean so far times (n-1), plus the new length,
                        // divided by n. Each step truncates, e.g. lengths 3 and 4 give (3*1+4)/2 =
                        // 3.
                        avg[colCount] = ((int)avg[colCount] * (rowNumber - 1) + colLength) / rowNumber;
                        if ((int)max[colCount] < colLength)
                            max[colCount] = colLength;
                        colLength = getLongestWordLength(val, rowNumber - 1, colCount, true);
                        if ((int)longestWord[colCount] < colLength)
                            longestWord[colCount] = colLength;
                        colLength = Convert.ToInt32(objGraphics.MeasureString(val, FontCells[rowNumber - 1][colCount]).Width / adjustementMeasureStringPixel);
                        if ((int)measure[colCount] < colLength)
                            measure[colCount] = colLength;
                    }
                }
            }
            //need to summarize the avg and max to get the avg
            //system columns are added on top of the available witdth already there

            int complete = 0;
            int avgCheck;
            for (avgCheck = 0; avgCheck < avg.Count; avgCheck++)
            {
                // Weight of each column is the mean of its average and maximum character count. If
                // every cell is empty, complete is 0 and the columns share the width equally.
                complete += ((int)avg[avgCheck] + (int)max[avgCheck]) / 2;
            }

            for (avgCheck = 0; avgCheck < avg.Count; avgCheck++)
            {
                // Spreads the width left after padding by weight. Example: TotalWidth 800, padding
                // 6, 2 columns with weights 10 and 30 -> 800-24 = 776; the columns get 12+194 =
                // 206 and 12+582 = 594.
                if (complete == 0)
                    colWidth[avgCheck] = 2 * CellPaddingHorizontal + (TotalWidth - 2 * CellPaddingHorizontal * avg.Count) / avg.Count;
                else
                    colWidth[avgCheck] = 2 * CellPaddingHorizontal + Convert.ToInt32(((Convert.ToDouble((int)avg[avgCheck]) + Convert.ToDouble((int)max[avgCheck])) / 2 / Convert.ToDouble(complete)) * Convert.ToDouble(TotalWidth - 2 * CellPaddingHorizontal * avg.Count));
            }


            //work off a solution for the problem that a title is to long for the defined width of a culumns

            int substractionToWhite = 0;
            int neededOversize = 0;

            for (avgCheck = 0; avgCheck < avg.Count; avgCheck++)
            {
                // Sums the slack where the text is narrower than the content width, and the
                // shortfall where it is wider; measure is the widest full cell text.
                if (colWidth[avgCheck] - 2 * CellPaddingHorizontal > (int)measure[avgCheck])
                    substractionToWhite += (colWidth[avgCheck] - 2 * CellPaddingHorizontal - (int)measure[avgCheck]);
                if ((int)measure[avgCheck] > colWidth[avgCheck] - 2 * CellPaddingHorizontal)
                    neededOversize += ((int)measure[avgCheck] - (colWidth[avgCheck] - 2 * CellPaddingHorizontal));
            }

            if (substractionToWhite > 0 && neededOversize > 0)
            {
                for (avgCheck = 0; avgCheck < avg.Count; avgCheck++)
                {
                    // When the slack exceeds the shortfall, roomy columns give up a share of their
                    // slack in proportion, and tight columns are widened to exactly their measured
                    // width.
                    if (substractionToWhite > neededOversize)
                    {
                        //calculation - take the surplus space and redistribute (based on the needed oversize)

                        if (colWidth[avgCheck] > (int)measure[avgCheck])
                            colWidth[avgCheck] = colWidth[avgCheck] - Convert.ToInt32(Convert.ToDouble(colWidth[avgCheck] - 2 * CellPaddingHorizontal - (int)measure[avgCheck]) * Convert.ToDouble(neededOversize) / Convert.ToDouble(substractionToWhite));

                        if ((int)measure[avgCheck] > colWidth[avgCheck])
                            colWidth[avgCheck] = (int)measure[avgCheck];
                    }
                    else //calculation - take the needed stuff and redistribute (based on the  surplus space)
                    {
                        // Otherwise roomy columns shrink to their measured width plus padding, and tight
                        // columns grow by their shortfall times the slack/shortfall ratio.
                        if (colWidth[avgCheck] > (int)measure[avgCheck])
                            colWidth[avgCheck] = (int)measure[avgCheck] + 2 * CellPaddingHorizontal;

                        if ((int)measure[avgCheck] > colWidth[avgCheck])
                            colWidth[avgCheck] = colWidth[avgCheck] + Convert.ToInt32(Convert.ToDouble((int)measure[avgCheck] - (colWidth[avgCheck] - 2 * CellPaddingHorizontal)) * Convert.ToDouble(substractionToWhite) / Convert.ToDouble(neededOversize));
                    }
                }
            }

            //add facility that longer titlees are estimated to fit in more ! remember: only the longest '(longestWord) part of the title has to be considered

            int discount = 0;
            int resources = 0;
            for (avgCheck = 0; avgCheck < colWidth.Length; avgCheck++)
            {
                // Minimum width is the widest single word plus both paddings plus 2, so no word
                // has to be broken. With word 40 and padding 6: 40+12+2 = 54.
                int check = (int)longestWord[avgCheck] + 2 * CellPaddingHorizontal + 2;
                colWidthMin[avgCheck] = check;
                if (colWidth[avgCheck] < check)
                {
                    // resources collects the extra width handed to columns raised to their
                    // minimum; the other columns pay it back below.
                    resources = resources + check - colWidth[avgCheck];
                    colWidth[avgCheck] = check;
                    discount++;
                }
            }

            //to start with equal distribution
            int cnt = colWidth.Length - discount;
            for (avgCheck = 0; avgCheck < colWidth.Length; avgCheck++)
            {
                int check = (int)longestWord[avgCheck] + 2 * CellPaddingHorizontal + 2;
                // Columns sitting exactly at their minimum are skipped; each other column takes an
                // equal share of what is still owed, capped so it never drops below its minimum.
                if (!(colWidth[avgCheck] == check))
                {
                    //something like, the more cols that are shrinked the less space they have to give
                    int correction = resources / cnt;

                    //dont shrink more than the colwidth is to avaid negative stuff
                    correction = Math.Min(correction, colWidth[avgCheck] - check);

                    colWidth[avgCheck] = colWidth[avgCheck] - correction;
                    resources = resources - correction;
                    cnt--;
                }
            }

            //in case where the longest words are ver long some width might left over
            // lets redistribut them all over the table
            if (resources > 0)
            {
                int width = 0;
                for (avgCheck = 0; avgCheck < avg.Count; avgCheck++)
                {
                    width += colWidth[avgCheck];
                }
                for (avgCheck = 0; avgCheck < avg.Count; avgCheck++)
                {
                    colWidth[avgCheck] = colWidth[avgCheck] - Convert.ToInt32(Convert.ToDouble(resources) * Convert.ToDouble(colWidth[avgCheck]) / Convert.ToDouble(width));
                }
            }
        }


        #endregion


        ///<summary>Adjust the column titlees - split them up in case were the column withs under the length of the title</summary>
        public void adjustColumnName()
        {
            Bitmap objBitmap = new Bitmap(1, 1);         //Create Bitmap graphic
            Graphics objGraphics = Graphics.FromImage(objBitmap);
            // The loop is bounded by colWidth, so calculateWidthAutomatically must have run for
            // the current column set.
            for (int count = 0; count < colWidth.Length; count++)
            {
                // Cleared so the column name can be replaced further down.
                dt.Columns[count].ReadOnly = false;
                //start the adjustment
                objGraphics.Dispose();
                objGraphics = Graphics.FromImage(objBitmap);

                // Title text is wrapped in place by changing ColumnName. Spaces always break, and
                // a word wider than the column breaks before the character that overflows.
                if (Convert.ToInt32(objGraphics.MeasureString(dt.Columns[count].ColumnName, FontTitle[count]).Width / adjustementMeasureStringPixel) > colWidth[count])
                {
                    //change the content of the column name !
                    string ColumnNameAfter = "";
                    string temp = "";
                    for (int j = 0; j < dt.Columns[count].ColumnName.Length; j++)
                    {

                        string ch = dt.Columns[count].ColumnName.Substring(j, 1);
                        if (ch == " ")
                        {
                            ColumnNameAfter = ColumnNameAfter + temp + "\r\n";
                            temp = "";
                        }
                        else
                        {
                            temp += ch;
                            objGraphics.Dispose();
                            objGraphics = Graphics.FromImage(objBitmap);
                            if (Convert.ToInt32(objGraphics.MeasureString(temp, FontTitle[count]).Width / adjustementMeasureStringPixel) > colWidth[count])
                            {
                                // Keeps the character that overflowed as the start of the next
                                // line.
                                ColumnNameAfter = ColumnNameAfter + temp.Substring(0, temp.Length - 1) + "\r\n";
                                temp = temp.Substring(temp.Length - 1, 1);
                            }
                        }
                    }
                    ColumnNameAfter += temp;
                    // Renaming fails if two wrapped names end up equal, since DataTable column
                    // names must be unique.
                    dt.Columns[count].ColumnName = ColumnNameAfter;

                }
            }
            objGraphics.Dispose();
            objBitmap.Dispose();
        }


        /// <summary>Adjust the actual stored content of the cells - split them up in case were the column withs under the length of the content string in a cell</summary>
        public void adjustColumnContent()
        {
            // The sum in complete is computed but does not affect the wrapping.
            Bitmap objBitmap = new Bitmap(1, 1);         //Create Bitmap graphic
            Graphics objGraphics = Graphics.FromImage(objBitmap);
            int complete = 0;
            int count;
            for (count = 0; count < colWidth.Length; count++)
            {
                complete += colWidth[count];
            }
            for (int rowC = 0; rowC < dt.Rows.Count; rowC++)
            {
                for (int colC = 0; colC < colWidth.Length; colC++)
                {
                    //start the adjustment
                    objGraphics.Dispose();
                    objGraphics = Graphics.FromImage(objBitmap);

                    // Long cell text is wrapped in place by inserting CRLF before the character
                    // that would overflow the width without padding. This changes the stored cell
                    // value and fails for columns whose type cannot hold a string.
                    if (Convert.ToInt32(objGraphics.MeasureString(dt.Rows[rowC][colC].ToString(), FontCells[rowC][colC]).Width / adjustementMeasureStringPixel) > colWidth[colC] - 2 * CellPaddingHorizontal)
                    {
                        //change the content of the cell !
                        string contentAfter = "";
                        string temp = "";
                        // count is reused from the sum loop above, which has already finished.
                        for (count = 0; count < dt.Rows[rowC][colC].ToString().Length; count++)
                        {
                            string ch = dt.Rows[rowC][colC].ToString().Substring(count, 1);
                            if (Convert.ToInt32(objGraphics.MeasureString(temp + ch, FontCells[rowC][colC]).Width / adjustementMeasureStringPixel) > colWidth[colC] - 2 * CellPaddingHorizontal)
                            {
                                contentAfter = contentAfter + temp + "\r\n";
                                temp = ch;
                            }
                            else
                                temp += ch;
                        }
                        contentAfter += temp;
                        dt.Rows[rowC][colC] = contentAfter;

                    }
                }
            }
            objGraphics.Dispose();
            objBitmap.Dispose();
        }

        public void setAlternatingRowBgColorAlgo1(Color firstColor, Color alternativeColor)
        {
            BgColorCells = new Color[Dt.Rows.Count][];
            for (int rowC = 0; rowC < dt.Rows.Count; rowC++)
            {
                BgColorCells[rowC] = new Color[Dt.Columns.Count];
                for (int colC = 0; colC < Dt.Columns.Count; colC++)
                {
                    // Even row indices (0, 2, ...) get firstColor.
                    if (rowC % 2 == 0)
                    {
                        BgColorCells[rowC][colC] = firstColor;
                    }
                    else
                    {
                        BgColorCells[rowC][colC] = alternativeColor;
                    }
                }
            }
        }
        public void setAlternatingColumnBgColorAlgo1(Color oddColor, Color evenColor)
        {
            BgColorCells = new Color[Dt.Rows.Count][];
            for (int rowC = 0; rowC < dt.Rows.Count; rowC++)
            {
                BgColorCells[rowC] = new Color[Dt.Columns.Count];
                for (int colC = 0; colC < Dt.Columns.Count; colC++)
                {
                    // Even column indices get evenColor, so column 0 is evenColor despite the
                    // parameter order.
                    if (colC % 2 == 0)
                    {
                        BgColorCells[rowC][colC] = evenColor;
                    }
                    else
                    {
                        BgColorCells[rowC][colC] = oddColor;
                    }
                }
            }
        }
        public void setAlternatingRowBgColorAlgo2(Color oddColorStart, Color oddColorEnd, Color evenColorStart, Color evenColorEnd)
        {
            // The start minus end difference per channel; each column moves by diff/(cols-1),
            // truncated before multiplying. For 255 -> 241 over 5 columns: 14/4 = 3, so column 4
            // gets 255-12 = 243, not 241.
            int red = oddColorStart.R - oddColorEnd.R;
            int green = oddColorStart.G - oddColorEnd.G;
            int blue = oddColorStart.B - oddColorEnd.B;

            int red2 = evenColorStart.R - evenColorEnd.R;
            int green2 = evenColorStart.G - evenColorEnd.G;
            int blue2 = evenColorStart.B - evenColorEnd.B;
            BgColorCells = new Color[Dt.Rows.Count][];
            for (int rowC = 0; rowC < dt.Rows.Count; rowC++)
            {
                BgColorCells[rowC] = new Color[Dt.Columns.Count];
                for (int colC = 0; colC < Dt.Columns.Count; colC++)
                {
                    // Row index 0 is the first, "odd", row and uses the odd pair; row 1 uses the
                    // even pair.
                    if (rowC % 2 == 0)
                    {
                        // With one column the divisor cols-1 would be zero, so the end colour is
                        // used directly.
                        if (Dt.Columns.Count == 1) BgColorCells[rowC][colC] = oddColorEnd;
                        else BgColorCells[rowC][colC] = Color.FromArgb(oddColorStart.R - red / (Dt.Columns.Count - 1) * colC, oddColorStart.G - green / (Dt.Columns.Count - 1) * colC, oddColorStart.B - blue / (Dt.Columns.Count - 1) * colC);
                    }
                    else
                    {
                        if (Dt.Columns.Count == 1) BgColorCells[rowC][colC] = evenColorEnd;
                        else BgColorCells[rowC][colC] = Color.FromArgb(evenColorStart.R - red2 / (Dt.Columns.Count - 1) * colC, evenColorStart.G - green2 / (Dt.Columns.Count - 1) * colC, evenColorStart.B - blue2 / (Dt.Columns.Count - 1) * colC);
                    }
                }
            }
        }

        //initialize all requiered variables
        private void initializeVariable(bool removeEmptyColumns)
        {
            //first check if the table has columns
            if (dt.Columns.Count == 0)
                return;

            if (removeEmptyColumns)
            {
                for (int colCount = 0; colCount < dt.Columns.Count; colCount++)
                {
                    bool isEmpty = true;
                    for (int rowCount = 0; rowCount < dt.Rows.Count; rowCount++)
                    {
                        // DBNull and an empty string both print as "", so a column holding only
                        // nulls or empty strings counts as empty.
                        if (dt.Rows[rowCount][colCount].ToString() != "")
                        {
                            isEmpty = false;
                            break;
                        }
                    }
                    if (isEmpty)
                    {
                        // Removing shifts later columns down one index, so colCount is stepped
                        // back to test the column that moved into this slot.
                        dt.Columns.RemoveAt(colCount);
                        colCount--;
                    }
                }
            }

            // Titles are only rebuilt when the count differs from the column count, so they
            // reflect the column names after empty columns were removed.
            if (title == null || title.Length != dt.Columns.Count)
            {
                title = new string[dt.Columns.Count];
                for (int count = 0; count < dt.Columns.Count; count++)
                {
                    title[count] = dt.Columns[count].ColumnName;
                }
            }

            if (ForeColorTitle == null || ForeColorTitle.Length != dt.Columns.Count)
            {
                ForeColorTitle = new Color[dt.Columns.Count];
                for (int count = 0; count < dt.Columns.Count; count++)
                {
                    ForeColorTitle[count] = Color.Black;
                }
            }
            if (BgColorColumnTitle == null || BgColorColumnTitle.Length != dt.Columns.Count)
            {
                BgColorColumnTitle = new Color[dt.Columns.Count];
                for (int count = 0; count < dt.Columns.Count; count++)
                {
                    BgColorColumnTitle[count] = Color.FromArgb(237, 237, 241);
                }
            }
            if (FontTitle == null || FontTitle.Length != dt.Columns.Count)
            {
                FontTitle = new Font[dt.Columns.Count];
                for (int count = 0; count < dt.Columns.Count; count++)
                {
                    FontTitle[count] = new Font("Times New Roman", 14.0f, FontStyle.Bold);
                }
            }
            // Alignment is always reset here, so a value set before construction does not survive.
            Alignment = ContentAlignment.MiddleLeft;
            // -1 marks "not set by the caller"; only then is the default of 6 applied, so a value
            // set before this call is kept.
            if (CellPadding == -1) cellPadding = 6;
            if (CellPaddingHorizontal == -1) cellPaddingHorizontal = 6;
            if (CellPaddingVertical == -1) cellPaddingVertical = 6;

            // Rebuilt when missing or when the row count differs; with a row count of zero the
            // inner check is skipped, so ForeColorCells[0] is only read when at least one row
            // exists. The inner check compares the title colour count with the row count, unlike
            // the font and background checks below, which compare the array's own length.
            if (ForeColorCells == null || ForeColorCells.Length != Dt.Rows.Count || (ForeColorTitle.Length == Dt.Rows.Count && ForeColorCells[0].Length != Dt.Columns.Count))
            {
                ForeColorCells = new Color[Dt.Rows.Count][];
                for (int count = 0; count < dt.Rows.Count; count++)
                {
                    ForeColorCells[count] = new Color[Dt.Columns.Count];
                    for (int i = 0; i < Dt.Columns.Count; i++)
                    {
                        ForeColorCells[count][i] = Color.Black;
                    }
                }
            }
            // Rebuilt when missing or when the row or column count no longer matches; FontCells[0]
            // is only read once the row count matches, so an empty table never indexes an empty
            // array.
            if (FontCells == null || FontCells.Length != Dt.Rows.Count || (FontCells.Length == Dt.Rows.Count && FontCells[0].Length != Dt.Columns.Count))
            {
                FontCells = new Font[Dt.Rows.Count][];
                for (int count = 0; count < dt.Rows.Count; count++)
                {
                    FontCells[count] = new Font[Dt.Columns.Count];
                    for (int i = 0; i < Dt.Columns.Count; i++)
                    {
                        FontCells[count][i] = new Font("Times New Roman", 12.0f, FontStyle.Regular);
                    }
                }
            }
            // Any mismatch falls back to the default two-tone gradient, so a caller-supplied
            // BgColorCells survives only if its shape matches the table after empty columns were
            // removed.
            if (BgColorCells == null || BgColorCells.Length != Dt.Rows.Count || (BgColorCells.Length == Dt.Rows.Count && BgColorCells[0].Length != Dt.Columns.Count))
            {
                setAlternatingRowBgColorAlgo2(Color.FromArgb(255, 255, 255), Color.FromArgb(241, 239, 255), Color.FromArgb(250, 250, 255), Color.FromArgb(236, 234, 255));
            }
            // Runs last because it reads FontCells and CellPaddingHorizontal, which must already
            // hold their defaults.
            calculateWidthAutomatically();
        }


        //change the table setting in rows and columns
        private void invertRowColumn()
        {
            // After the swap the original column names sit in the first data column, so the header
            // row is hidden.
            ShowTitle = false;
            DataTable tempDt = new DataTable();
            // Column 0 holds the original column names; original row n becomes column "Col-n", at
            // index n+1. A 3 x 2 table becomes 2 rows x 4 columns.
            tempDt.Columns.Add("Title");
            for (int count = 0; count < Dt.Rows.Count; count++)
            {
                tempDt.Columns.Add("Col-" + count.ToString());
            }
            //---------------------------------------------------------------
            for (int count = 0; count < Dt.Columns.Count; count++)
            {
                DataRow tempRow = tempDt.NewRow();
                tempRow[0] = Dt.Columns[count].ColumnName;
                tempDt.Rows.Add(tempRow);
            }
            //-------------------------
            for (int rowC = 0; rowC < Dt.Rows.Count; rowC++)
            {
                for (int colC = 0; colC < Dt.Columns.Count; colC++)
                {
                    // The +1 skips the "Title" column; row colC was created above for original
                    // column colC.
                    tempDt.Rows[colC][rowC + 1] = Dt.Rows[rowC][colC];
                }
            }
            //-------------------------
            tempDt.AcceptChanges();
            Dt = tempDt;
        }

    }
}
