using System.Drawing;
using System.Linq;
using GeoGraphLibrary.Comparison;
using Xunit;

namespace GeoGraphLibrary.Comparison.Tests
{
	public class DrawingTests
	{
		[Fact]
		public void CorrelationIsFilledBetweenTheWells()
		{
			Host host = new Host();
			Template a = host.AddWell("A", 1000, 1100);
			Template b = host.AddWell("B", 1000, 1100);
			CsComparsion comp = new CsComparsion();
			comp.compal.Add(new ComparsionInfo(b, 1020, 0));
			comp.compal.Add(new ComparsionInfo(a, 1010, 0));
			comp.compal.Add(new ComparsionInfo(a, 1030, 0));
			comp.compal.Add(new ComparsionInfo(b, 1040, 0));
			Assert.True(comp.NormalizePoints());
			host.Diagram.CompCollection.Add(comp);
			host.Load(200);

			// The gap runs from x 15 to 35; at x 25 the fill spans y 60..100 (title 10, header 20).
			Bitmap bitmap = host.Draw();
			Assert.Equal(Color.Red.ToArgb(), Host.Pixel(bitmap, 25, 80).ToArgb());
			Assert.Equal(Color.White.ToArgb(), Host.Pixel(bitmap, 25, 55).ToArgb());
			Assert.Equal(Color.White.ToArgb(), Host.Pixel(bitmap, 25, 105).ToArgb());
		}

		[Fact]
		public void CurveBridgesANullAndWrapsItsPeakIntoTheTrack()
		{
			Host host = new Host();
			Template well = host.AddWell("A", 1000, 1100);
			well.CurrentHeaderHeight = 0;
			host.Answers["curve GR A"] = Host.Table("depth,GR", 999.5, 50.0, 1000.0, 50.0, 1004.0, System.DBNull.Value,
				1008.0, 50.0, 1012.0, 150.0, 1016.0, 150.0, 1020.0, System.DBNull.Value, 1030.0, 50.0, 1034.0, 50.0);
			CurveColumn column = host.AddColumn(well, new CurveColumn(40), "curve", "curve {0} {1}", "depth");
			Curve gr = Host.AddCurve(column, "GR");
			gr.LineWidth = CurveWidth.Fat;
			gr.MoveCurvePeak = true;
			host.Load(200);

			// The track is x 15..55 from y 10 (1000 m); 50 is at x 35, and 150 wraps to x 35 as a
			// dashed line from y 34 to 42. 1016 and 1030 are too far apart to be joined across
			// the null at 1020, but the line goes on from 1030 to 1034 (y 70..78). The row at
			// 999.5 is searched from under a comma-decimal culture.
			Bitmap bitmap = null;
			Host.InCulture("de-DE", () => bitmap = host.Draw());
			Assert.Equal(Color.Blue.ToArgb(), Host.Pixel(bitmap, 35, 18).ToArgb());
			Assert.Contains(Color.Blue.ToArgb(), Enumerable.Range(0, 28).Select(k => Host.Pixel(bitmap, 35, 34.5f + k * 0.25f).ToArgb()));
			Assert.Equal(Color.White.ToArgb(), Host.Pixel(bitmap, 35, 48).ToArgb());
			Assert.Equal(Color.Blue.ToArgb(), Host.Pixel(bitmap, 35, 74).ToArgb());
		}

		[Fact]
		public void LithologyStripIsFilledWithTheColourOfItsName()
		{
			Host host = new Host();
			Template well = host.AddWell("A", 1000, 1100);
			host.Answers["lith A"] = Host.Table("depth,yxdm,hyjb,kd,ysdm,CURRGB",
				1000.0, "101", "2", 10.0, "红色", "",
				1010.0, "101", "2", 10.0, "红色", "",
				1020.0, "101", "2", 10.0, "红色", "");
			host.AddColumn(well, new LithColumn(20), "lith", "lith {0}", "depth");
			host.Load(200);

			// The strip is x 15..19 of the lithology column; depths 1000..1020 are y 30..70.
			Bitmap bitmap = host.Draw();
			Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), Host.Pixel(bitmap, 16, 34).ToArgb());
			Assert.Equal(Color.White.ToArgb(), Host.Pixel(bitmap, 16, 75).ToArgb());
		}

		[Fact]
		public void FirstLithologyIntervalIsAsTallAsItsDepthStep()
		{
			Host host = new Host();
			Template well = host.AddWell("A", 980, 1100);
			well.CurrentHeaderHeight = 0;
			host.Answers["lith A"] = Host.Table("depth,yxdm,hyjb,kd,ysdm,CURRGB",
				1000.0, "101", "2", 10.0, "红色", "0.0.255",
				1006.0, "101", "2", 10.0, "红色", "0.0.255");
			LithColumn column = host.AddColumn(well, new LithColumn(20), "lith", "lith {0}", "depth");
			column.LithFillColor = true;
			host.Load(200);

			// Row 0 is at y 50 (title 10, 20 m at Scale 0.5); the interval above it copies the
			// 6 m step, 12 mm, so it starts at y 38.
			Bitmap bitmap = host.Draw();
			Assert.Equal(Color.Blue.ToArgb(), Host.Pixel(bitmap, 28, 40).ToArgb());
			Assert.Equal(Color.White.ToArgb(), Host.Pixel(bitmap, 28, 36).ToArgb());
		}

		[Theory]
		[InlineData(ExplainDrawMode.NormalDraw, false, false)]
		[InlineData(ExplainDrawMode.FillDraw, true, true)]
		[InlineData(ExplainDrawMode.WrapDraw, false, true)]
		public void ExplanationModesDrawTheSymbol(ExplainDrawMode mode, bool at6, bool at9)
		{
			Host host = new Host();
			Template well = host.AddWell("A", 1000, 1100);
			well.CurrentHeaderHeight = 0;
			host.Answers["explain A"] = Host.Table("qsjs,zzjs,jsjg", 1010.0, 1020.0, "油层");
			ExplainColumn column = host.AddColumn(well, new ExplainColumn(20), "explain", "explain {0}", "qsjs");
			column.DrawMode = mode;
			host.Load(200);

			// The interval is y 30..50; the symbol's upper half is green, a cell is 8 high.
			Bitmap bitmap = host.Draw();
			Assert.Equal(Color.Lime.ToArgb(), Host.Pixel(bitmap, 25, 32).ToArgb());
			Assert.Equal(at6, Host.Pixel(bitmap, 25, 36).ToArgb() == Color.Lime.ToArgb());
			Assert.Equal(at9, Host.Pixel(bitmap, 25, 39).ToArgb() == Color.Lime.ToArgb());
		}

		[Fact]
		public void SymbolGroupsLoadFromAdditionalData()
		{
			Host host = new Host();
			Template well = host.AddWell("A", 1000, 1100);
			well.CurrentHeaderHeight = 0;
			host.Answers["lith A"] = Host.Table("depth,yxdm,hyjb,kd,ysdm,CURRGB",
				1000.0, "101", "2", 10.0, "红色", "",
				1010.0, "101", "2", 10.0, "红色", "");
			host.Answers["explain A"] = Host.Table("qsjs,zzjs,jsjg", 1010.0, 1020.0, "油层");
			host.AddColumn(well, new LithColumn(20), "lith", "lith {0}", "depth");
			ExplainColumn explain = host.AddColumn(well, new ExplainColumn(20), "explain", "explain {0}", "qsjs");
			host.Answers["oilgas A"] = Host.Table("qsjs,zzjs,xsdm", 1010.0, 1020.0, "5");
			host.AddColumn(well, new OilGasDisplay(20), "oilgas", "oilgas {0}", "qsjs");
			host.Load(200);

			Assert.Equal(3, host.Queries.FindAll(q => q == "symbols").Count);
			Assert.Equal("油层", ((CsSymbolLibrary.CsSymbol)Assert.Single(explain.SelSymbolAl)).ID);
			// Lithology 101 is a blue band 0.8 high in the middle of each of five 4 mm rows; the
			// oil-gas show at x 55..75 is a magenta cell 8 high from y 30.
			Bitmap bitmap = host.Draw();
			Assert.Equal(Color.Blue.ToArgb(), Host.Pixel(bitmap, 25, 12).ToArgb());
			Assert.Equal(Color.Magenta.ToArgb(), Host.Pixel(bitmap, 65, 33).ToArgb());
		}
	}
}
