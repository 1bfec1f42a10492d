/*
 * Provides the shared layout, drawing, hit-testing and data binding for every column of a
 * Template. A column reads header and body heights, scale, depth range and border colour from its
 * owner, so it must be added through ColumnCollection before it is drawn or picked. Draw runs
 * PreDraw, DrawHeader (only when PreDraw allows a header), DrawBody and PostDraw in that order,
 * and each step resets the shared brush and string format before use. Data arrives through
 * SetSourceTable and is narrowed by SetDrawingRows; the Sync methods share it between columns with
 * the same Name.
 */
using System;
using System.Data;
using System.Globalization;
using System.Runtime.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GeoGraphLibrary.Comparison
{
	/// <summary>
	/// ColumnBase is the base class of all kinds of template column.
	/// </summary>
	[Serializable]
	public class ColumnBase : ISerializable
	{
		/// <summary>
		/// Column width, kept between 2 and 500 by the constructor but not by later direct
		/// assignment.
		/// </summary>
		public float Width = 0;
		public string HeaderText = "";
		public bool IsSelected = false;

        public string Name = null;
        public string TableName = null;
		public string VScaleFieldName = null;
        public string SqlFormatString = null;
		public string FieldRangeSql = null;
		public bool ShowFieldRange = true;
        public string AdditionalData = null;

		public bool MultiSource = false;

		protected Pen borderPen = new Pen(Color.Black, 0.5f);
		protected Template owner = null;
		/// <summary>
		/// The source table. Setting it through Table also resets drawingRows to every row.
		/// </summary>
		protected DataTable table = null;
		protected DataRow[] drawingRows = null;
		protected SolidBrush brush = new SolidBrush(Color.Black);
		protected Font font = new Font("Arial", 9, GraphicsUnit.Point);
		protected StringFormat stringFormat = new StringFormat();
		protected SolidBrush selBkBrush = new SolidBrush(Color.RoyalBlue);
		/// <summary>
		/// Recomputed by PreDraw at the start of each Draw. DrawBody and PostDraw use it to decide
		/// whether to leave room for the header.
		/// </summary>
		protected bool hasHeader = true;

		public ColumnBase(float width)
		{
			// Out-of-range widths are clamped: 1 becomes 2 and 800 becomes 500.
			if (width < 2) { width = 2; }
			if (width > 500) { width = 500; }

			this.Width = width;
		}

		#region ISerializable members

		/// <summary>
		/// Restores the persisted fields exactly as stored, without reapplying the width clamp.
		/// IsSelected, the table and the drawing rows are not part of the stored data, so they
		/// start at their defaults.
		/// </summary>
		protected ColumnBase(SerializationInfo info,
			StreamingContext context)
		{
			Width = info.GetSingle("Width");
			HeaderText = info.GetString("HeaderText");

			Name = info.GetString("Name");
			TableName = info.GetString("TableName");
			VScaleFieldName = info.GetString("VScaleFieldName");
            SqlFormatString = info.GetString("SqlFormatString");
			FieldRangeSql = info.GetString("FieldRangeSql");
			ShowFieldRange = info.GetBoolean("ShowFieldRange");
            AdditionalData = info.GetString("AdditionalData");

			MultiSource = info.GetBoolean("MultiSource");

			owner = (Template)info.GetValue("Owner", typeof(Template));
		}

		public virtual void GetObjectData(
			SerializationInfo info, StreamingContext context)
		{
			info.AddValue("Width", Width);
			info.AddValue("HeaderText", HeaderText);

			info.AddValue("Name", Name);
			info.AddValue("TableName", TableName);
			info.AddValue("VScaleFieldName", VScaleFieldName);
			info.AddValue("SqlFormatString", SqlFormatString);
			info.AddValue("FieldRangeSql", FieldRangeSql);
			info.AddValue("ShowFieldRange", ShowFieldRange);
			info.AddValue("AdditionalData", AdditionalData);

			info.AddValue("MultiSource", MultiSource);

			// The owning Template is written with the column, so deserializing a column also
			// rebuilds its owner.
			info.AddValue("Owner", owner);
		}

		#endregion ISerializable members

		#region collection

		/// <summary>
		/// Keeps a Template's columns in display order and makes that Template the owner of each
		/// column added through Add or Insert.
		/// </summary>
		[Serializable]
		public class ColumnCollection : System.Collections.CollectionBase
		{
			private Template owner = null;


			#region constructors,destructors	
			public ColumnCollection(Template owner)
			{
				this.owner = owner;
			}
			#endregion constructors,destructors


			#region methods

			public int Add(ColumnBase column)
			{
				column.owner = owner;
				return List.Add(column);
			}
	
			public void Insert(int index, ColumnBase column)
			{
				column.owner = owner;
				List.Insert(index, column);
			}
	
			public void Remove(ColumnBase column)
			{
				// Removing the selected column hands the selection back to the template as a
				// whole.
				if (column.IsSelected)
				{
					owner.PickupResult = PickupType.Template;
				}

				List.Remove(column);
			}
	
			public bool Contains(ColumnBase column)
			{
				return List.Contains(column);
			}

			public int IndexOf(ColumnBase column)
			{
				return List.IndexOf(column);
			}

			public void Draw(Graphics g)
			{
				float x = 0;
				// TranslateTransform accumulates, so each step shifts only by the previous
				// column's width. With widths 30 and 40, the third column starts at x 70.
				foreach(ColumnBase c in this)
				{
					g.TranslateTransform(x, 0);
					c.Draw(g);

					x = c.Width;
				}
			}

			/// <summary>
			/// Sums the widths of the first n columns. An n above Count is cut to Count, and an n
			/// of zero or less gives 0.
			/// </summary>
			public float GetWidth(int n)
			{
				if (n > Count)
				{
					n = Count;
				}

				float w = 0;
				for(int i = 0; i < n; i++)
				{
					w += this[i].Width;
				}

				return w;
			}

			/// <summary>
			/// Moves column a to sit directly after column b. If either is missing, IndexOf returns
			/// -1 and nothing changes.
			/// </summary>
			public void PutAfter(ColumnBase a, ColumnBase b)
			{
				int m = IndexOf(a);
				int n = IndexOf(b);

				PutAfter(m, n);
			}

			public void PutAfter(int m, int n)
			{
				if ((m < 0) || (n < 0) ||
					(m >= Count) || (n >= Count) ||
					(m == n))
				{
					return;
				}

				ColumnBase c = this[m];
				RemoveAt(m);

				// After the removal, indices past m shift down by one, hence the two targets. With
				// A,B,C,D, moving 0 after 2 gives B,C,A,D, and moving 3 after 0 gives A,D,B,C.
				Insert(m > n ? n+1 : n, c);
			}

			#endregion methods


			#region properties

			public ColumnBase this[int index]
			{
				get
				{
					if ((index >= 0) && (index < Count))
						return (ColumnBase)List[index];
					else
					{
						throw new IndexOutOfRangeException("Index is outside the bounds of the ColumnCollection.");
					}
				}

				set
				{
					if ((index >= 0) && (index < Count))
						List[index] = value;
					else
					{
						throw new IndexOutOfRangeException("Index is outside the bounds of the ColumnCollection.");
					}
				}
			}

			#endregion properties
		}

		#endregion collection
	
		#region methods

		public virtual void Draw(Graphics g)
		{
			this.PreDraw(g);

			if (hasHeader)
			{
				this.DrawHeader(g);
			}
			this.DrawBody(g);

			this.PostDraw(g);
		}

		/// <summary>
		/// Hit-tests a point already in this column's local coordinates, with the body directly
		/// below the header. It stores the result in IsSelected as a side effect, so a miss also
		/// clears the selection.
		/// </summary>
		public virtual PickupType Pickup(PointF point)
		{
			RectangleF rHeader = new RectangleF(0, 0,
				Width, owner.CurrentHeaderHeight);
			RectangleF rBody = new RectangleF(0, owner.CurrentHeaderHeight,
				Width, owner.CurrentBodyHeight);

			if (rHeader.Contains(point))
			{
				this.IsSelected = true;
				return PickupType.Header;
			}
			else if (rBody.Contains(point))
			{
				this.IsSelected = true;
				return PickupType.Body;
			}
			else
			{
				this.IsSelected = false;
				return PickupType.None;
			}
		}

		public virtual void SetSourceTable()
		{
			// With no query format or no owner.JH there is nothing to load, so the table and its
			// drawing rows are cleared.
			if ((SqlFormatString == null) || (SqlFormatString == "")
				|| (owner.JH == null))
			{
				this.Table = null;
				return;
			}

			// The format string receives owner.JH as {0}, the start depth as {1} and the end depth
			// as {2}.
			this.Table = owner.RetrieveDataTable(
				this, string.Format(SqlFormatString, owner.JH, owner.StartDepth, owner.EndDepth));
			if (Table != null)
			{
				if ((TableName != null) && (TableName.Trim()!= ""))
				{
					Table.TableName = TableName.Trim();
				}
				// Keys the table on the vertical-scale field, the same field SetDrawingRows
				// filters and sorts by.
				Table.PrimaryKey = new DataColumn[]{Table.Columns[VScaleFieldName]};
			}
		}

		public virtual void SetDrawingRows(float start, float end)
		{
			if (table != null)
			{
				// The invariant culture keeps a dot as the decimal separator in the filter. Field
				// DEPTH with 100.5 and 200 gives "(DEPTH >= 100.5) and (DEPTH <= 200)", and the
				// rows come back sorted by that field. With no table, the previous drawing rows
				// stay as they are.
				string format = "({0} >= {1}) and ({2} <= {3})";
				string s;
				s = string.Format(CultureInfo.InvariantCulture, format, VScaleFieldName, start, VScaleFieldName, end);
				
				drawingRows = table.Select(s, VScaleFieldName);
			}
		}
	
		/// <summary>
		/// Shares another column's table by reference, and both columns must have the same Name.
		/// Assigning through Table resets this column's drawing rows to every row of the shared
		/// table.
		/// </summary>
		public virtual void SyncSourceTable(ColumnBase column)
		{
			if (Name != column.Name)
			{
				throw new ArgumentException("Sync column(SourceTable) is not the same as current.");
			}

			Table = column.Table;
		}

		/// <summary>
		/// Shares the other column's drawing-row array, again only between columns with the same
		/// Name.
		/// </summary>
		public virtual void SyncCurrentDrawingInfo(ColumnBase column)
		{
			if (Name != column.Name)
			{
				throw new ArgumentException("Sync column(DrawingInfo) is not the same as current.");
			}

			DrawingRows = column.DrawingRows;
		}

		/// <summary>
		/// Returns null, meaning this column gives no value text for any depth.
		/// </summary>
		public virtual string GetValueInfo(float depth, float maxOffset)
		{
			return null;
		}

		#endregion methods

		#region protected methods

		protected virtual void PreDraw(Graphics g)
		{
			// The header is shown on screen and on every page of paged output. Otherwise it
			// appears only on the first printed page.
			hasHeader = false;
			if ((owner.HypoTemplate == null) ||
				(!owner.HypoTemplate.IsPrinting)) { hasHeader = true; return; }

			if ((owner.HypoTemplate.PagingOutput) ||
				(owner.HypoTemplate.CurrentPageNo == 1))
			{
				hasHeader = true;
			}
		}
	
		protected virtual void DrawHeader(Graphics g)
		{
			stringFormat.Alignment = StringAlignment.Center;
			stringFormat.LineAlignment = StringAlignment.Center;

			RectangleF r = new RectangleF(0, 0,
				Width, owner.CurrentHeaderHeight);

			brush.Color = Color.Black;
			// The selection highlight is drawn only on screen, never in printed output.
			if (IsSelected)
			{
				if ((owner.HypoTemplate == null) ||
					(!owner.HypoTemplate.IsPrinting))
				{
					brush.Color = Color.White;
					g.FillRectangle(selBkBrush, r);
				}
			}

			if ((HeaderText != null) && (HeaderText != ""))
			{
				g.DrawString(HeaderText, font, brush, r, stringFormat);
			}
		}

		protected virtual void DrawBody(Graphics g)
		{
			stringFormat.Alignment = StringAlignment.Center;
			stringFormat.LineAlignment = StringAlignment.Center;

			brush.Color = Color.Black;

			// The container lets EndContainer undo the millimetre unit, header offset and clip, so
			// later steps and columns draw with the caller's settings.
			GraphicsContainer state = g.BeginContainer();

			g.PageUnit = GraphicsUnit.Millimeter;
			if (hasHeader)
			{
				g.TranslateTransform(0, owner.CurrentHeaderHeight);
			}
			g.SetClip(new RectangleF(0, 0, Width, owner.CurrentBodyHeight), CombineMode.Replace);


			if ((HeaderText != null) && (HeaderText != ""))
			{
				g.DrawString(HeaderText, font, brush,
					new RectangleF(0, 0, Width, owner.CurrentBodyHeight), stringFormat);
			}

			g.EndContainer(state);
		}

        protected virtual void PostDraw(Graphics g)
        {
            // Draws the header box and the body's side lines, adding a bottom edge only for paged
            // printing. Without a header, the side lines start at y 0.
            borderPen.Color = owner.BorderColor;

            if (hasHeader)
            {
                g.DrawRectangle(borderPen,
                    0, 0, Width, owner.CurrentHeaderHeight);

                g.DrawLine(borderPen,
                    0, owner.CurrentHeaderHeight,
                    0, owner.CurrentBodyHeight + owner.CurrentHeaderHeight);

                g.DrawLine(borderPen,
                    Width, owner.CurrentHeaderHeight,
                    Width, owner.CurrentBodyHeight + owner.CurrentHeaderHeight);

                if (owner.HypoTemplate != null)
                {
                    if (owner.HypoTemplate.IsPrinting && owner.HypoTemplate.PagingOutput)
                    {
                        g.DrawLine(borderPen,
                            0, owner.CurrentBodyHeight + owner.CurrentHeaderHeight,
                            Width, owner.CurrentBodyHeight + owner.CurrentHeaderHeight);
                    }
                }
            }
            else
            {
                g.DrawLine(borderPen,
                    0, 0, 0, owner.CurrentBodyHeight);

                g.DrawLine(borderPen,
                    Width, 0, Width, owner.CurrentBodyHeight);
            }
        }

		#endregion protected methods
	
		#region properties

		public DataTable Table
		{
			get
			{
				return table;
			}
			set
			{
				table = value;

				if (table == null)
				{
					drawingRows = null;
					return;
				}

				drawingRows = table.Select();
			}
		}

		public DataRow[] DrawingRows
		{
			get
			{
				return drawingRows;
			}
			set
			{
				drawingRows = value;
			}
		}

		public Template Owner
		{
			get
			{
				return owner;
			}
		}

		#endregion properties
	
	}
}
