/*
 * Tests how wells and columns are laid out, reordered and selected: widths add up across columns
 * and wells, and heights are built from the title, the synchronised header and the body.
 */
using System.Drawing;
using System.Linq;
using GeoGraphLibrary.Comparison;
using Xunit;

namespace GeoGraphLibrary.Comparison.Tests
{
	public class LayoutTests
	{
		[Fact]
		public void DiagramLaysOutWellsAndColumns()
		{
			Host host = new Host();
			Template a = host.AddWell("A", 1000, 1100);
			Template b = host.AddWell("B", 1000, 1200);
			// A bare well is put between A and B so the diagram width counts three wells.
			Template c = Template.NewTemplate(200);
			host.Diagram.Templates.Insert(1, c);
			CurveColumn curves = new CurveColumn(40);
			a.Columns.Add(curves);
			a.Columns.Insert(0, new StratumColumn(10));

			// The column NewTemplate made moves to index 1 when the strata column is inserted at
			// 0, and its header text is unchanged.
			Assert.Equal("井深", a.Columns[1].HeaderText);
			Assert.Same(a, curves.Owner);
			// GetWidth(2) sums the first two columns, 10 + 15 = 25, and adding the 40 curve track
			// gives 65.
			Assert.Equal(25f, a.Columns.GetWidth(2));
			Assert.Equal(65f, a.TotalWidth);
			// The widths are A 65, the bare well 15 and B 15, plus a gap of 20 between each of the
			// three wells.
			Assert.Equal(65 + 15 + 15 + 2 * 20f, host.Diagram.TotalWidth);
			Assert.Equal(1, host.Diagram.Templates.IndexOf(c));
			host.Diagram.Templates.Remove(c);
			a.Columns.Remove(curves);
			Assert.Equal(25f, a.TotalWidth);

			host.Diagram.SyncScale = 1;
			host.Diagram.SyncHeaderHeight = 12;
			// The synchronised values reach each well as its Scale and CurrentHeaderHeight.
			Assert.Equal(1f, b.Scale);
			Assert.Equal(12f, b.CurrentHeaderHeight);
			// B spans 1000 to 1200 at Scale 1, so its body is 200 / 1 = 200, the tallest of the
			// wells.
			Assert.Equal(200f, host.Diagram.MaxTotalHeightOfBody);
			Assert.Equal(10 + 12 + 200f, host.Diagram.MaxTotalHeightOfTemplate);
			host.Load(50);
			// Load(50) sets the visible body height to 50, which the current-height figures then
			// use in place of the full 200.
			Assert.Equal(50f, host.Diagram.MaxCurrentHeightOfBody);
			Assert.Equal(10 + 12 + 50f, host.Diagram.MaxCurrentTemplateHeight);
		}

		[Fact]
		public void PutAfterMovesAnItemBehindAnotherAndRefusesWhatItCannotMove()
		{
			Host host = new Host();
			Template a = host.AddWell("A", 0, 10);
			Template b = host.AddWell("B", 0, 10);
			Template c = host.AddWell("C", 0, 10);
			TemplateCollection wells = host.Diagram.Templates;

			wells.PutAfter(a, c);
			Assert.Equal(new[] { b, c, a }, wells.Cast<Template>());
			// Each of these is refused and changes nothing: the same item twice, an item not in
			// the list, index 4 past three items, and index 3, which equals the count.
			wells.PutAfter(b, b);
			wells.PutAfter(new Template(), b);
			wells.PutAfter(0, 4);
			wells.PutAfter(0, 3);
			Assert.Equal(new[] { b, c, a }, wells.Cast<Template>());
			// Starting from b, c, a, moving a after b gives b, a, c.
			wells.PutAfter(a, b);
			Assert.Equal(new[] { b, a, c }, wells.Cast<Template>());

			ColumnBase axis = a.Columns[0];
			ColumnBase x = new StratumColumn(10);
			ColumnBase y = new StratumColumn(10);
			a.Columns.Add(x);
			a.Columns.Add(y);
			a.Columns.PutAfter(axis, y);
			Assert.Equal(new[] { x, y, axis }, a.Columns.Cast<ColumnBase>());
			a.Columns.PutAfter(x, x);
			a.Columns.PutAfter(new StratumColumn(10), y);
			a.Columns.PutAfter(0, 4);
			a.Columns.PutAfter(0, 3);
			Assert.Equal(new[] { x, y, axis }, a.Columns.Cast<ColumnBase>());
			a.Columns.PutAfter(axis, x);
			Assert.Equal(new[] { x, axis, y }, a.Columns.Cast<ColumnBase>());
			// An index past the end gives the full width, 10 + 15 + 10 = 35.
			Assert.Equal(35f, a.Columns.GetWidth(9));
		}

		[Fact]
		public void RemovingTheSelectedColumnLeavesNoSelection()
		{
			Host host = new Host();
			Template well = host.AddWell("A", 1000, 1100);
			ColumnBase strata = host.AddColumn(well, new StratumColumn(10), "strata", "", "depth");
			host.Load(100);

			// x 20 lies in the strata column, which runs from 15 to 25 after the 15-wide first
			// column, and y 50 lies in the body.
			host.Diagram.Pickup(new PointF(20, 50));
			Assert.Same(strata, well.SelectedColumn);
			well.Columns.Remove(strata);
			Assert.Null(well.SelectedColumn);
		}

		[Fact]
		public void LithologyWidthExcludesTheColourStrip()
		{
			LithColumn column = new LithColumn(30);
			column.LithCurveWidth = 20;

			Assert.Equal(20m, column.LithCurveWidth);
			// The 4 between 24 and 20 is the colour strip, which Width includes and LithCurveWidth
			// does not.
			Assert.Equal(24f, column.Width);
		}
	}
}
