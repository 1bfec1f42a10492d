/*
 * Tests how curve columns that share a name share one data table, and how the well appends fields
 * to it, removes them, checks them and clears them. LoadedWell builds two "curve" columns of which
 * only the first holds GR and loads them. SP is left answerable so a test can append it.
 */
using System;
using GeoGraphLibrary.Comparison;
using Xunit;

namespace GeoGraphLibrary.Comparison.Tests
{
	public class CurveDataTests
	{
		private static Host LoadedWell(out Template well, out CurveColumn first, out CurveColumn second)
		{
			Host host = new Host();
			well = host.AddWell("A", 1000, 1100);
			// GR is at 1000, 1002 and 1004, while SP has no value at 1002.
			host.Answers["curve GR A"] = Host.Table("depth,GR", 1000.0, 50.0, 1002.0, 60.0, 1004.0, 70.0);
			host.Answers["curve SP A"] = Host.Table("depth,SP", 1000.0, 1.0, 1004.0, 3.0);
			first = host.AddColumn(well, new CurveColumn(40), "curve", "curve {0} {1}", "depth");
			second = host.AddColumn(well, new CurveColumn(40), "curve", "curve {0} {1}", "depth");
			Host.AddCurve(first, "GR");
			well.ResetColumnSourceTable();
			return host;
		}

		[Fact]
		public void CurveDataIsAppendedRemovedAndCleared()
		{
			Template well;
			CurveColumn first, second;
			LoadedWell(out well, out first, out second);

			well.AppendCurveColumnData("curve", "SP");
			Assert.True(well.IsFieldExist("curve", "SP"));
			Assert.Equal(2, well.GetCountOfColumn("curve"));
			well.RemoveField("curve", "SP");
			Assert.False(well.IsFieldExist("curve", "SP"));
			// Removing one field of several keeps the table.
			Assert.NotNull(first.Table);

			// ClearData drops the table of every column with that name, not only the first.
			well.ClearData("curve");
			Assert.Null(first.Table);
			Assert.Null(second.Table);
			well.ResetColumnSourceTable();
			well.ClearAllData();
			Assert.Null(first.Table);
		}

		[Fact]
		public void AppendedFieldFillsTheSharedTableRowByRow()
		{
			Template well;
			CurveColumn first, second;
			LoadedWell(out well, out first, out second);

			well.AppendCurveColumnData("curve", "SP");
			Assert.Same(first.Table, second.Table);
			// The appended field is merged row by row on depth: 1002 has no SP answer, so its cell
			// is DBNull.
			Assert.Equal(new object[] { 1.0, DBNull.Value, 3.0 },
				new object[] { first.Table.Rows[0]["SP"], first.Table.Rows[1]["SP"], first.Table.Rows[2]["SP"] });
		}

		[Fact]
		public void RemovingTheLastFieldDropsTheTable()
		{
			Template well;
			CurveColumn first, second;
			LoadedWell(out well, out first, out second);

			// GR is the table's only curve field, so removing it drops the shared table from both
			// columns.
			well.RemoveField("curve", "GR");
			Assert.Null(first.Table);
			Assert.Null(second.Table);
		}

		[Fact]
		public void FieldIsExclusiveUntilAnotherSameNamedColumnUsesIt()
		{
			Template well;
			CurveColumn first, second;
			LoadedWell(out well, out first, out second);

			// A field is exclusive while no other column of the same name uses it; the second
			// column has no curves yet, so it uses nothing.
			Assert.True(well.IsFieldExclusiveUsed(first, "GR"));
			Assert.False(well.IsFieldExclusiveUsed(second, "GR"));
			Host.AddCurve(second, "GR");
			Assert.False(well.IsFieldExclusiveUsed(first, "GR"));
		}
	}
}
