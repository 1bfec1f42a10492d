/*
 * Tests hit-testing in millimetres: which well, column, curve, header band or sizing edge lies
 * under a point, using the two-well layout described below.
 */
using System.Drawing;
using GeoGraphLibrary.Comparison;
using Xunit;

namespace GeoGraphLibrary.Comparison.Tests
{
	public class PickingTests
	{
		// Two wells of an axis (15) and a curve track (40) each, 20 apart: the second starts at 75.
		// Title y 0..10, header 10..30 (one band of 10 a curve), body from 30.
		private static Host TwoWells(out CurveColumn column, out Curve sp)
		{
			Host host = new Host();
			foreach (string jh in new[] { "A", "B" })
			{
				Template well = host.AddWell(jh, 1000, 1100);
				column = host.AddColumn(well, new CurveColumn(40), "curve", "", "depth");
				Host.AddCurve(column, "GR");
				// The loop assigns the out parameters for each well; they are then overwritten
				// with well A's column and its SP curve.
				sp = Host.AddCurve(column, "SP");
			}
			host.Load(100);
			column = (CurveColumn)host.Diagram.Templates[0].Columns[1];
			sp = (Curve)column.Curves[1];
			return host;
		}

		[Fact]
		public void MousePicksWellsColumnsAndCurves()
		{
			CurveColumn column;
			Curve sp;
			Host host = TwoWells(out column, out sp);
			ComparisonTemplate diagram = host.Diagram;
			Template a = diagram.Templates[0];
			Template b = diagram.Templates[1];

			// x 30 lies in A's curve track (15 to 55), and y 25 lies in the second header band (20
			// to 30), which belongs to SP.
			diagram.Pickup(new PointF(30, 25));
			Assert.Same(a, diagram.SelectedTemplate);
			Assert.Equal(PickupType.Curve, a.PickupResult);
			Assert.Same(column, a.SelectedColumn);
			Assert.Same(sp, column.SelectedCurve);

			// x 80 lies in B, which starts at 75, and y 5 lies in the title.
			Assert.Same(b, diagram.PickupTemplate(new PointF(80, 5)));
			// B's curve track runs from 90 to 130 and y 15 lies in its header.
			Assert.Same(b.Columns[1], diagram.PickupHeader(new PointF(100, 15)));
			Assert.Same(b.Columns[0], diagram.PickupBody(new PointF(80, 50)));
			// x 60 falls in the 20-wide gap between A, which ends at 55, and B, so no column is
			// hit.
			Assert.Null(diagram.PickupBody(new PointF(60, 50)));
			// These are 0.2 from B's header bottom at 30 and from its first column's right edge at
			// 90.
			Assert.Same(b, diagram.TrySizingHeader(new PointF(80, 30.2f)));
			Assert.Same(b.Columns[0], diagram.TrySizingColumn(new PointF(89.8f, 50)));
		}

		[Fact]
		public void PickupOfABodySelectsTheColumnAndOfATitleTheWell()
		{
			CurveColumn column;
			Curve sp;
			Host host = TwoWells(out column, out sp);
			Template a = host.Diagram.Templates[0];

			host.Diagram.Pickup(new PointF(30, 50));
			Assert.Equal(PickupType.Body, a.PickupResult);
			Assert.Same(column, a.SelectedColumn);
			// A body pick selects the column but no curve.
			Assert.Null(column.SelectedCurve);

			host.Diagram.Pickup(new PointF(30, 5));
			Assert.Equal(PickupType.Template, a.PickupResult);
			// A title pick selects the well and clears the column selection.
			Assert.Null(a.SelectedColumn);
			Assert.Same(a, host.Diagram.SelectedTemplate);
		}

		[Fact]
		public void SizingIsFoundWithinAThirdOfAMillimetre()
		{
			CurveColumn column;
			Curve sp;
			Host host = TwoWells(out column, out sp);
			Template a = host.Diagram.Templates[0];

			// A's curve track ends at 55: 55.25 is 0.25 away, within a third, while 55.4 is 0.4
			// away and outside. The header bottom at 30 works the same with 29.75 and 29.6.
			Assert.Same(column, a.TrySizingColumn(new PointF(55.25f, 40)));
			Assert.Null(a.TrySizingColumn(new PointF(55.4f, 40)));
			Assert.Same(a, a.TrySizingHeader(new PointF(10, 29.75f)));
			Assert.Null(a.TrySizingHeader(new PointF(10, 29.6f)));
		}
	}
}
