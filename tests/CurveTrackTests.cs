/*
 * Tests curve-column setup: counting and removing curves, the log values of its range, and the
 * logarithmic tick list, which is read out of the column's serialization data.
 */
using System.Collections;
using System.Runtime.Serialization;
using GeoGraphLibrary.Comparison;
using Xunit;

namespace GeoGraphLibrary.Comparison.Tests
{
	public class CurveTrackTests
	{
		[Fact]
		public void CurveTrackIsConfigured()
		{
			Template well = new Host().AddWell("A", 1000, 1100);
			CurveColumn column = new CurveColumn(40);
			well.Columns.Add(column);
			Curve gr = Host.AddCurve(column, "GR");
			Host.AddCurve(column, "GR");
			Host.AddCurve(column, "SP");

			Assert.Equal(2, column.GetCountOfCurve("GR"));
			// Removal works by object and by index: once gr is removed the list is GR, SP, and
			// index 1 then removes SP.
			column.RemoveCurve(gr);
			column.RemoveCurve(1);
			Assert.Equal(1, column.GetCountOfCurve("GR"));
			Assert.Equal(0, column.GetCountOfCurve("SP"));
			column.PartCount = 4;
			column.LeftValue = 10;
			column.RightValue = 1000;
			// Log base 10 of 10 is 1 and of 1000 is 3.
			Assert.Equal(1f, column.LeftLogValue);
			Assert.Equal(3f, column.RightLogValue);
			column.Clear();
			Assert.Empty(column.Curves);
		}

		[Fact]
		public void LogarithmicTrackSharesItsRangeAndBuildsTicks()
		{
			CurveColumn column = new CurveColumn(40);
			Curve gr = Host.AddCurve(column, "GR");
			column.LeftValue = 35;
			column.RightValue = 500;

			column.CoordinateType = CoordinateType.Logarithmic;
			Assert.Equal(35f, gr.LeftValue);
			Assert.Equal(500f, gr.RightValue);
			// Ticks start at the left value 35, then step by 10 up to 100 and by 100 up to the
			// right value 500.
			Assert.Equal(new float[] { 35, 40, 50, 60, 70, 80, 90, 100, 200, 300, 400, 500 }, LogLineUnits(column));

			column.CoordinateType = CoordinateType.Linear;
			Assert.Empty(LogLineUnits(column));
		}

		private static float[] LogLineUnits(CurveColumn column)
		{
			// LogLineUnits is reachable only through GetObjectData, where it is stored as an
			// ArrayList of floats; a linear column stores it empty.
			SerializationInfo info = new SerializationInfo(typeof(CurveColumn), new FormatterConverter());
			column.GetObjectData(info, new StreamingContext());
			return (float[])((ArrayList)info.GetValue("LogLineUnits", typeof(ArrayList))).ToArray(typeof(float));
		}
	}
}
