/*
 * Tests printing: BeginPrinting divides the tallest body into pages from the page settings and the
 * reserved title height, and PrepareNextPage scrolls every well on by one page. EndPrinting
 * restores the scroll and the page count. Also tests that saved page settings can be loaded again.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using GeoGraphLibrary.Comparison;
using Xunit;

namespace GeoGraphLibrary.Comparison.Tests
{
	public class PrintingTests
	{
		/// <summary>
		/// Height kept free at the top of each page for the title.
		/// </summary>
		private const float TitleHeight = 10;

		// A well whose body is the given height at Scale 0.5, and a short one beside it.
		private static Host Wells(float bodyHeight)
		{
			Host host = new Host();
			// A depth range of bodyHeight × 0.5 at Scale 0.5 gives a body of bodyHeight, because
			// height is range divided by Scale. B is shorter, so A alone decides the page count.
			host.AddWell("A", 0, bodyHeight * 0.5f);
			host.AddWell("B", 0, 50);
			host.Load(100);
			return host;
		}

		/// <summary>
		/// Page settings are in hundredths of an inch: dividing by 100 gives inches and dividing by
		/// 0.03937 inches per millimetre gives millimetres, so 100 becomes 25.4.
		/// </summary>
		private static float Millimetres(float hundredthsOfInch)
		{
			return hundredthsOfInch / 100f / 0.03937f;
		}

		[Fact]
		public void DiagramPrintsOnThePdfPrinterPageByPage()
		{
			Host host = Wells(500);
			ComparisonTemplate diagram = host.Diagram;
			diagram.PagingOutput = true;
			PrintDocument document = new PrintDocument();
			document.PrintController = new PreviewPrintController();
			int pages = 0, totalPages = 0;
			document.BeginPrint += (s, e) =>
			{
				Assert.True(diagram.BeginPrinting(document.DefaultPageSettings, TitleHeight));
				totalPages = diagram.TotalPages;
			};
			document.PrintPage += (s, e) =>
			{
				e.Graphics.PageUnit = GraphicsUnit.Millimeter;
				diagram.Draw(e.Graphics);
				pages++;
				diagram.PrepareNextPage();
				e.HasMorePages = pages < totalPages;
			};
			document.EndPrint += (s, e) => diagram.EndPrinting();
			document.Print();

			// The 500 body is cut into pages of FirstPageHeight, and the last page takes what
			// remains.
			Assert.Equal(Math.Ceiling(500 / diagram.FirstPageHeight), pages);
			Assert.Equal(pages, totalPages);
			Assert.False(diagram.IsPrinting);
			// After EndPrinting nothing is printing and the well is scrolled back to the top.
			Assert.Equal(0f, diagram.Templates[0].ScrollDistance);

			// A paper from the printer's own list, as a page setup dialog offers it.
			PageSettings settings = document.DefaultPageSettings;
			// The paper comes from the printer's own size list.
			settings.PaperSize = settings.PrinterSettings.PaperSizes[0];
			settings.Landscape = true;
			diagram.SavePageSettings(settings);
			PageSettings loaded = new PageSettings();
			// The saved landscape flag and paper come back in fresh settings.
			Assert.True(diagram.TryLoadPageSettings(loaded));
			Assert.True(loaded.Landscape);
			Assert.Equal(settings.PaperSize.PaperName, loaded.PaperSize.PaperName);
		}

		[Fact]
		public void PagedOutputSplitsTheBodyIntoEqualPages()
		{
			PageSettings settings = new PageSettings();
			// In paged output each page is the page height less the top and bottom margins,
			// converted to millimetres, less the title.
			float page = Millimetres(settings.Bounds.Height - settings.Margins.Top - settings.Margins.Bottom) - TitleHeight;
			// A body of 2.5 pages needs 3 pages, the last one half full.
			Host host = Wells(2.5f * page);
			ComparisonTemplate diagram = host.Diagram;
			diagram.PagingOutput = true;

			Assert.True(diagram.BeginPrinting(settings, TitleHeight));
			Assert.Equal(3, diagram.TotalPages);
			Assert.Equal(page, diagram.FirstPageHeight, 2);
			Assert.Equal(0.5 * page, diagram.LastPageHeight, 2);

			Template well = diagram.Templates[0];
			// Each PrepareNextPage advances the page number and scrolls by one page height; on the
			// last page only half a page of body remains.
			diagram.PrepareNextPage();
			Assert.Equal(2, diagram.CurrentPageNo);
			Assert.Equal(page, well.ScrollDistance, 2);
			diagram.PrepareNextPage();
			Assert.Equal(2 * page, well.ScrollDistance, 2);
			Assert.Equal(0.5 * page, well.CurrentBodyHeight, 2);

			diagram.EndPrinting();
			Assert.Equal(0f, well.ScrollDistance);
			// EndPrinting also puts TotalPages back to 1.
			Assert.Equal(1, diagram.TotalPages);
		}

		[Fact]
		public void ContinuousOutputUsesWholePagesAfterTheFirst()
		{
			PageSettings settings = new PageSettings();
			// In continuous output only the first page loses the top margin and the title; later
			// pages use the whole page height with no margins.
			float first = Millimetres(settings.Bounds.Height - settings.Margins.Top) - TitleHeight;
			float page = Millimetres(settings.Bounds.Height);
			// First page plus 1.5 pages gives 3 pages, with half a page on the last.
			Host host = Wells(first + 1.5f * page);
			ComparisonTemplate diagram = host.Diagram;

			Assert.True(diagram.BeginPrinting(settings, TitleHeight));
			Assert.Equal(3, diagram.TotalPages);
			Assert.Equal(first, diagram.FirstPageHeight, 2);
			Assert.Equal(page, diagram.PageHeight, 2);
			Assert.Equal(0.5 * page, diagram.LastPageHeight, 2);
		}
	}
}
