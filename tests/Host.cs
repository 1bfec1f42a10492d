using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using GeoGraphLibrary.Comparison;

namespace GeoGraphLibrary.Comparison.Tests
{
	/// <summary>
	/// Plays the host program: owns the diagram, answers the library's SQL from small tables and
	/// draws into a bitmap in millimetres.
	/// </summary>
	public class Host
	{
		public const string Symbols =
			"group SY2213 lith\nsymbol 101 10 5 0\nrect 0 0 10 5 Blue\n" +
			"group O1 oil\nsymbol 2 10 5 0\nline 0 0 10 5 Black\n" +
			"group E1 explain\nsymbol 油层 10 8 0\nrect 0 0 10 4 Lime\n" +
			"group G1 oilgas\nsymbol 5 10 8 0\nrect 0 0 10 8 Magenta\n";

		public ComparisonTemplate Diagram = new ComparisonTemplate();
		public readonly Dictionary<string, DataTable> Answers = new Dictionary<string, DataTable>();
		public readonly List<string> Queries = new List<string>();

		public Host()
		{
			Answers["symbols"] = Table("data", Encoding.UTF8.GetBytes(Symbols));
		}

		public DataTable Retrieve(object sender, string sql)
		{
			Queries.Add(sql);
			DataTable table;
			return Answers.TryGetValue(sql, out table) ? table.Copy() : null;
		}

		public Template AddWell(string jh, float start, float end)
		{
			Template template = Template.NewTemplate(200);
			template.JH = jh;
			template.StartDepth = start;
			template.EndDepth = end;
			template.HypoTemplate = Diagram;
			template.RetrieveDataTable = Retrieve;
			Diagram.Templates.Add(template);
			return template;
		}

		public T AddColumn<T>(Template template, T column, string name, string sql, string depthField) where T : ColumnBase
		{
			column.Name = name;
			column.SqlFormatString = sql;
			column.VScaleFieldName = depthField;
			column.AdditionalData = "symbols";
			template.Columns.Add(column);
			return column;
		}

		public static Curve AddCurve(CurveColumn column, string field)
		{
			Curve curve = new Curve(field, field, "", field, 0, 100, Color.Blue,
				System.Drawing.Drawing2D.DashStyle.Solid, CurveWidth.Thin, CurveType.BrokenLine, false, column);
			column.AddCurve(curve);
			return curve;
		}

		public void Load(float height)
		{
			foreach (Template template in Diagram.Templates)
			{
				template.ResetColumnSourceTable();
				template.ResetCurrentDrawingInfo(height);
			}
		}

		public Bitmap Draw()
		{
			Bitmap bitmap = new Bitmap(600, 900);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.Clear(Color.White);
				g.PageUnit = GraphicsUnit.Millimeter;
				Diagram.Draw(g);
			}
			return bitmap;
		}

		/// <summary>
		/// The colour at a point given in millimetres, at the 96 dpi that a new Bitmap draws with.
		/// </summary>
		public static Color Pixel(Bitmap bitmap, float x, float y)
		{
			Color c = bitmap.GetPixel((int)(x * 96 / 25.4f), (int)(y * 96 / 25.4f));
			return Color.FromArgb(c.R, c.G, c.B);
		}

		/// <summary>
		/// Runs an action under the named culture, as on a host machine set to it.
		/// </summary>
		public static void InCulture(string name, Action action)
		{
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo(name);
			try
			{
				action();
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = culture;
			}
		}

		/// <summary>
		/// A table from comma-separated column names and its values row after row; each column
		/// takes the type of its first non-null value.
		/// </summary>
		public static DataTable Table(string columns, params object[] values)
		{
			DataTable table = new DataTable();
			string[] names = columns.Split(',');
			for (int i = 0; i < names.Length; i++)
			{
				Type type = typeof(double);
				for (int j = i; j < values.Length; j += names.Length)
				{
					if (values[j] != DBNull.Value)
					{
						type = values[j].GetType();
						break;
					}
				}
				table.Columns.Add(names[i], type);
			}
			for (int j = 0; j < values.Length; j += names.Length)
			{
				table.Rows.Add(values.Skip(j).Take(names.Length).ToArray());
			}
			return table;
		}
	}
}
