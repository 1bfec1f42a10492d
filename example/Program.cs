/*
 * Builds a two-well correlation diagram from a SQL script run into an in-memory SQLite database,
 * then exercises it end to end. The run draws the diagram to PNG, reads a value at mid-depth and
 * picks a curve. It then lists legends, clones a well, round-trips the diagram through
 * BinaryFormatter and prints it to page images. Every query goes through Query on the one static
 * connection, including those the wells make through their RetrieveDataTable delegate, so the
 * connection must be open and filled before any well loads. Wells are loaded before they are
 * drawn, and after deserialization each well gets the delegate again before loading.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using GeoGraphLibrary.Comparison;
using Mono.Data.Sqlite;

namespace GeoGraphLibrary.Comparison.Example
{
	/// <summary>
	/// A host program for the library: an in-memory SQLite database filled from a .sql file, a
	/// two-well diagram drawn to PNG, read at a depth, picked, saved, reloaded and printed.
	/// </summary>
	public class Program
	{
		/// <summary>
		/// The one connection every query uses; an in-memory SQLite database exists only while its
		/// connection stays open, so this one is opened once and kept for the whole run.
		/// </summary>
		private static SqliteConnection connection;

		public static void Main(string[] args)
		{
			string sqlFile = args.Length > 0 ? args[0] : Path.Combine("example", "wells.sql");
			string output = args.Length > 1 ? args[1] : ".";

			connection = new SqliteConnection("Data Source=:memory:");
			connection.Open();
			// The whole script file is passed as the text of a single command.
			using (SqliteCommand command = new SqliteCommand(File.ReadAllText(sqlFile), connection))
			{
				command.ExecuteNonQuery();
			}

			ComparisonTemplate diagram = new ComparisonTemplate();
			// Ordering by JH fixes the left-to-right order of the wells, because each one is
			// appended to Templates in row order.
			foreach (DataRow row in Query("select JH, qsjs, zzjs from WELLS order by JH").Rows)
			{
				diagram.Templates.Add(NewWell(diagram, (string)row["JH"],
					Convert.ToSingle(row["qsjs"]), Convert.ToSingle(row["zzjs"])));
			}
			// Set after the wells are added; LayoutTests shows the synchronised scale becoming
			// each well's Scale, and body height is the depth range divided by Scale.
			diagram.SyncScale = 0.25f;
			CsComparsion comp = null;
			string name = null;
			// Rows are ordered by name so that all picks of one correlation arrive together: a new
			// CsComparsion starts only when the name changes. For example, rows (top1,A),
			// (top1,B), (top2,A) give two correlations. Unordered rows would split one name into
			// several correlations.
			foreach (DataRow row in Query("select name, JH, depth from PICKS order by name").Rows)
			{
				if ((string)row["name"] != name)
				{
					name = (string)row["name"];
					comp = new CsComparsion();
					diagram.CompCollection.Add(comp);
				}
				// A pick whose JH matches no well is dropped, and if two wells shared a JH the
				// pick would go to both.
				foreach (Template t in diagram.Templates)
				{
					if (t.JH == (string)row["JH"])
					{
						// The end depth is 0 here; NormalizePoints later folds each well's picks
						// into one start-end interval.
						comp.compal.Add(new ComparsionInfo(t, Convert.ToSingle(row["depth"]), 0));
					}
				}
			}
			// The loop walks a copy of the collection because it removes items from CompCollection
			// itself, which would break an enumerator over the live collection.
			foreach (CsComparsion c in new System.Collections.ArrayList(diagram.CompCollection))
			{
				// CorrelationTests shows NormalizePoints returning false when fewer than two wells
				// end up with an interval; such correlations are removed rather than drawn.
				if (!c.NormalizePoints())
				{
					diagram.CompCollection.Remove(c);
				}
			}

			// Loading comes before drawing: it fills each column's table and then sets the visible
			// body to the whole well.
			Load(diagram);
			DrawPng(diagram, Path.Combine(output, "comparison.png"));

			foreach (Template t in diagram.Templates)
			{
				// The mid-point of the well's depth range; a well from 1000 to 1100 is read at
				// 1050.
				float depth = (t.StartDepth + t.EndDepth) / 2;
				// Columns[0] is the column Template.NewTemplate creates, so index 1 is the first
				// curve column added in NewWell. A null result is printed as "(none)", and CRLF
				// breaks are joined with spaces to keep one line per well.
				string info = t.Columns[1].GetValueInfo(depth, 5);
				Console.WriteLine("{0} at {1} m: {2}", t.JH, depth, info == null ? "(none)" : info.Replace("\r\n", " "));
			}
			Template first = diagram.Templates[0];
			// The point lies 1 mm inside the first curve column and 1 mm below the title, in the
			// first curve's band of that column's header, so the pick selects a curve. The cast
			// and SelectedCurve on the next line rely on that.
			diagram.Pickup(new PointF(first.Columns[0].Width + 1, first.TitleHeight + 1));
			Console.WriteLine("Pickup: well {0}, column {1}, curve {2}", diagram.SelectedTemplate.JH,
				first.SelectedColumn.Name, ((CurveColumn)first.SelectedColumn).SelectedCurve.Name);
			foreach (ColumnBase column in first.Columns)
			{
				// Only these two column types carry SelSymbolAl; a null entry stands for a code
				// that has no symbol.
				if (column is ExplainColumn || column is OilGasDisplay)
				{
					Console.Write("Legend of {0}:", column.Name);
					foreach (CsSymbolLibrary.CsSymbol symbol in column is ExplainColumn ?
						((ExplainColumn)column).SelSymbolAl : ((OilGasDisplay)column).SelSymbolAl)
					{
						Console.Write(" " + (symbol == null ? "(none)" : symbol.ID));
					}
					Console.WriteLine();
				}
			}
			// The clone is a separate well, as SavingTests checks; changing it leaves the first
			// well as it was.
			Template clone = first.Clone();
			Console.WriteLine("Clone: {0} with {1} columns", clone.JH, clone.Columns.Count);

			BinaryFormatter formatter = new BinaryFormatter();
			using (FileStream stream = File.Create(Path.Combine(output, "comparison.bin")))
			{
				formatter.Serialize(stream, diagram);
			}
			using (FileStream stream = File.OpenRead(Path.Combine(output, "comparison.bin")))
			{
				// From here on, diagram is the deserialized copy and the original objects are no
				// longer used.
				diagram = (ComparisonTemplate)formatter.Deserialize(stream);
			}
			foreach (Template t in diagram.Templates)
			{
				// The reloaded wells are handed the query delegate again before Load queries
				// through it.
				t.RetrieveDataTable = RetrieveDataTable;
			}
			Load(diagram);
			DrawPng(diagram, Path.Combine(output, "reloaded.png"));

			Console.WriteLine("Printed {0} pages", Print(diagram, output));
		}

		/// <summary>
		/// Has the shape of the wells' RetrieveDataTable delegate; the sender is ignored and every
		/// request runs against the shared connection.
		/// </summary>
		private static DataTable RetrieveDataTable(object sender, string sql)
		{
			return Query(sql);
		}

		/// <summary>
		/// Returns a new DataTable per call, filled by an adapter that is disposed straight after.
		/// </summary>
		private static DataTable Query(string sql)
		{
			DataTable table = new DataTable();
			using (SqliteDataAdapter adapter = new SqliteDataAdapter(sql, connection))
			{
				adapter.Fill(table);
			}
			return table;
		}

		private static Template NewWell(ComparisonTemplate diagram, string jh, float start, float end)
		{
			// A fresh well whose first column comes from NewTemplate itself; HypoTemplate links
			// the well back to its diagram, a link that survives serialization.
			Template t = Template.NewTemplate(200);
			t.JH = jh;
			t.StartDepth = start;
			t.EndDepth = end;
			t.HypoTemplate = diagram;
			t.RetrieveDataTable = RetrieveDataTable;

			// As LoadingTests shows, {0} becomes the comma-joined curve fields of every column
			// named like this one, {1} the JH and {2}, {3} the start and end depths. The values
			// are written into the SQL text itself.
			string curveSql = "select depth, {0} from CURVES where JH = '{1}' and depth between {2} and {3} order by depth";
			// Both curve columns are named "curve", so they share one query and one table holding
			// GR, SP and RT.
			CurveColumn linear = (CurveColumn)Add(t, new CurveColumn(40), "curve", curveSql, "depth");
			linear.AddCurve(new Curve("GR", "GR", "API", "GR", 0, 150, Color.Green,
				System.Drawing.Drawing2D.DashStyle.Solid, CurveWidth.Thin, CurveType.BrokenLine, false, linear));
			linear.AddCurve(new Curve("SP", "SP", "mV", "SP", -30, 20, Color.Red,
				System.Drawing.Drawing2D.DashStyle.Solid, CurveWidth.Thin, CurveType.BrokenLine, false, linear));
			CurveColumn log = (CurveColumn)Add(t, new CurveColumn(40), "curve", curveSql, "depth");
			log.AddCurve(new Curve("RT", "RT", "Ω·m", "RT", 1, 1000, Color.Blue,
				System.Drawing.Drawing2D.DashStyle.Solid, CurveWidth.Thin, CurveType.BrokenLine, false, log));
			// The range is set before switching to logarithmic because the switch hands the
			// column's range to its curves and builds the tick list from it. With 1 to 1000 the
			// log values are 0 and 3.
			log.LeftValue = 1;
			log.RightValue = 1000;
			log.CoordinateType = CoordinateType.Logarithmic;
			LithColumn lith = (LithColumn)Add(t, new LithColumn(25), "lith",
				"select depth, yxdm, hyjb, kd, ysdm, CURRGB from LITH where JH = '{0}' order by depth", "depth");
			lith.LithFillColor = true;
			// Interval tables are keyed on their start depth qsjs rather than on a depth field.
			Add(t, new ExplainColumn(20), "explain", "select qsjs, zzjs, jsjg from EXPLAIN where JH = '{0}'", "qsjs");
			Add(t, new OilGasDisplay(15), "oilgas", "select qsjs, zzjs, xsdm from OILGAS where JH = '{0}'", "qsjs");
			Add(t, new StratumColumn(15), "strata",
				"select jie, xi, tong, zu, duan, ceng, dcdjsd, dcdchd from STRATA where JH = '{0}'", "dcdjsd");
			return t;
		}

		private static ColumnBase Add(Template t, ColumnBase column, string name, string sql, string depthField)
		{
			column.Name = name;
			column.HeaderText = name;
			column.SqlFormatString = sql;
			// The field named here becomes the primary key of the column's loaded table, as
			// LoadingTests checks for depth.
			column.VScaleFieldName = depthField;
			// LoadingTests records a symbol query made after the lithology table, one for the
			// whole well.
			column.AdditionalData = "select data from SYMBOLS";
			t.Columns.Add(column);
			return column;
		}

		private static void Load(ComparisonTemplate diagram)
		{
			foreach (Template t in diagram.Templates)
			{
				// Data must be loaded first: ResetCurrentDrawingInfo then chooses, from the loaded
				// tables, the rows each column draws for the visible body, here the full body
				// height.
				t.ResetColumnSourceTable();
				t.ResetCurrentDrawingInfo(t.TotalHeightOfBody);
			}
		}

		private static void DrawPng(ComparisonTemplate diagram, string path)
		{
			// Millimetres are converted to pixels at 96 per inch, and the +1 covers the part lost
			// by truncation; for example, 254 mm gives 960 + 1 = 961 pixels.
			using (Bitmap bitmap = new Bitmap((int)(diagram.TotalWidth / 25.4f * 96) + 1,
				(int)(diagram.MaxTotalHeightOfTemplate / 25.4f * 96) + 1))
			{
				using (Graphics g = Graphics.FromImage(bitmap))
				{
					g.Clear(Color.White);
					// The diagram measures everything in millimetres, so the page unit must match
					// for the drawing to fill the bitmap.
					g.PageUnit = GraphicsUnit.Millimeter;
					diagram.Draw(g);
				}
				bitmap.Save(path, ImageFormat.Png);
			}
		}

		/// <summary>
		/// PreviewPrintController renders the pages into images instead of sending them to a
		/// device; the method saves each one and returns the page count.
		/// </summary>
		private static int Print(ComparisonTemplate diagram, string output)
		{
			PrintDocument document = new PrintDocument();
			PreviewPrintController controller = new PreviewPrintController();
			document.PrintController = controller;
			// In paged output every page gets the same body height, as PrintingTests shows;
			// without it, only the first page loses the title and margins.
			diagram.PagingOutput = true;
			int page = 0;
			// BeginPrinting splits the tallest body into pages, keeping this title-plus-header
			// height free at the top of each page, and sets TotalPages. The events then run in the
			// order BeginPrint, PrintPage repeatedly, EndPrint.
			document.BeginPrint += (s, e) => diagram.BeginPrinting(document.DefaultPageSettings,
				diagram.TemplateTitleHeight + diagram.SyncHeaderHeight);
			document.PrintPage += (s, e) =>
			{
				e.Graphics.PageUnit = GraphicsUnit.Millimeter;
				// MarginBounds is in hundredths of an inch and one hundredth is 0.254 mm, so a
				// margin of 100 moves the origin 25.4 mm.
				e.Graphics.TranslateTransform(e.MarginBounds.Left * 0.254f, e.MarginBounds.Top * 0.254f);
				diagram.Draw(e.Graphics);
				page++;
				// The test against TotalPages happens before PrepareNextPage scrolls the wells on.
				// After the last page the extra scroll is undone by EndPrinting, which sets the
				// scroll back to 0.
				e.HasMorePages = page < diagram.TotalPages;
				diagram.PrepareNextPage();
			};
			document.EndPrint += (s, e) => diagram.EndPrinting();
			document.Print();

			// Read only after Print has returned, when the controller holds one image per page
			// printed.
			PreviewPageInfo[] pages = controller.GetPreviewPageInfo();
			for (int i = 0; i < pages.Length; i++)
			{
				pages[i].Image.Save(Path.Combine(output, "page-" + (i + 1) + ".png"), ImageFormat.Png);
			}
			return pages.Length;
		}
	}
}
