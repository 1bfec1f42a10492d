/*
 * Draws a column of interpretation symbols, one band per drawing row, using the row's "qsjs" and
 * "zzjs" values mapped to Y by the owner and a symbol looked up by the row's "jsjg" text.
 * SetSourceTable loads the symbol group from a byte array fetched through the owner, or clears it,
 * and then rebuilds the list of distinct symbols used, which is exposed for the legend.
 * SetDrawingRows widens the requested range to the nearest rows outside it. Only symbolHeight is
 * serialized.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Threading;
using CsSymbolLibrary;

namespace GeoGraphLibrary.Comparison
{
	/// <summary>
	/// 解释长度图对象
	/// </summary>
	[Serializable]
	public class ExplainColumn: ColumnBase, ISerializable
	{
		/// <summary>
		/// Filled by SetSourceTable and searched by both DrawExplain and GetSelSymbol.
		/// </summary>
		private CsSymbolGroup group = new CsSymbolGroup();
		/// <summary>
		/// Millimetres, because DrawBody sets PageUnit to Millimeter; also the tile height in
		/// WrapDraw.
		/// </summary>
		private float symbolHeight = 8.0f; //符号的单元高度
		private ExplainDrawMode explainDraw = ExplainDrawMode.WrapDraw;
		/// <summary>
		/// Distinct symbols of the current drawing rows, cleared and refilled by GetSelSymbol.
		/// </summary>
		private ArrayList selSymbolAl = new ArrayList();

		public ExplainColumn(float width): base(width)
		{
		}
		/// <summary>
		/// Field initializers still run here, so the group starts empty and the mode falls back to
		/// WrapDraw.
		/// </summary>
		protected ExplainColumn(SerializationInfo info, StreamingContext context): base(info, context)
		{
			symbolHeight = info.GetSingle("symbolHeight");
		}
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData (info, context);		
			info.AddValue("symbolHeight", symbolHeight);
		}
		protected override void DrawBody(Graphics g)
		{
			// EndContainer restores the unit, transform and clip changed below.
			GraphicsContainer gc = g.BeginContainer();
			g.PageUnit = GraphicsUnit.Millimeter;
			if (this.hasHeader)
			{
				g.TranslateTransform(0.0f, owner.CurrentHeaderHeight);
			}
			// Symbols from rows reaching past the body are cut off at its edge.
			g.SetClip(new RectangleF(0, 0, Width, owner.CurrentBodyHeight));
			if (this.table != null && this.drawingRows != null)
			{
				DrawExplain(g);
			}
			g.EndContainer(gc);
		}
		/// <summary>
		/// 画解释长度图
		/// </summary>
		/// <param name="g"></param>
		protected void DrawExplain(Graphics g)
		{
			if (this.Table == null || this.DrawingRows == null) return;
			for (int i=0; i<this.DrawingRows.Length; i++)
			{
				try
				{
					DataRow row = this.DrawingRows[i];
					// A missing or non-numeric value throws, and the empty catch skips only that
					// row.
					float qsjs = this.owner.GetY(Convert.ToSingle(row["qsjs"]));
					float zzjs = this.owner.GetY(Convert.ToSingle(row["zzjs"]));
					CsSymbol symbol = this.group.SearchExplainSymbol(row["jsjg"].ToString());
					RectangleF rc;
					if (this.explainDraw == ExplainDrawMode.NormalDraw)
					{
						rc = new RectangleF(0.0f, qsjs, this.Width, zzjs-qsjs);
						symbol.Draw(g, rc, this.symbolHeight, 0);
						// The pen width of 1/DpiY is measured in millimetres because of the page
						// unit.
						g.DrawLine(new Pen(new SolidBrush(Color.Black), 1F/g.DpiY), rc.X, rc.Y, this.Width, rc.Y);
						g.DrawLine(new Pen(new SolidBrush(Color.Black), 1F/g.DpiY), rc.X, rc.Y+rc.Height, this.Width, rc.Y+rc.Height);
					}
					if (explainDraw == ExplainDrawMode.FillDraw)
					{
						rc = new RectangleF(0.0f, qsjs, this.Width, zzjs-qsjs);
						symbol.Draw(g, rc, symbolHeight, 2);
						g.DrawLine(new Pen(new SolidBrush(Color.Black), 1F/g.DpiY), rc.X, rc.Y, this.Width, rc.Y);
						g.DrawLine(new Pen(new SolidBrush(Color.Black), 1F/g.DpiY), rc.X, rc.Y+rc.Height, this.Width, rc.Y+rc.Height);
					}
					if (this.explainDraw == ExplainDrawMode.WrapDraw)
					{
						// Example: span 20, symbolHeight 8 gives repeat 3, so full tiles sit at
						// qsjs and qsjs+8, and the last tile at qsjs+16 is 4 high. A span of 0 or
						// less gives no tiles, only the boundary lines.
						int repeat = (int)Math.Ceiling((zzjs-qsjs)/this.symbolHeight);
						for (int j=1; j<repeat+1; j++)
						{
							if (j == repeat)
							{
								float height = (zzjs-qsjs)-this.symbolHeight*(repeat-1);
								rc = new RectangleF(0, qsjs+this.symbolHeight*(repeat-1), this.Width, height);
								symbol.Draw(g, rc, this.symbolHeight, 1);
							}
							else
							{
								float y = qsjs+this.symbolHeight*(j-1);
								rc = new RectangleF(0.0f, y, this.Width, this.symbolHeight);
								symbol.Draw(g, rc, this.symbolHeight, 0);
							}
						}
						// Boundary lines cover the whole interval, not the last tile.
						rc = new RectangleF(0, qsjs, this.Width, zzjs-qsjs);
						g.DrawLine(new Pen(new SolidBrush(Color.Black), 1F/g.DpiY), rc.X, rc.Y, this.Width, rc.Y);
						g.DrawLine(new Pen(new SolidBrush(Color.Black), 1F/g.DpiY), rc.X, rc.Y+rc.Height, this.Width, rc.Y+rc.Height);
					}
				}
				catch
				{
				}
			}
		}

		public override void SetDrawingRows(float start, float end)
		{
			base.SetDrawingRows (start, end);
			if (this.table != null)
			{
				// Rows are sorted ascending, so the last row is the nearest below start. Example:
				// values 90, 100, 110 and start 105 give start 100.
				DataRow[] rows = this.table.Select(string.Format(CultureInfo.InvariantCulture, "{0} < {1}", this.VScaleFieldName, start), this.VScaleFieldName);
				if (rows.Length > 0)
				{
					start = Convert.ToSingle(rows[rows.Length-1][VScaleFieldName]);
				}
				// The first row is the nearest above end.
				rows = this.table.Select(string.Format(CultureInfo.InvariantCulture, "{0} > {1}", this.VScaleFieldName, end), this.VScaleFieldName);
				if (rows.Length > 0)
				{
					end = Convert.ToSingle(rows[0][VScaleFieldName]);
				}
				// The widened range keeps intervals that cross the view edges.
				base.SetDrawingRows (start, end);
			}
		}
		public override void SetSourceTable()
		{
			base.SetSourceTable();				
			// Symbol bytes are read from the first cell of the first row.
			DataTable symbolTable =  this.owner.RetrieveDataTable(this, AdditionalData);
			if (symbolTable != null && symbolTable.Rows.Count > 0)
			{
				byte[] bts = (byte[])symbolTable.Rows[0][0];
				this.group.Deserialize(bts, null);
			}
			else
			{
				this.group.ClearAll();
			}
			// Needs DrawingRows already set; otherwise the previous list is kept.
			GetSelSymbol();
		}
		/// <summary>
		/// 获得使用的符号列表,供图例显示
		/// </summary>
		private void GetSelSymbol()
		{
			if (this.Table == null || this.DrawingRows == null)
			{
				return;
			}
			selSymbolAl.Clear();
			for (int i=0; i<this.DrawingRows.Length; i++)
			{
				try
				{
					DataRow row = this.DrawingRows[i];
					CsSymbol symbol = this.group.SearchExplainSymbol(row["jsjg"].ToString());
					// Skips symbols already in the list, so each symbol appears once.
					if (this.selSymbolAl.IndexOf(symbol) < 0)
					{
						selSymbolAl.Add(symbol);
					}
				}
				catch (ThreadAbortException)
				{
					break;
				}
				catch
				{
				}
			}
		}
		#region Public Properties
		public float symHeight
		{
			get {return symbolHeight;}
			set {symbolHeight = value;}
		}
		public ExplainDrawMode DrawMode
		{
			get {return explainDraw;}
			set {explainDraw = value;}
		}
		/// <summary>
		/// 获得选中到的符号列表。供图例显示
		/// </summary>
		public ArrayList SelSymbolAl
		{
			// Returns the same instance that GetSelSymbol clears and refills.
			get {return selSymbolAl;}
		}
		#endregion
	}
}
