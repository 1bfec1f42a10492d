/*
 * Checks how a loaded curve column reports values at a depth: the matched row's depth to two
 * decimals plus "m", then each non-null curve, formatted in the current culture.
 */
using GeoGraphLibrary.Comparison;
using Xunit;

namespace GeoGraphLibrary.Comparison.Tests
{
	public class ValueTests
	{
		private static CurveColumn LoadedCurves()
		{
			Host host = new Host();
			Template well = host.AddWell("A", 1000, 1100);
			// The DBNull for SP at 1002 leaves that row reporting only GR.
			host.Answers["curve GR,SP A"] = Host.Table("depth,GR,SP",
				1000.0, 50.0, 1.5, 1002.0, 60.0, System.DBNull.Value, 1004.0, 70.0, 3.5, 1020.0, 80.0, 4.5);
			CurveColumn column = host.AddColumn(well, new CurveColumn(40), "curve", "curve {0} {1}", "depth");
			Host.AddCurve(column, "GR");
			Host.AddCurve(column, "SP");
			host.Load(200);
			return column;
		}

		[Fact]
		public void ValuesAreReadAtADepth()
		{
			CurveColumn column = LoadedCurves();

			Assert.Equal("1000.00m\r\nGR:50\r\nSP:1.5", column.GetValueInfo(1000.6f, 5));
			string info = null;
			Host.InCulture("de-DE", () => info = column.GetValueInfo(1000.6f, 5));
			Assert.Equal("1000,00m\r\nGR:50\r\nSP:1,5", info);
		}

		[Fact]
		public void NearerRowIsReadAndATieGoesToTheRowBelow()
		{
			CurveColumn column = LoadedCurves();

			Assert.Equal("1004.00m\r\nGR:70\r\nSP:3.5", column.GetValueInfo(1003.4f, 5));
			// 1001 is equally far from 1000 and 1002, and the deeper row wins.
			Assert.Equal("1002.00m\r\nGR:60", column.GetValueInfo(1001, 5));
		}

		[Fact]
		public void NothingIsReadAcrossABreakOrTooFarFromARow()
		{
			CurveColumn column = LoadedCurves();

			// 1010 lies in the gap between rows 1004 and 1020 and yields null even with 50.
			Assert.Null(column.GetValueInfo(1010, 50));
			// The depth that read row 1000 with 5 yields null with 1.
			Assert.Null(column.GetValueInfo(1000.6f, 1));
		}
	}
}
