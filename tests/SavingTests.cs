/*
 * Tests that a diagram survives a BinaryFormatter round trip with its wells, columns, curves and
 * correlations pointing at the new objects, and draws again once the query delegate is restored.
 * Also tests that Clone yields a separate well.
 */
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using GeoGraphLibrary.Comparison;
using Xunit;

namespace GeoGraphLibrary.Comparison.Tests
{
	public class SavingTests
	{
		[Fact]
		public void DiagramIsSavedLoadedAndDrawnAgain()
		{
			Host host = new Host();
			Template a = host.AddWell("A", 1000, 1100);
			Template b = host.AddWell("B", 1000, 1100);
			host.Answers["curve GR A"] = Host.Table("depth,GR", 1000.0, 50.0, 1010.0, 50.0, 1020.0, 50.0);
			CurveColumn column = host.AddColumn(a, new CurveColumn(40), "curve", "curve {0} {1}", "depth");
			Host.AddCurve(column, "GR").LineWidth = CurveWidth.Fat;
			CsComparsion comp = new CsComparsion();
			// The intervals are given directly as start and end, so no normalization is needed.
			comp.compal.Add(new ComparsionInfo(a, 1010, 1030));
			comp.compal.Add(new ComparsionInfo(b, 1010, 1030));
			host.Diagram.CompCollection.Add(comp);

			BinaryFormatter formatter = new BinaryFormatter();
			MemoryStream stream = new MemoryStream();
			formatter.Serialize(stream, host.Diagram);
			stream.Position = 0;
			ComparisonTemplate loaded = (ComparisonTemplate)formatter.Deserialize(stream);

			Template la = loaded.Templates[0];
			CurveColumn lc = (CurveColumn)la.Columns[1];
			Assert.Equal(new[] { "A", "B" }, new[] { la.JH, loaded.Templates[1].JH });
			// Back references point into the loaded objects, not into the original diagram.
			Assert.Same(loaded, la.HypoTemplate);
			Assert.Same(la, lc.Owner);
			Assert.Equal("GR", ((Curve)Assert.Single(lc.Curves)).FieldName);
			// The correlation's entry refers to the loaded well A, not the original one.
			Assert.Same(la, ((ComparsionInfo)loaded.CompCollection[0].compal[0]).Template);

			// Handed the delegate again, the loaded wells draw the curve (x 35) and the fill.
			host.Diagram = loaded;
			foreach (Template t in loaded.Templates)
			{
				t.RetrieveDataTable = host.Retrieve;
			}
			host.Load(200);
			Bitmap bitmap = host.Draw();
			Assert.Equal(Color.Blue.ToArgb(), Host.Pixel(bitmap, 35, 60).ToArgb());
			Assert.Equal(Color.Red.ToArgb(), Host.Pixel(bitmap, 70, 60).ToArgb());
		}

		[Fact]
		public void CloneIsAnEqualSeparateWell()
		{
			Host host = new Host();
			Template well = host.AddWell("A", 1000, 1100);
			CurveColumn column = host.AddColumn(well, new CurveColumn(40), "curve", "curve {0} {1}", "depth");
			Host.AddCurve(column, "GR");

			// Changing the clone's name and curves must leave the original's JH and its single
			// curve as they were.
			Template clone = well.Clone();
			Assert.NotSame(well, clone);
			Assert.Equal("A", clone.JH);
			Assert.Equal(well.TotalWidth, clone.TotalWidth);
			Assert.Same(clone, clone.Columns[1].Owner);
			clone.JH = "B";
			((CurveColumn)clone.Columns[1]).Clear();
			Assert.Equal("A", well.JH);
			Assert.Single(column.Curves);
		}
	}
}
