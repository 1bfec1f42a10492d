// Stand-in for the maker's symbol library CsSymbolLibrary: a symbol is a canvas of entities,
// drawn in canvas units or fitted into a rectangle.
using System.Drawing;
using System.Drawing.Drawing2D;
using CsSymbolLibrary.Style;

namespace CsSymbolLibrary
{
	public class CsSymbol
	{
		public string ID = "";
		public SizeF CanvasSize = new SizeF(1, 1);
		public bool HorizontalIntervalEqual = false;
		public CsEntityCollection Entities = new CsEntityCollection();

		public void Draw(Graphics g)
		{
			foreach (CsEntity entity in Entities)
			{
				entity.Draw(g);
			}
		}

		/// <summary>
		/// Mode 2 stretches the canvas over the whole rect; modes 0 and 1 draw one cell rect.Width
		/// wide and cellHeight high from rect's top, clipped to rect.
		/// </summary>
		public void Draw(Graphics g, RectangleF rect, float cellHeight, int mode)
		{
			GraphicsState state = g.Save();
			g.IntersectClip(rect);
			g.TranslateTransform(rect.X, rect.Y);
			g.ScaleTransform(rect.Width / CanvasSize.Width,
				(mode == 2 ? rect.Height : cellHeight) / CanvasSize.Height);
			Draw(g);
			g.Restore(state);
		}

		public CsEntityCollection SymbolMakeSpacingEqualH(CsEntityCollection entities, float width)
		{
			CsEntityCollection result = new CsEntityCollection();
			for (float x = 0; x < width; x += CanvasSize.Width)
			{
				foreach (CsEntity entity in entities)
				{
					result.Add(entity.Offset(x));
				}
			}
			return result;
		}
	}
}
