using Syncfusion.Maui.PdfViewer;

namespace Tests
{
    /// <summary>The rules the viewer's scrolling and paging rest on: which pages are in view, which is current, where a page is and when a page renders by parts.</summary>
    public class ViewportManagerTests
    {
        #region Tests

        /// <summary>The pages crossed by the viewport are requested with the part of each in view; the one with the most area in view is current.</summary>
        [Fact]
        public void UpdateScrollData_RequestsThePagesInViewAndMakesTheLargestCurrent()
        {
            ViewportManager manager = MakeManager();
            List<int>? requested = null;
            manager.PagesRequested += (s, e) => requested = new List<int>(e.CurrentPages);

            // The viewport covers 700 to 1000. That crosses page index 1 (404–804, so 104 in view)
            // and page index 2 (808–1208, so 192 in view).
            manager.UpdateScrollData(0, 700, 400, 300, false, true);

            // Requested pages are zero-based indexes; CurrentPageNumber is one-based.
            Assert.Equal(new List<int> { 1, 2 }, requested);
            // The part of index 1 in view starts at 700 - 404 = 296 within the page and is 804 -
            // 700 = 104 high.
            Assert.Equal(new Rect(0, 296, 400, 104), manager.GetViewPortInfo()[1]);
            // Index 2 shows 192 against 104, so page number 3 is current.
            Assert.Equal(3, manager.CurrentPageNumber);
        }

        /// <summary>At the zoom, the viewport covers less of the pages; at the end of the document the last page is current though another shows more.</summary>
        [Fact]
        public void UpdateScrollData_ZoomedAndAtTheEnd()
        {
            ViewportManager manager = MakeManager();
            // Offsets and the viewport are in zoomed units. At zoom 2 they halve in page units.
            manager.UpdateZoomData(2);

            manager.UpdateScrollData(0, 600, 400, 300, false, true);
            Rect zoomed = manager.GetViewPortInfo()[0];
            // The document is 1208 * 2 = 2416 high at zoom 2. This offset puts the viewport's
            // bottom at its end.
            manager.UpdateScrollData(0, (1208 * 2) - 300, 400, 300, false, true);

            // Offset 600 / 2 = 300, and the viewport is 400 / 2 = 200 wide and 300 / 2 = 150 high.
            // Page 0 ends at 400, so only 100 of it is in view.
            Assert.Equal(new Rect(0, 300, 200, 100), zoomed);
            Assert.Equal(3, manager.CurrentPageNumber);
        }

        /// <summary>Going to a page scrolls to its top at the zoom; a page out of range is refused.</summary>
        [Fact]
        public void GoToPage_ScrollsToThePageTopAndRefusesOutOfRange()
        {
            ViewportManager manager = MakeManager();
            manager.UpdateZoomData(2);
            int scrolls = 0;
            manager.ScrollRequested += (s, e) => scrolls++;

            // Takes a zero-based index. Index 1 has its top at 404, which is 808 at zoom 2.
            manager.GoToPage(1);
            // Index 3 is past the last of three pages, so no scroll is raised.
            manager.GoToPage(3);

            Assert.Equal(1, scrolls);
            Assert.Equal(808, manager.VerticalOffset);
            Assert.Equal(2, manager.CurrentPageNumber);
        }

        /// <summary>A page renders by the part in view only when it would take more than 2048 x 2048 pixels whole.</summary>
        [Fact]
        public void IsViewportRenderingRequired_WhenThePageIsTooLargeAtTheZoom()
        {
            ViewportManager manager = MakeManager();
            // At zoom 5 the 400 page is 2000, within 2048. At zoom 6 it is 2400, which is over.
            manager.UpdateZoomData(5);
            bool atFive = manager.IsViewportRenderingRequired(0);
            manager.UpdateZoomData(6);

            Assert.False(atFive);
            Assert.True(manager.IsViewportRenderingRequired(0));
        }

        #endregion

        #region Helpers

        /// <summary>Makes a manager of three pages 400 x 400 with 4 between them.</summary>
        private static ViewportManager MakeManager()
        {
            // Pages start at 0, 404 and 808, with a gap of 4. The document is 1208 high.
            return new ViewportManager
            {
                PageCount = 3,
                PagesBoundsInfo = new Dictionary<int, Rect>
                {
                    { 0, new Rect(0, 0, 400, 400) },
                    { 1, new Rect(0, 404, 400, 400) },
                    { 2, new Rect(0, 808, 400, 400) },
                },
            };
        }

        #endregion
    }
}
