/*
 * Lays out several Templates side by side, separated by TemplateInterval millimetres, and routes
 * drawing, mouse hits and printing through them. Hit-test methods walk the templates left to right
 * and move the point into each template's local coordinates by subtracting that template's width
 * plus the gap. Printing is a stateful sequence: BeginPrinting saves each template's scroll
 * position and works out page heights, PrepareNextPage scrolls every template to the next page,
 * and EndPrinting restores the saved positions. The file also holds the comparison data: depth
 * ranges picked on two or more templates, grouped in CsComparsion objects and kept in a
 * ComparsionCollection.
 */
using System;
using System.Runtime.Serialization;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections;

namespace GeoGraphLibrary.Comparison
{
	/// <summary>
	/// This class holds a collection of templates.
	/// </summary>
	[Serializable]
	public partial class ComparisonTemplate : ISerializable
	{
		#region members

		private TemplateCollection templates = new TemplateCollection();

		private bool landscape = false;
		private Margins margins = new Margins();
		private PaperKind paperKind = PaperKind.A4;
		private string paperName = "A4";

		#endregion members
	
		/// <summary>
		/// Printing state that columns read while drawing. Headers and borders change with
		/// IsPrinting, PagingOutput and CurrentPageNo.
		/// </summary>
		public bool IsPrinting = false;
		public bool PagingOutput = false;
		public int CurrentPageNo = 1;
		public int TotalPages = 1;
		public float FirstPageHeight = 0;
		public float PageHeight = 0;
		public float LastPageHeight = 0;
		public string Name = "";
		public float TemplateInterval = 20;//in millimeter
        public ComparsionCollection CompCollection = new ComparsionCollection();

        public ComparisonTemplate()
        {
		}

		#region ISerializable members

		protected ComparisonTemplate(SerializationInfo info,
			StreamingContext context)
		{
			templates = (TemplateCollection)info.GetValue("Templates", typeof(TemplateCollection));

			landscape = info.GetBoolean("Landscape");
			margins = new Margins();
			margins.Left = info.GetInt32("Margins.Left");
			margins.Top = info.GetInt32("Margins.Top");
			margins.Right = info.GetInt32("Margins.Right");
			margins.Bottom = info.GetInt32("Margins.Bottom");
			paperKind = (PaperKind)info.GetValue("PaperKind", typeof(PaperKind));
			paperName = info.GetString("PaperName");

			Name = info.GetString("Name");
			TemplateInterval = info.GetSingle("TemplateInterval");
            CompCollection = (ComparsionCollection)info.GetValue("CompCollection", typeof(ComparsionCollection));
        }

		public virtual void GetObjectData(
			SerializationInfo info, StreamingContext context)
		{
			info.AddValue("Templates", templates);

			info.AddValue("Landscape", landscape);
			info.AddValue("Margins.Left", margins.Left);
			info.AddValue("Margins.Top", margins.Top);
			info.AddValue("Margins.Right", margins.Right);
			info.AddValue("Margins.Bottom", margins.Bottom);
			info.AddValue("PaperKind", paperKind);
			info.AddValue("PaperName", paperName);

			info.AddValue("Name", Name);
			info.AddValue("TemplateInterval", TemplateInterval);
            info.AddValue("CompCollection", CompCollection);
        }
		#endregion ISerializable members

		
		#region methods

		/// <summary>
		/// Every template gets the point, not only the first hit, so each one updates its own
		/// selection state.
		/// </summary>
		public void Pickup(PointF point)
		{
			foreach(Template t in templates)
			{
				t.Pickup(point);

				// Moves the point into the next template's coordinates. With a 100 mm template and
				// a 20 mm gap, x 130 becomes 10 in the second template.
				point.X -= t.TotalWidth + TemplateInterval;
			}
		}

		public Template PickupTemplate(PointF point)
		{
			RectangleF rec;
			foreach(Template t in templates)
			{
				// A template is picked only through its title strip at the top.
				rec = new RectangleF(0, 0, t.TotalWidth, t.TitleHeight);

				if (rec.Contains(point))
				{
					return t;
				}

				point.X -= t.TotalWidth + TemplateInterval;
			}

			return null;
		}

		public ColumnBase PickupHeader(PointF point)
		{
			ColumnBase c;
			foreach(Template t in templates)
			{
				c = t.PickupHeader(point);

				if (c != null)
				{
					return c;
				}

				point.X -= t.TotalWidth + TemplateInterval;
			}

			return null;
		}

		public ColumnBase PickupBody(PointF point)
		{
			ColumnBase c;
			foreach(Template t in templates)
			{
				c = t.PickupBody(point);

				if (c != null)
				{
					return c;
				}

				point.X -= t.TotalWidth + TemplateInterval;
			}

			return null;
		}

		public Template TrySizingHeader(PointF point)
		{
			Template template = null;

			foreach(Template t in templates)
			{
				template = t.TrySizingHeader(point);
				if (template != null)
				{
					break;
				}

				point.X -= t.TotalWidth + TemplateInterval;
			}

			return template;
		}

		public ColumnBase TrySizingColumn(PointF point)
		{
			ColumnBase column = null;

			foreach(Template t in templates)
			{
				column = t.TrySizingColumn(point);
				if (column != null)
				{
					break;
				}

				point.X -= t.TotalWidth + TemplateInterval;
			}

			return column;
		}

		#region printing_related

		ArrayList scrollPositions = new ArrayList();
		/// <summary>
		/// Must be paired with EndPrinting. Returns false when the title leaves no room on the
		/// first page, before IsPrinting is set.
		/// </summary>
		public bool BeginPrinting(PageSettings ps, float titleHeight)
		{
			scrollPositions.Clear();
			for(int i = 0; i < templates.Count; i++)
			{
				scrollPositions.Add(templates[i].ScrollDistance);
			}


			if (PagingOutput)
			{
				// PageSettings sizes are in hundredths of an inch, so dividing by 100 and by
				// 0.03937 inches per millimetre gives millimetres. Paged output uses the printable
				// height on every page: with 246.1 mm and a 10 mm title, each page holds 236.1 mm.
				// A 500 mm body then needs ceil(2.12) = 3 pages, and the last holds 500 - 2 *
				// 236.1 = 27.8 mm.
				float height = (ps.Bounds.Height - ps.Margins.Top - ps.Margins.Bottom)/100.0F/0.03937F;
				FirstPageHeight = height - titleHeight;
				if (FirstPageHeight <= 0)
				{
					return false;
				}


				TotalPages = Convert.ToInt32(Math.Ceiling(
					MaxTotalHeightOfBodyFromScollPos/FirstPageHeight));


				PageHeight = FirstPageHeight;


				if (TotalPages > 1)
				{
					LastPageHeight = MaxTotalHeightOfBodyFromScollPos-(TotalPages-1)*PageHeight;
				}
				else
				{
					LastPageHeight = FirstPageHeight;
				}
			}
			else
			{
				// Unpaged output leaves out only the top margin on the first page, and each
				// following page gets the full sheet height s. With a 261.5 mm first page and an s
				// of 296.9 mm, a 500 mm body gives ceil(238.5 / 296.9) + 1 = 2 pages. A body
				// shorter than the first page makes the ceiling 0, so one page.
				float height = (ps.Bounds.Height - ps.Margins.Top)/100.0F/0.03937F;
				float s = (ps.Bounds.Height)/100.0F/0.03937F;
				FirstPageHeight = height - titleHeight;
				if (FirstPageHeight <= 0)
				{
					return false;
				}

				TotalPages = Convert.ToInt32(Math.Ceiling(
					(MaxTotalHeightOfBodyFromScollPos - FirstPageHeight)/s))+1;

				PageHeight = s;


				if (TotalPages > 1)
				{
					// The last page holds what is left after the first page and the full middle
					// pages.
					LastPageHeight = MaxTotalHeightOfBodyFromScollPos-FirstPageHeight-(TotalPages-2)*PageHeight;
				}
				else
				{
					LastPageHeight = FirstPageHeight;
				}
			}


			// Each template is first laid out for the first page, which is the whole body when it
			// fits.
			float h = MaxTotalHeightOfBodyFromScollPos > FirstPageHeight ?
				FirstPageHeight : MaxTotalHeightOfBodyFromScollPos;
			foreach(Template t in templates)
			{
				t.ResetCurrentDrawingInfo(h);
			}


			IsPrinting = true;
			CurrentPageNo = 1;
			return true;
		}

		/// <summary>
		/// Each template scrolls to the depth where its last drawing ended, converted to distance
		/// through its Scale, and the last page gets LastPageHeight. Going past the last page
		/// starts again at page 1 with the saved scroll positions, so the sequence can be run
		/// again.
		/// </summary>
		public void PrepareNextPage()
		{
			CurrentPageNo++;
			if (CurrentPageNo <= TotalPages)
			{
				float h = CurrentPageNo == TotalPages ? LastPageHeight : PageHeight;

				foreach(Template t in templates)
				{
					t.ScrollDistance = (t.DrawingEndDepth - t.StartDepth)/t.Scale;

					t.ResetCurrentDrawingInfo(h);
				}
			}
			else
			{
				CurrentPageNo = 1;

				float h = MaxTotalHeightOfBodyFromScollPos > FirstPageHeight ?
					FirstPageHeight : MaxTotalHeightOfBodyFromScollPos;

				foreach(Template t in templates)
				{
					t.ScrollDistance = (float)scrollPositions[templates.IndexOf(t)];

					t.ResetCurrentDrawingInfo(h);
				}
			}
		}

		/// <summary>
		/// Leaves print mode and restores, by index, the scroll positions saved by BeginPrinting.
		/// </summary>
		public void EndPrinting()
		{
			IsPrinting = false;
			CurrentPageNo = 1;
			TotalPages = 1;

			for(int i = 0; i < scrollPositions.Count; i++)
			{
				templates[i].ScrollDistance = (float)scrollPositions[i];
			}
		}

		public void SavePageSettings(PageSettings ps)
		{
			landscape = ps.Landscape;
			// Keeps the Margins object taken from the page settings.
			margins = ps.Margins;
			paperKind = ps.PaperSize.Kind;
			paperName = ps.PaperSize.PaperName;
		}

		/// <summary>
		/// Reapplies the saved paper, orientation and margins only if the printer offers a paper of
		/// the same kind and name. Any exception while reading the printer's paper sizes gives
		/// false.
		/// </summary>
		public bool TryLoadPageSettings(PageSettings ps)
		{
			try
			{
				foreach(PaperSize p in ps.PrinterSettings.PaperSizes)
				{
					if ((p.Kind == paperKind) &&
						(p.PaperName == paperName))
					{
						ps.PaperSize = p;
						ps.Landscape = landscape;
						ps.Margins = margins;

						return true;
					}
				}
			}
			catch
			{
			}

			return false;
		}
	#endregion printing_related

		public void Draw(Graphics g)
		{
			// The comparison drawing comes first, so the templates are painted over it.
			this.DrawComparison(g);
			
			foreach(Template t in templates)
			{
				t.Draw(g);

				// After each template, the transform moves right by the gap plus the width of that
				// template's last column.
				float x = TemplateInterval;
				if (t.Columns.Count > 0)
				{
					x += t.Columns[t.Columns.Count-1].Width;
				}

				g.TranslateTransform(x, 0);
			}
		}

		#endregion methods
	
		#region properties

		public TemplateCollection Templates
		{
			get
			{
				return templates;
			}
		}

		/// <summary>
		/// The first template whose PickupResult is not None counts as selected.
		/// </summary>
		public Template SelectedTemplate
		{
			get
			{
				foreach(Template t in templates)
				{
					if (t.PickupResult != PickupType.None)
					{
						return t;
					}
				}

				return null;
			}
		}

		public float MaxCurrentTemplateHeight
		{
			get
			{
				float m = 0;
				foreach(Template t in templates)
				{
					if (m < t.CurrentTemplateHeight)
					{
						m = t.CurrentTemplateHeight;
					}
				}
				return m;
			}
		}

		public float MaxTotalHeightOfTemplate
		{
			get
			{
				float m = 0;
				foreach(Template t in templates)
				{
					if (m < t.TotalHeightOfTemplate)
					{
						m = t.TotalHeightOfTemplate;
					}
				}
				return m;
			}
		}

		public float MaxCurrentHeightOfBody
		{
			get
			{
				float m = 0;
				foreach(Template t in templates)
				{
					if (m < t.CurrentBodyHeight)
					{
						m = t.CurrentBodyHeight;
					}
				}
				return m;
			}
		}

		public float MaxTotalHeightOfBody
		{
			get
			{
				float m = 0;
				foreach(Template t in templates)
				{
					if (m < t.TotalHeightOfBody)
					{
						m = t.TotalHeightOfBody;
					}
				}
				return m;
			}
		}

		/// <summary>
		/// The tallest body among the templates, measured from their current scroll positions.
		/// BeginPrinting and PrepareNextPage use it to size the pages.
		/// </summary>
		public float MaxTotalHeightOfBodyFromScollPos
		{
			get
			{
				float m = 0;
				foreach(Template t in templates)
				{
					if (m < t.TotalHeightOfBodyFromScollPos)
					{
						m = t.TotalHeightOfBodyFromScollPos;
					}
				}
				return m;
			}
		}

		/// <summary>
		/// Sums the template widths plus one gap between each pair. Widths of 100 and 120 mm with a
		/// 20 mm gap give 240 mm, and an empty list gives 0.
		/// </summary>
		public float TotalWidth
		{
			get
			{
				float w = 0;
				foreach(Template t in templates)
				{
					w += t.TotalWidth;
				}

				//plus template interval
				if (templates.Count > 0)
				{
					w += (templates.Count-1)*TemplateInterval;
				}
				
				return w;
			}
		}

		public float TemplateTitleHeight
		{
			get
			{
				return 10;
			}
		}

		/// <summary>
		/// Reads the first template's header height, or 0 when there are none. Setting it writes
		/// the same value to every template.
		/// </summary>
		public float SyncHeaderHeight
		{
			get
			{
				if (templates.Count > 0)
				{
					return templates[0].CurrentHeaderHeight;
				}

				return 0;
			}
			set
			{
				foreach(Template t in templates)
				{
					t.CurrentHeaderHeight = value;
				}
			}
		}

		/// <summary>
		/// Follows the same pattern for scale, returning 0.5 when there are no templates.
		/// </summary>
		public float SyncScale
		{
			get
			{
				if (templates.Count > 0)
				{
					return templates[0].Scale;
				}

				return 0.5F;
			}
			set
			{
				foreach(Template t in templates)
				{
					t.Scale = value;
				}
			}
		}

		#endregion properties

	}

	#region  Carry of database selection

	/// <summary>
	/// One picked depth range on one template.
	/// </summary>
	[Serializable]
	public class ComparsionInfo
	{
		public Template Template = null;
		public float StartDepth = 0;
		public float EndDepth = 0;

		public ComparsionInfo(Template t, float d1, float d2)
		{
			this.Template = t;
			StartDepth = d1;
			EndDepth = d2;
		}
	}

	/// <summary>
	/// Orders comparison entries by their template's position in the given collection. Anything
	/// other than two ComparsionInfo objects throws.
	/// </summary>
	public class ComparsionInfoComparer: IComparer
	{
		private TemplateCollection templates = null;
		public ComparsionInfoComparer(TemplateCollection templates)
		{
			this.templates = templates;
		}

		#region IComparer members

		public int Compare(object x, object y)
		{
			Type type = typeof(ComparsionInfo);
			if ((x.GetType() == type) && (y.GetType() == type))
			{
				ComparsionInfo comp = (ComparsionInfo)x;
				ComparsionInfo comp2 = (ComparsionInfo)y;

				return templates.IndexOf(comp.Template) - templates.IndexOf(comp2.Template);
			}

			throw new Exception("Invalid argument.");
		}


		#endregion IComparer members
	}

	/// <summary>
	/// A comparison across templates: compal holds ComparsionInfo entries, and the other fields
	/// hold its fill settings.
	/// </summary>
	[Serializable]
    public class CsComparsion
    {
        public ArrayList compal = new ArrayList();
        public Color EntityBackColor = Color.Red;
        public System.Drawing.Drawing2D.HatchStyle EntityHatchStyle = System.Drawing.Drawing2D.HatchStyle.BackwardDiagonal;
        public Color EntityHatchForeColor = Color.Black;

        public int FillMode = 0;

        public CsComparsion() { }

        /// <summary>
        /// Collapses the entries to one per template, spanning from the smallest to the largest
        /// StartDepth recorded for it: picks at 100, 150 and 120 become 100 to 150. A template with
        /// a single pick gives an empty span and is dropped. If fewer than two templates remain,
        /// false is returned and compal is left unchanged.
        /// </summary>
        public bool NormalizePoints()
        {
            ArrayList templates = new ArrayList();
            foreach (ComparsionInfo c in compal)
            {
                if (templates.IndexOf(c.Template) < 0)
                {
                    templates.Add(c.Template);
                }
            }
            //at least two templates should be selected.
            if (templates.Count < 2) { return false; }

            //normalize the start depth and end depth.
            ArrayList compal2 = new ArrayList();
            float startDepth;
            float endDepth;
            foreach (Template template in templates)
            {
                startDepth = float.MaxValue;
                endDepth = float.MinValue;

                foreach (ComparsionInfo c in compal)
                {
                    if (object.ReferenceEquals(template, c.Template))
                    {
                        if (startDepth > c.StartDepth)
                        {
                            startDepth = c.StartDepth;
                        }

                        if (endDepth < c.StartDepth)
                        {
                            endDepth = c.StartDepth;
                        }
                    }
                }

                if ((startDepth != float.MaxValue) &&
                    (endDepth != float.MinValue) &&
                    (startDepth < endDepth))
                {
                    compal2.Add(new ComparsionInfo(template, startDepth, endDepth));
                }
            }

            if (compal2.Count < 2)
            {
                return false;
            }

            // Clear empties the old list before compal is pointed at the copy, so anything else
            // holding the old list sees it empty.
            compal.Clear();
            compal = (ArrayList)compal2.Clone();

            return true;
        }

        public void Sort(TemplateCollection templates)
        {
            compal.Sort(new ComparsionInfoComparer(templates));
        }

        public void ClearAllFutility(TemplateCollection templates)
        {
            // Entries are collected first and removed afterwards, because an ArrayList cannot be
            // changed while it is being enumerated.
            ArrayList al = new ArrayList();
            foreach (ComparsionInfo c in compal)
            {
                if (templates.IndexOf(c.Template) < 0)
                {
                    al.Add(c);
                }
            }

            foreach (ComparsionInfo c in al)
            {
                compal.Remove(c);
            }

            // Fewer than two remaining entries cannot form a comparison, so the list is emptied.
            if (compal.Count < 2)
            {
                compal.Clear();
            }
        }
    }

    [Serializable]
    public class ComparsionCollection : System.Collections.CollectionBase
    {
        public int Add(CsComparsion comparsion)
        {
            return List.Add(comparsion);
        }

        public void Insert(int index, CsComparsion comparsion)
        {
            List.Insert(index, comparsion);
        }

        public void Remove(CsComparsion comparsion)
        {
            List.Remove(comparsion);
        }

        public bool Contains(CsComparsion comparsion)
        {
            return List.Contains(comparsion);
        }

        public int IndexOf(CsComparsion comparsion)
        {
            return List.IndexOf(comparsion);
        }

        /// <summary>
        /// Removes every entry for the template from each comparison, then drops comparisons left
        /// with fewer than two entries. Both removals collect their items before removing them.
        /// </summary>
        public void RemoveTemplate(Template template)
        {
            ArrayList al = new ArrayList();
            foreach (CsComparsion comp in this)
            {
                ArrayList al2 = new ArrayList();
                foreach (ComparsionInfo info in comp.compal)
                {
                    if (object.ReferenceEquals(template, info.Template))
                    {
                        al2.Add(info);
                    }
                }
                foreach (ComparsionInfo info in al2)
                {
                    comp.compal.Remove(info);
                }

                if (comp.compal.Count < 2)
                {
                    al.Add(comp);
                }
            }
            foreach (CsComparsion comp in al)
            {
                this.Remove(comp);
            }
        }

        public CsComparsion this[int index]
        {
            get
            {
                if ((index >= 0) && (index < Count))
                    return (CsComparsion)List[index];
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
    }
	#endregion Carry of database selection
}
