/*
 * Tests how a correlation turns depth picks into one interval per well, orders them, and is pruned
 * when its wells go away. Picks builds a correlation from alternating well and depth arguments
 * with end depth 0. Intervals writes it as "JH:start-end" pairs in list order, so every assertion
 * also checks the order.
 */
using GeoGraphLibrary.Comparison;
using Xunit;

namespace GeoGraphLibrary.Comparison.Tests
{
	public class CorrelationTests
	{
		/// <summary>
		/// The arguments must alternate Template and float: an odd count runs past the array, and
		/// an unboxed double would fail the float cast.
		/// </summary>
		private static CsComparsion Picks(params object[] wellsAndDepths)
		{
			CsComparsion comp = new CsComparsion();
			for (int i = 0; i < wellsAndDepths.Length; i += 2)
			{
				comp.compal.Add(new ComparsionInfo((Template)wellsAndDepths[i], (float)wellsAndDepths[i + 1], 0));
			}
			return comp;
		}

		private static string Intervals(CsComparsion comp)
		{
			string s = "";
			foreach (ComparsionInfo info in comp.compal)
			{
				s += info.Template.JH + ":" + info.StartDepth + "-" + info.EndDepth + " ";
			}
			return s.Trim();
		}

		[Fact]
		public void PicksBecomeOneIntervalAWellInWellOrder()
		{
			Host host = new Host();
			Template a = host.AddWell("A", 1000, 1100);
			Template b = host.AddWell("B", 1000, 1100);
			// A's picks 1020, 1005 and 1012 fold into 1005-1020 and B's 1030 and 1010 into
			// 1010-1030. Sort then puts A first because A comes first in the diagram, although B
			// was picked first.
			CsComparsion comp = Picks(b, 1030f, a, 1020f, b, 1010f, a, 1005f, a, 1012f);

			Assert.True(comp.NormalizePoints());
			comp.Sort(host.Diagram.Templates);
			Assert.Equal("A:1005-1020 B:1010-1030", Intervals(comp));

			host.Diagram.CompCollection.Add(comp);
			// With B gone only A is left, too few for a correlation, so the whole correlation
			// leaves the collection.
			host.Diagram.CompCollection.RemoveTemplate(b);
			Assert.Empty(host.Diagram.CompCollection);
		}

		[Fact]
		public void NormalizingNeedsTwoWellsWithAnInterval()
		{
			Host host = new Host();
			Template a = host.AddWell("A", 1000, 1100);
			Template b = host.AddWell("B", 1000, 1100);

			CsComparsion oneWell = Picks(a, 1010f, a, 1020f);
			Assert.False(oneWell.NormalizePoints());
			// A failed normalization leaves the picks as they were.
			Assert.Equal(2, oneWell.compal.Count);
			CsComparsion onePick = Picks(a, 1010f, a, 1020f, b, 1010f);
			Assert.False(onePick.NormalizePoints());
			Assert.Equal(3, onePick.compal.Count);
		}

		[Fact]
		public void RemovedWellsLeaveTheirCorrelations()
		{
			Host host = new Host();
			Template a = host.AddWell("A", 1000, 1100);
			Template b = host.AddWell("B", 1000, 1100);
			Template c = host.AddWell("C", 1000, 1100);
			CsComparsion three = Picks(a, 1010f, a, 1020f, b, 1010f, b, 1020f, c, 1010f, c, 1020f);
			CsComparsion two = Picks(a, 1010f, a, 1020f, b, 1010f, b, 1020f);
			Assert.True(three.NormalizePoints());
			Assert.True(two.NormalizePoints());

			host.Diagram.Templates.Remove(c);
			// Only entries whose well is still in the list survive, so three keeps A and B.
			three.ClearAllFutility(host.Diagram.Templates);
			Assert.Equal("A:1010-1020 B:1010-1020", Intervals(three));
			host.Diagram.Templates.Remove(b);
			two.ClearAllFutility(host.Diagram.Templates);
			Assert.Empty(two.compal);

			host.Diagram.CompCollection.Add(three);
			host.Diagram.CompCollection.Add(Picks(a, 1010f, c, 1010f, b, 1010f));
			// Removing A leaves three with only B, so it goes. The other correlation keeps C and B
			// in pick order, with the end depth 0 because it was never normalized.
			host.Diagram.CompCollection.RemoveTemplate(a);
			Assert.Single(host.Diagram.CompCollection);
			Assert.Equal("C:1010-0 B:1010-0", Intervals(host.Diagram.CompCollection[0]));
		}
	}
}
