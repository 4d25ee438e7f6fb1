using System;
using System.Collections;
using ZedGraph;
using System.Drawing;
using System.Data;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Data.SqlClient;

namespace APIReport
{
	/// <summary>
	/// Class for adding a Graph inside the report
	/// It is based on class Zedgraph
	/// </summary>
	public class ReportSectionGraph

	{
		/// <summary>
		/// The pane keeps the size passed to the constructor. The Width and Height properties are
		/// not read when drawing.
		/// </summary>
		private ZedGraph.GraphPane graphPane;
		private ArrayList alX;
		/// <summary>
		/// There is one Hashtable per Y column, in column order. Each has the keys "list", "color",
		/// "width" and "name", and generateImage reads them back by those keys.
		/// </summary>
		private ArrayList alY = new ArrayList();

		/// <summary>
		/// These arrays are optional overrides indexed like alY. When they are null or shorter, the
		/// remaining curves keep their defaults.
		/// </summary>
		private TypeGraph[] arTypeGraph; //Array of TypeGraph - the type of all the added graphs
		private float[] arWidthLine; //Array of floats - the width of the line for each added graph 
		private Color[] arColorGraph; //Array of Color - the color of the line for each added graph 
		// THIS ATTRIBUTES CAN BE NULL

		public System.Drawing.Color[] ArColorGraph
		{
			get
			{
				return this.arColorGraph;
			}
			set
			{
				this.arColorGraph = value;
			}
		}
		private string imagePath;  //This attribute is for the image file path which will be generated
		private string relativePath; //This attribute is for the image file path seen from the report file

		public string RelativePath
		{
			get
			{
				// A null path reads as an empty string.
				if(this.relativePath == null)return "";
				else return this.relativePath;
			}
			set
			{
				this.relativePath = value;
			}
		}
		public string ImagePath
		{
			get
			{
				return this.imagePath;
			}
			set
			{
				this.imagePath = value;
			}
		}

		public TypeGraph[] ArTypeGraph
		{
			get
			{
				return this.arTypeGraph;
			}
			set
			{
				this.arTypeGraph = value;
			}
		}




		private Position position = Position.center;//Position of the chart

		//Values of Top and Left are the default ones
		private int top = 0; //Top position

		public APIReport.Position Position
		{
			set
			{
				this.position = value;
			}
			get
			{
				return this.position;
			}
		}


		public int Top
		{
			get
			{
				return this.top;
			}
			set
			{
				this.top = value;
			}

		}
		private int left = 0;  //Left position


		public int Left
		{
			get
			{
				return this.left;
			}
			set
			{
				this.left = value;
			}

		}

		public float[] ArWidthLine
		{
			get
			{
				return this.arWidthLine;
			}
			set
			{
				this.arWidthLine = value;
			}
		}
		private int height = 600;  //Height of the chart

		private int width = 800;  //Width of the chart


		public int Width
		{
			get
			{
				return this.width;
			}
			set
			{
				this.width = value;
			}
		}


		public int Height
		{
			get
			{
				return this.height;
			}
			set
			{
				this.height = value;
			}
		}

		/// <summary>
		/// This is set before any check in generateImage. After the first call, later calls return
		/// at once, even if the first one threw.
		/// </summary>
		private bool alreadyGenerated = false;

		/// <summary>
		/// Constructor of the Class ReportSectionGraph
		/// </summary>
		/// <param name="width">The width of the chart in pixels</param>
		/// <param name="height">The height of the chart in pixels</param>
		/// <param name="title">The title of the chart on the top of it</param>
		/// <param name="xCoordTitle">The title of the X axis on the chart</param>
		/// <param name="yCoordTitle">The title of the Y axis on the chart</param>
		/// <param name="savePath">The path to save this chart as an image</param>
		/// <param name="dt">The dataTable containing the values to draw.
		/// The first column will be considered as the X axis, and all the next columns will be the Y axis,
		/// in the order in which they are arranged in the dataTable</param>
		public ReportSectionGraph(int width, int height, string title, string xCoordTitle, string yCoordTitle, string savePath, DataTable dt)
		{
			graphPane = new ZedGraph.GraphPane(new RectangleF(0, 0, width, height), title, xCoordTitle, yCoordTitle);
			// The background is a gradient from white to light blue at 45 degrees.
			graphPane.Fill = new ZedGraph.Fill(Color.White, Color.FromArgb(200, 200, 255), 45.0F);

			this.ImagePath = savePath;
			this.loadData(dt);
		}

		/// <summary>
		/// Constructor of the Class ReportSectionGraph
		/// </summary>
		/// <param name="width">The width of the chart in pixels</param>
		/// <param name="height">The height of the chart in pixels</param>
		/// <param name="title">The title of the chart on the top of it</param>
		/// <param name="xCoordTitle">The title of the X axis on the chart</param>
		/// <param name="yCoordTitle">The title of the Y axis on the chart</param>
		/// <param name="savePath">The path to save this chart as an image</param>
		/// <param name="sqlStatment">The SQL statement to get the data</param>
		/// <param name="connectionString">The connection to the database</param>
		public ReportSectionGraph(int width, int height, string title, string xCoordTitle, string yCoordTitle, string savePath, string sqlStatment, string connectionString)
		{
			graphPane = new ZedGraph.GraphPane(new RectangleF(0, 0, width, height), title, xCoordTitle, yCoordTitle);
			graphPane.Fill = new ZedGraph.Fill(Color.White, Color.FromArgb(200, 200, 255), 45.0F);

			this.ImagePath = savePath;

			DataTable dt;

			try
			{
				using (SqlConnection con = new SqlConnection(connectionString))
				{
					con.Open();

					SqlCommand cmd = new SqlCommand(sqlStatment, con);
					// CommandTimeout is in seconds, so 1000 gives about 16.7 minutes.
					cmd.CommandTimeout = 1000;
					dt = new DataTable();
					dt.Load(cmd.ExecuteReader());
				}
			}
			catch (System.InvalidOperationException ex)
			{
				throw new Exception("Problem with the connection string or an internal error (connectionn already opened)", ex);
			}
			catch (System.Data.SqlClient.SqlException e)
			{
				throw new Exception("Problems with the connection or the sqlStatment is not correct", e);
			}
			catch (System.Exception ee)
			{
				throw new Exception("Problems when loading data from the sql statment", ee);
			}
			this.loadData(dt);
		}

		/// <summary>
		/// Load the DataTabe to draw
		/// </summary>
		/// <param name="dt">DataTable</param>
		public void loadData(DataTable dt)
		{
			//Load the X- axis
			ArrayList alX = new ArrayList();
			// One generator for every column without a fixed colour, so that each draws its own.
			Random rand = new System.Random();

			// Column 0 must be handled first, because setYList throws until the X list has been
			// defined.
			for (int col = 0; col < dt.Columns.Count; col++)
			{
				ArrayList alYTemp = new ArrayList();
				for (int row = 0; row < dt.Rows.Count; row++)
				{
					if (col == 0)
					{

						alX.Add(dt.Rows[row][col]);
					}
					else
					{
						// Cells that are not double are converted. If that fails, commas become
						// dots and the first number found is parsed, so "12,5 kg" gives 12.5. Text
						// with no digits, and DBNull cells, become 0.
						if (dt.Rows[row][col].GetType() != typeof(double))
						{
							double result = 0;
							try
							{
								result = Convert.ToDouble(dt.Rows[row][col]);
							}
							catch
							{
								string strTemp = Convert.ToString(dt.Rows[row][col]).Replace(",", ".");
								string pattern = @"(-)?\d+(\.\d+)?";
								if (Regex.IsMatch(strTemp, pattern))
								{
									// The en-US culture makes the dot the decimal separator
									// whatever the current culture.
									result = Convert.ToDouble(Regex.Match(strTemp, pattern).Value, new CultureInfo("en-US"));
								}

							}
							alYTemp.Add(result);
						}
						else
						{
							alYTemp.Add(dt.Rows[row][col]);
						}
					}

				}
				if (col == 0)
					defineXList(alX);
				else
				{
					Color color;
					// Columns 1 to 14 get fixed colours, and later columns get random ones.
					// ArColorGraph overrides these colours in generateImage.
					if (col == 1)
						color = System.Drawing.Color.DarkBlue;
					else if (col == 2)
						color = System.Drawing.Color.SeaGreen;
					else if (col == 3)
						color = System.Drawing.Color.Tan;
					else if (col == 4)
						color = System.Drawing.Color.Green;
					else if (col == 5)
						color = System.Drawing.Color.Orange;
					else if (col == 6)
						color = System.Drawing.Color.Red;
					else if (col == 7)
						color = System.Drawing.Color.Purple;
					else if (col == 8)
						color = System.Drawing.Color.RoyalBlue;
					else if (col == 9)
						color = System.Drawing.Color.Salmon;
					else if (col == 10)
						color = System.Drawing.Color.Fuchsia;
					else if (col == 11)
						color = System.Drawing.Color.RosyBrown;
					else if (col == 12)
						color = System.Drawing.Color.AliceBlue;
					else if (col == 13)
						color = System.Drawing.Color.Yellow;
					else if (col == 14)
						color = System.Drawing.Color.Cyan;
					else
					{
						color = Color.FromArgb(rand.Next(0, 255), rand.Next(0, 255), rand.Next(0, 255));
					}
					setYList(alYTemp, dt.Columns[col].ColumnName, color);
				}

			}
		}

		//Define the list of X coordinates
		private void defineXList(ArrayList alXTemp)
		{
			// A table with no rows throws here.
			if (alXTemp.Count == 0 || alXTemp == null)
			{
				throw new Exception("The X list cannot be null");
			}

			//It's a Date time
			if (alXTemp[0].GetType() == typeof(DateTime))
			{
				graphPane.XAxis.Type = AxisType.Date;
				// The span is taken between the first and last rows, and the absolute value makes
				// the row order irrelevant. Under 24 hours the format is "HH:mm". Between 24 and
				// 160 hours, say 48, it is "dd MMM HH:mm". At 160 hours or more it is "dd MMM yy".
				TimeSpan tempTS = ((DateTime)alXTemp[0]).Subtract(((DateTime)alXTemp[alXTemp.Count - 1]));

				//Get the times format depending on the scale
				if (Math.Abs(tempTS.TotalHours) < 24)
					graphPane.XAxis.Scale.Format = "HH:mm";
				else if (Math.Abs(tempTS.TotalHours) < 160)
					graphPane.XAxis.Scale.Format = "dd MMM HH:mm";
				else graphPane.XAxis.Scale.Format = "dd MMM yy";

				//Create a new list with the adapted format for drawing the chart
				alX = new ArrayList();
				// The type of the first cell decides the axis for the whole column. A non-DateTime
				// cell here throws InvalidCastException.
				foreach (DateTime di in alXTemp)
				{
					alX.Add(new XDate(di));
				}

			}
			//It's a number
			else if (alXTemp[0].GetType() == typeof(double))
			{
				// The list is used as it is, not copied.
				alX = alXTemp;
			}
			//It's any other content type
			else
			{
				//We simply copy the content in a new Arraylist
				alX = new ArrayList();
				foreach (Object obj in alXTemp)
				{
					alX.Add(obj.ToString());
				}

				//We adapt it to the graph
				graphPane.XAxis.Type = AxisType.Text;
				// Text labels are drawn vertically at size 8 so long category names fit.
				graphPane.XAxis.Scale.FontSpec.Angle = 90;
				graphPane.XAxis.Scale.FontSpec.StringAlignment = StringAlignment.Far;
				graphPane.XAxis.Scale.FontSpec.Size = 8;

			}

		}
		private void setYList(ArrayList alYTemp, string nameList, Color color)
		{

			if (alX == null || alX.Count == 0)
			{
				throw new Exception("You must firstly define the X list");
			}

			// The counts match whenever both lists come from the rows of the same table.
			if (alX.Count != alYTemp.Count)
			{
				throw new Exception("The X list and the Y list have to have the same number of items");
			}

			Hashtable ht = new Hashtable();
			ht.Add("list", alYTemp);
			ht.Add("color", color);
			// Every series starts with a line width of 2. ArWidthLine can override it.
			ht.Add("width", 2.0F);
			ht.Add("name", nameList);

			alY.Add(ht);
		}
		/// <summary>
		/// Generate the image and save it.
		/// </summary>
		public void generateImage()
		{
			if (this.alreadyGenerated) return; else this.alreadyGenerated = true;
			// Curves are always rebuilt from alY, so the pane holds only this call's series.
			graphPane.CurveList.Clear();

			if (alY.Count == 0)
			{
				throw new Exception("You must firstly define the Y list");
			}

			// A string X list means a text axis. Its labels are set here, and the points use their
			// index as X.
			if (alX[0].GetType() == typeof(string))
			{
				string[] labels = new string[alX.Count];
				for (int i = 0; i < alX.Count; i++)
				{
					labels[i] = (string)alX[i];
				}
				graphPane.XAxis.Scale.TextLabels = labels;
			}

			for (int i = 0; i < alY.Count; i++)
			{
				ArrayList alList=(ArrayList)((Hashtable)this.alY[i])["list"];
				string name=(string)((Hashtable)this.alY[i])["name"];
				Color color=(Color)((Hashtable)this.alY[i])["color"];
				if(this.ArColorGraph!=null && this.ArColorGraph.Length>i)
				{
					color=this.ArColorGraph[i];
				}
				float width=(float)((Hashtable)this.alY[i])["width"];
				if(this.ArWidthLine!=null && this.ArWidthLine.Length>i)
				{
					width=this.ArWidthLine[i];
				}
				TypeGraph typeGraph=TypeGraph.curve;
				if(this.arTypeGraph!=null && this.ArTypeGraph.Length>i)
				{
					typeGraph=this.ArTypeGraph[i];
				}
				
				PointPairList list = new PointPairList();

				for (int j = 0; j < alX.Count; j++)
				{
					if (alX[j].GetType() == typeof(ZedGraph.XDate))
					{
						// XLDate gives the date as a double, which is what the date axis plots.
						list.Add(((XDate)alX[j]).XLDate, Convert.ToDouble(alList[j]));
					}
					else if (alX[j].GetType() != typeof(double))
					{
						// On a text axis each point is placed at its ordinal, 0 to n-1, matching
						// its label.
						list.Add(j, Convert.ToDouble(alList[j]));
					}
					else list.Add((double)(alX[j]), Convert.ToDouble(alList[j]));
				}
				if (typeGraph == TypeGraph.curve || typeGraph == TypeGraph.dashLine)
				{
					ZedGraph.LineItem myCurve = graphPane.AddCurve(name,
						list, color,SymbolType.None);
					myCurve.Line.Width = width;
					if (typeGraph == TypeGraph.dashLine)
						myCurve.Line.Style = System.Drawing.Drawing2D.DashStyle.Dash;
				}
				else if (typeGraph == TypeGraph.bar)
				{
					// Bars ignore the width override, which applies only to curves.
					graphPane.AddBar(name, list, color);
					
				}
			}

			// AxisChange needs a Graphics to measure text and compute the scale. A 1×1 bitmap
			// supplies one without any screen.
			Bitmap bitmap = new Bitmap( 1, 1 );
			Graphics graphics = Graphics.FromImage( bitmap );
			try
			{
				this.graphPane.AxisChange( graphics );
			}
			finally
			{
				graphics.Dispose();
				bitmap.Dispose();
			}

			// The image is saved as PNG, replacing any file already at ImagePath.
			using (Image image = graphPane.GetImage())
				image.Save(this.ImagePath, System.Drawing.Imaging.ImageFormat.Png);
			// The saved file is reloaded so that Width and Height record the actual pixel size of
			// the image.
			using (Bitmap bitmap2=new Bitmap(this.ImagePath))
			{
				this.width = bitmap2.Width; 
				this.height = bitmap2.Height;
			}

		}
	}
}
