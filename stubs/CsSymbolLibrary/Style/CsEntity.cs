// Stand-in for the maker's symbol library CsSymbolLibrary: one drawing primitive of a symbol,
// a line or a filled rectangle in canvas units, and the collection that holds them.
using System.Collections;
using System.Drawing;

namespace CsSymbolLibrary.Style
{
	public class CsEntity
	{
		private bool isRectangle;
		private float x1, y1, x2, y2;
		private Color color;

		internal CsEntity(bool isRectangle, float x1, float y1, float x2, float y2, Color color)
		{
			this.isRectangle = isRectangle;
			this.x1 = x1;
			this.y1 = y1;
			this.x2 = x2;
			this.y2 = y2;
			this.color = color;
		}

		internal CsEntity Offset(float dx)
		{
			return new CsEntity(isRectangle, x1 + dx, y1, isRectangle ? x2 : x2 + dx, y2, color);
		}

		internal void Draw(Graphics g)
		{
			if (isRectangle)
			{
				using (SolidBrush brush = new SolidBrush(color))
				{
					g.FillRectangle(brush, x1, y1, x2, y2);
				}
			}
			else
			{
				using (Pen pen = new Pen(color, 0))
				{
					g.DrawLine(pen, x1, y1, x2, y2);
				}
			}
		}
	}

	public class CsEntityCollection : CollectionBase
	{
		public int Add(CsEntity entity)
		{
			return List.Add(entity);
		}
	}
}
