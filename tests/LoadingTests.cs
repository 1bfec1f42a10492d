/*
 * Tests how ResetColumnSourceTable turns each column's SqlFormatString into queries through the
 * well's RetrieveDataTable and hands the tables out. The tests check the exact query texts and
 * their order. Host records each query in Queries and answers from Answers.
 */
using System.Data;
using GeoGraphLibrary.Comparison;
using Xunit;

namespace GeoGraphLibrary.Comparison.Tests
{
	public class LoadingTests
	{
		/// <summary>
		/// The curve query takes the field list, the JH and the start and end depths, in that
		/// order.
		/// </summary>
		private const string CurveSql = "curve {0} {1} {2} {3}";

		[Fact]
		public void WellsLoadTheirColumnsThroughRetrieveDataTable()
		{
			Host host = new Host();
			Template well = host.AddWell("A", 1000, 1100);
			// A single query serves both curve columns: their fields join in column order as GR,
			// SP, RT, with the repeated GR listed once.
			host.Answers["curve GR,SP,RT A 1000 1100"] = Host.Table("depth,GR,SP,RT", 1000.0, 50.0, 1.0, 10.0);
			host.Answers["lith A"] = Host.Table("depth,yxdm,hyjb,kd,ysdm,CURRGB", 1000.0, "101", "2", 10.0, "红色", "");
			CurveColumn first = host.AddColumn(well, new CurveColumn(40), "curve", CurveSql, "depth");
			Host.AddCurve(first, "GR");
			Host.AddCurve(first, "SP");
			CurveColumn second = host.AddColumn(well, new CurveColumn(40), "curve", CurveSql, "depth");
			Host.AddCurve(second, "RT");
			Host.AddCurve(second, "GR");
			LithColumn lith = host.AddColumn(well, new LithColumn(20), "lith", "lith {0}", "depth");

			well.ResetColumnSourceTable();
			// The order is the shared curve query, then lithology, then a single symbol query.
			Assert.Equal(new[] { "curve GR,SP,RT A 1000 1100", "lith A", "symbols" }, host.Queries);
			Assert.Same(first.Table, second.Table);
			// The VScaleFieldName depth becomes the table's primary key.
			Assert.Equal("depth", first.Table.PrimaryKey[0].ColumnName);
			Assert.Equal("101", lith.Table.Rows[0]["yxdm"]);

			host.Queries.Clear();
			// Naming a column reloads only the columns with that name, plus the symbol query.
			well.ResetColumnSourceTable("lith");
			Assert.Equal(new[] { "lith A", "symbols" }, host.Queries);
		}

		[Fact]
		public void MultiSourceCurvesPrefixTheirFields()
		{
			Host host = new Host();
			Template well = host.AddWell("A", 1000, 1100);
			CurveColumn column = host.AddColumn(well, new CurveColumn(40), "curve", CurveSql, "depth");
			column.MultiSource = true;
			Host.AddCurve(column, "GR");
			Host.AddCurve(column, "SP");

			well.ResetColumnSourceTable();
			// With MultiSource each field gets the "a." prefix.
			Assert.Equal(new[] { "curve a.GR,a.SP A 1000 1100" }, host.Queries);
		}

		[Fact]
		public void ColumnsWithoutSqlOrWellNameGetNoTable()
		{
			Host host = new Host();
			Template well = host.AddWell("A", 1000, 1100);
			ColumnBase noSql = host.AddColumn(well, new StratumColumn(10), "none", "", "depth");
			Template unnamed = host.AddWell(null, 1000, 1100);
			ColumnBase noWell = host.AddColumn(unnamed, new StratumColumn(10), "strata", "strata {0}", "depth");

			well.ResetColumnSourceTable();
			unnamed.ResetColumnSourceTable();
			Assert.Null(noSql.Table);
			Assert.Null(noWell.Table);
			// A column with empty SQL, or a well with a null JH, makes no query and keeps a null
			// table.
			Assert.Empty(host.Queries);
		}

		[Fact]
		public void SameNamedColumnsShareTheFirstOnesTable()
		{
			Host host = new Host();
			host.Answers["strata A"] = Host.Table("depth", 1000.0);
			Template well = host.AddWell("A", 1000, 1100);
			ColumnBase first = host.AddColumn(well, new StratumColumn(10), "strata", "strata {0}", "depth");
			ColumnBase second = host.AddColumn(well, new StratumColumn(10), "strata", "strata {0}", "depth");

			well.ResetColumnSourceTable();
			// One query serves both same-named columns, and the second column gets the first one's
			// table.
			Assert.Single(host.Queries);
			Assert.NotNull(first.Table);
			Assert.Same(first.Table, second.Table);
		}
	}
}
