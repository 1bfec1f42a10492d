/*
 * Tests that, once loaded, explanation and oil-gas columns list the symbols their rows' codes
 * refer to, each code once.
 */
using System.Linq;
using CsSymbolLibrary;
using GeoGraphLibrary.Comparison;
using Xunit;

namespace GeoGraphLibrary.Comparison.Tests
{
	public class LegendTests
	{
		[Fact]
		public void ColumnsListTheSymbolsTheirRowsUse()
		{
			Host host = new Host();
			Template well = host.AddWell("A", 1000, 1100);
			host.Answers["explain A"] = Host.Table("qsjs,zzjs,jsjg",
				1010.0, 1020.0, "油层", 1030.0, 1040.0, "油层", 1050.0, 1060.0, "水层");
			host.Answers["oilgas A"] = Host.Table("qsjs,zzjs,xsdm", 1010.0, 1020.0, "5");
			ExplainColumn explain = host.AddColumn(well, new ExplainColumn(20), "explain", "explain {0}", "qsjs");
			OilGasDisplay oilGas = host.AddColumn(well, new OilGasDisplay(20), "oilgas", "oilgas {0}", "qsjs");
			host.Load(200);

			// A code with no symbol is listed once as null, a repeated one once.
			Assert.Equal(new string[] { "油层", null }, explain.SelSymbolAl.ToArray(typeof(CsSymbol))
				.Cast<CsSymbol>().Select(s => s == null ? null : s.ID));
			// The only oil-gas row has code 5, so the list holds exactly one symbol, with that ID.
			Assert.Equal("5", ((CsSymbol)Assert.Single(oilGas.SelSymbolAl)).ID);
		}
	}
}
