using System.Drawing;
using System.Drawing.Drawing2D;

namespace GeoGraphLibrary.Comparison
{
	public partial class ComparisonTemplate
	{
		/// <summary>
		/// Fills the correlated interval between each two neighbouring wells of every
		/// CsComparsion, from the right edge of the left well to the left edge of the right one,
		/// clipped to the bodies' band so that a scrolled interval stays out of the headers.
		/// </summary>
		private void DrawComparison(Graphics g)
		{
			foreach(CsComparsion comp in CompCollection)
			{
				comp.Sort(templates);

				Brush brush;
				if (comp.FillMode == 0)
				{
					brush = new SolidBrush(comp.EntityBackColor);
				}
				else
				{
					brush = new HatchBrush(comp.EntityHatchStyle,
						comp.EntityHatchForeColor, comp.EntityBackColor);
				}

				for(int i = 0; i < comp.compal.Count-1; i++)
				{
					ComparsionInfo left = (ComparsionInfo)comp.compal[i];
					ComparsionInfo right = (ComparsionInfo)comp.compal[i+1];
					int m = templates.IndexOf(left.Template);
					int n = templates.IndexOf(right.Template);
					if ((m < 0) || (n < 0))
					{
						continue;
					}

					float x1 = GetTemplateLeft(m) + left.Template.TotalWidth;
					float x2 = GetTemplateLeft(n);
					PointF[] points = new PointF[]
					{
						new PointF(x1, left.Template.GetAbsY(left.StartDepth)),
						new PointF(x2, right.Template.GetAbsY(right.StartDepth)),
						new PointF(x2, right.Template.GetAbsY(right.EndDepth)),
						new PointF(x1, left.Template.GetAbsY(left.EndDepth))
					};

					GraphicsState state = g.Save();
					g.IntersectClip(new RectangleF(x1,
						left.Template.GetAbsY(left.Template.DrawingStartDepth), x2-x1, MaxCurrentHeightOfBody));
					g.FillPolygon(brush, points);
					g.DrawPolygon(new Pen(new SolidBrush(Color.Black), 1F/g.DpiY), points);
					g.Restore(state);
				}
			}
		}

		/// <summary>
		/// The left edge of the n-th well, as Draw translates to it.
		/// </summary>
		private float GetTemplateLeft(int n)
		{
			float x = 0;
			for(int i = 0; i < n; i++)
			{
				x += templates[i].TotalWidth + TemplateInterval;
			}
			return x;
		}
	}
}
