using GeoGraphLibrary.Comparison;
using Xunit;

namespace GeoGraphLibrary.Comparison.Tests
{
	public class LayoutTests
	{
		[Fact]
		public void LithologyWidthExcludesTheColourStrip()
		{
			LithColumn column = new LithColumn(30);
			column.LithCurveWidth = 20;

			Assert.Equal(20m, column.LithCurveWidth);
			Assert.Equal(24f, column.Width);
		}
	}
}
