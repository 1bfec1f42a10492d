/*
 * Tests the mapping between depth and vertical position for a scrolled well, the limits on
 * ScrollDistance, how scale lines cut the body, and which rows each column keeps for drawing. A
 * Host well from 1000 to 1100 has a 200 mm body, so one metre is 2 mm.
 */
using System.Linq;
using GeoGraphLibrary.Comparison;
using Xunit;

namespace GeoGraphLibrary.Comparison.Tests
{
	public class ScrollingTests
	{
		[Fact]
		public void ScrolledWellMapsDepthToPosition()
		{
			Host host = new Host();
			Template well = host.AddWell("A", 1000, 1100);
			// A scroll of 10 mm moves the top to 1005, and a 100 mm body then reaches 50 m
			// further, to 1055.
			well.ScrollDistance = 10;
			well.ResetCurrentDrawingInfo(100);

			Assert.Equal(1005f, well.DrawingStartDepth);
			Assert.Equal(1055f, well.DrawingEndDepth);
			// GetY is measured from the visible body top, (1010 − 1005) × 2 = 10. GetAbsY adds the
			// 30 above the body, giving 40, and the inverse methods map those back to 1010.
			Assert.Equal(10f, well.GetY(1010));
			Assert.Equal(40f, well.GetAbsY(1010));
			Assert.Equal(1010f, well.GetDepth(10));
			Assert.Equal(1010f, well.GetDepthFromAbsY(40));
			// A gap of 10 m between keys still passes, and 11 m is too far.
			Assert.True(well.IsKeysTooFar(1000, 1011));
			Assert.False(well.IsKeysTooFar(1000, 1010));
		}

		[Fact]
		public void ScrollBetweenTwoScaleLinesCutsTheBody()
		{
			Host host = new Host();
			Template well = host.AddWell("A", 1000, 1100);

			// 5 mm is 2.5 m: the lines at 1002 (no. 1) and 1004 (no. 2) are passed, 1.5 m is cut.
			well.ScrollDistance = 5;
			well.ResetCurrentDrawingInfo(100);
			Assert.Equal(2, well.CurrentHScaleLineNo);
			// The 1.5 m cut is 1.5 × 2 = 3 mm.
			Assert.Equal(3f, well.BodyCutHeight);

			well.ScrollDistance = 0;
			// A visible body taller than the 200 mm well stops at the well's end depth, 1100.
			well.ResetCurrentDrawingInfo(500);
			Assert.Equal(1, well.CurrentHScaleLineNo);
			Assert.Equal(0f, well.BodyCutHeight);
			Assert.Equal(1100f, well.DrawingEndDepth);
		}

		[Fact]
		public void ScrollDistanceStaysWithinTheBody()
		{
			Template well = new Host().AddWell("A", 1000, 1100);

			// ScrollDistance is clamped to the range 0 to 200, the body height.
			well.ScrollDistance = -5;
			Assert.Equal(0f, well.ScrollDistance);
			well.ScrollDistance = 1000;
			Assert.Equal(200f, well.ScrollDistance);
		}

		[Fact]
		public void DepthOutsideTheWellIsNaN()
		{
			Template well = new Host().AddWell("A", 1000, 1100);
			well.ResetCurrentDrawingInfo(100);

			// Positions above the body or past its bottom give NaN, and an absolute y of 29 is
			// above the body top at 30.
			Assert.True(float.IsNaN(well.GetDepth(-1)));
			Assert.True(float.IsNaN(well.GetDepth(201)));
			Assert.True(float.IsNaN(well.GetDepthFromAbsY(29)));
		}

		[Fact]
		public void DrawingRowsReachOneRowPastEachEdge()
		{
			Host host = new Host();
			Template well = host.AddWell("A", 1000, 1100);
			host.Answers["curve GR A"] = Host.Table("depth,GR",
				1000.0, 1.0, 1004.0, 2.0, 1008.0, 3.0, 1012.0, 4.0, 1016.0, 5.0, 1020.0, 6.0);
			CurveColumn column = host.AddColumn(well, new CurveColumn(40), "curve", "curve {0} {1}", "depth");
			Host.AddCurve(column, "GR");
			host.Answers["oilgas A"] = Host.Table("qsjs,zzjs,xsdm", 1000.0, 1002.0, "5", 1004.0, 1006.0, "5", 1014.0, 1016.0, "5");
			OilGasDisplay shows = host.AddColumn(well, new OilGasDisplay(20), "oilgas", "oilgas {0}", "qsjs");
			host.Answers["explain A"] = Host.Table("qsjs,zzjs,jsjg", 1000.0, 1002.0, "油层", 1014.0, 1016.0, "油层");
			ExplainColumn explain = host.AddColumn(well, new ExplainColumn(20), "explain", "explain {0}", "qsjs");
			host.Answers["lith A"] = Host.Table("depth,yxdm,hyjb,kd,ysdm,CURRGB",
				1000.0, "101", "2", 10.0, "红色", "", 1014.0, "101", "2", 10.0, "红色", "");
			LithColumn lith = host.AddColumn(well, new LithColumn(20), "lith", "lith {0}", "depth");
			well.ResetColumnSourceTable();

			// A scroll of 10 and a 20 mm body show 1005 to 1015. The curve rows reach one row past
			// each edge, 1004 before and 1016 after.
			well.ScrollDistance = 10;
			well.ResetCurrentDrawingInfo(20);
			Assert.Equal(new[] { 1004.0, 1008.0, 1012.0, 1016.0 },
				column.DrawingRows.Select(r => (double)r["depth"]));

			// 1002.5..1012.5 under a comma-decimal culture.
			well.ScrollDistance = 5;
			// The bounds 1002.5 and 1012.5 are fractional, and the same rows are expected under a
			// culture that writes decimals with a comma.
			Host.InCulture("de-DE", () => well.ResetCurrentDrawingInfo(20));
			// 1000 is the row before 1002.5 and 1016 is the row after 1012.5.
			Assert.Equal(new[] { 1000.0, 1004.0, 1008.0, 1012.0, 1016.0 },
				column.DrawingRows.Select(r => (double)r["depth"]));
			// Interval rows are kept from 1000, whose interval ends before the window, through
			// 1014, which starts after it: one row past each edge.
			Assert.Equal(new[] { 1000.0, 1004.0, 1014.0 }, shows.DrawingRows.Select(r => (double)r["qsjs"]));
			// Both explanation rows, at 1000 and 1014, lie one row past an edge, and the lithology
			// rows do the same.
			Assert.Equal(2, explain.DrawingRows.Length);
			Assert.Equal(2, lith.DrawingRows.Length);
		}
	}
}
