/*
 * Draws the depth ruler of a template. AxisColumn reuses ColumnBase's header and border drawing
 * and overrides only the body. The body is shifted below the header, clipped to the body area in
 * millimetres and filled with depth ticks. Tick spacing, labels and the running tick count all
 * come from the owning Template, so a continued page or scrolled view picks up the short and
 * labelled tick pattern where it left off.
 */
using System;
using System.Runtime.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GeoGraphLibrary.Comparison
{
	/// <summary>
	/// AxisColumn is a kind of template column, it represents the depth axis.
	/// </summary>
	[Serializable]
	public class AxisColumn : ColumnBase, ISerializable
	{
		protected Font scaleFont = new Font("Arial", 8, GraphicsUnit.Point);
		protected Pen scalePen = new Pen(Color.Black);
		/// <summary>
		/// Short and long tick lengths in millimetres, measured in from the column's right edge.
		/// </summary>
		protected float lineLength1 = 1.5f;
		protected float lineLength2 = 3.5f;

		public AxisColumn(float width):base(width)
		{
		}

		#region ISerializable members
		protected AxisColumn(SerializationInfo info,
			StreamingContext context):base(info, context)
		{
		}

		public override void GetObjectData(
			SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
		}

		#endregion ISerializable members

		protected override void DrawBody(Graphics g)
		{
			GraphicsContainer state = g.BeginContainer();

			g.PageUnit = GraphicsUnit.Millimeter;
			if (hasHeader)
			{
				g.TranslateTransform(0, owner.CurrentHeaderHeight);
			}
			g.SetClip(new RectangleF(0, 0, Width, owner.CurrentBodyHeight), CombineMode.Replace);


			DrawDepthScales(g);

			g.EndContainer(state);
		}

		private void DrawDepthScales(Graphics g)
		{
			scalePen.Width = 1 / g.DpiY;
			scalePen.Color = owner.BorderColor;
			brush.Color = Color.Black;
			stringFormat.Alignment = StringAlignment.Center;
			stringFormat.LineAlignment = StringAlignment.Near;

			float startDepth = owner.DrawingStartDepth;
			// Scale is depth per millimetre here: with KeyIntervalH1 10 and Scale 5, ticks are 2
			// mm apart.
			float d = owner.KeyIntervalH1 / owner.Scale;
			// n counts ticks since the last labelled one. When it reaches KeyIntervalH2, a long
			// labelled tick is drawn and the count restarts at 1, so with KeyIntervalH2 of 5 every
			// fifth tick carries its depth.
			int n = owner.CurrentHScaleLineNo;

			if (owner.BodyCutHeight > 0)
			{
				// A cut at the top of the body moves the first visible depth down by the cut
				// height converted back to depth. That line gets its own tick before the loop
				// starts.
				startDepth += owner.BodyCutHeight * owner.Scale;

				if (n == owner.KeyIntervalH2)
				{
					g.DrawLine(scalePen, Width - lineLength2, owner.BodyCutHeight,
						Width, owner.BodyCutHeight);

					// Starting the label rectangle 1.7 mm above the tick lets the text straddle
					// the line instead of hanging below it.
					g.DrawString(startDepth.ToString(), scaleFont, brush,
						new RectangleF(0, owner.BodyCutHeight - 1.7F, Width, 100),
						stringFormat);

					n = 1;
				}
				else
				{
					g.DrawLine(scalePen, Width - lineLength1, owner.BodyCutHeight,
						Width, owner.BodyCutHeight);

					n++;
				}
			}

			float position = d + owner.BodyCutHeight;
			while (position < owner.CurrentBodyHeight)
			{
				startDepth += owner.KeyIntervalH1;

				if (n == owner.KeyIntervalH2)
				{
					g.DrawLine(scalePen, Width - lineLength2, position,
						Width, position);

					g.DrawString(startDepth.ToString(), scaleFont, brush,
						new RectangleF(0, position - 1.7F, Width, 100),
						stringFormat);

					n = 1;
				}
				else
				{
					g.DrawLine(scalePen, Width - lineLength1, position,
						Width, position);

					n++;
				}
			
				position += d;
			}
		}

	}
}
