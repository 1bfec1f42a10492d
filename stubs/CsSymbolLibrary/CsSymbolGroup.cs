// Stand-in for the maker's symbol library CsSymbolLibrary, which can't be had here. It holds
// only the members that GeoGraphLibrary.Comparison calls, and reads symbol groups from its own
// plain UTF-8 text format, one item a line (numbers with '.', colours as names or #RRGGBB):
//
//   group <ID> <kind>                         kind: lith, oil, explain or oilgas
//   symbol <ID> <width> <height> <0|1>        canvas size and the horizontal-interval-equal flag
//   line <x1> <y1> <x2> <y2> <colour>         an entity of the last symbol, in canvas units
//   rect <x> <y> <width> <height> <colour>    a filled rectangle of the last symbol
//
// Blank lines and lines starting with '#' are skipped.
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Text;
using CsSymbolLibrary.Style;

namespace CsSymbolLibrary
{
	public class CsSymbolGroup
	{
		private ArrayList groups = new ArrayList();

		private class Group
		{
			public string ID;
			public string Kind;
			public ArrayList Symbols = new ArrayList();
		}

		public void Deserialize(byte[] data, object context)
		{
			ClearAll();
			Group group = null;
			CsSymbol symbol = null;
			foreach (string text in Encoding.UTF8.GetString(data).Split('\n'))
			{
				string line = text.Trim();
				if (line == "" || line.StartsWith("#"))
				{
					continue;
				}
				string[] p = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				switch (p[0])
				{
					case "group":
						group = new Group();
						group.ID = p[1];
						group.Kind = p[2];
						groups.Add(group);
						break;
					case "symbol":
						symbol = new CsSymbol();
						symbol.ID = p[1];
						symbol.CanvasSize = new SizeF(Number(p[2]), Number(p[3]));
						symbol.HorizontalIntervalEqual = p[4] == "1";
						group.Symbols.Add(symbol);
						break;
					case "line":
					case "rect":
						symbol.Entities.Add(new CsEntity(p[0] == "rect", Number(p[1]), Number(p[2]),
							Number(p[3]), Number(p[4]), ColorTranslator.FromHtml(p[5])));
						break;
					default:
						throw new FormatException("Unknown symbol line: " + line);
				}
			}
		}

		public void ClearAll()
		{
			groups.Clear();
		}

		public CsSymbol SearchSymbol(string id, ref string parentId)
		{
			return Search("lith", id, ref parentId);
		}

		public CsSymbol SearchOilSymbol(string id)
		{
			string parentId = null;
			return Search("oil", id, ref parentId);
		}

		public CsSymbol SearchExplainSymbol(string id)
		{
			string parentId = null;
			return Search("explain", id, ref parentId);
		}

		public CsSymbol SearchOilGasSymbol(string id)
		{
			string parentId = null;
			return Search("oilgas", id, ref parentId);
		}

		private CsSymbol Search(string kind, string id, ref string parentId)
		{
			foreach (Group group in groups)
			{
				if (group.Kind != kind)
				{
					continue;
				}
				foreach (CsSymbol symbol in group.Symbols)
				{
					if (string.Compare(symbol.ID, id, true, CultureInfo.InvariantCulture) == 0)
					{
						parentId = group.ID;
						return symbol;
					}
				}
			}
			return null;
		}

		private static float Number(string s)
		{
			return float.Parse(s, CultureInfo.InvariantCulture);
		}
	}
}
