namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Knows which pages and which parts of them are in view at the scroll offsets and zoom, and which page is current;
    /// asks the document view for the page views and their contents, and asks the scroll views to go to a page.
    /// </summary>
    internal class ViewportManager : INotifyPropertyChanged
    {
        #region Fields

        /// <summary>The most pixels a page is rendered whole with; a larger zoomed page is rendered by the part in view.</summary>
        private const double MaxWholePagePixels = 2048 * 2048;

        private int currentPageNumber;

        private double viewportWidth;

        private double viewportHeight;

        #endregion

        #region Events

        /// <summary>Occurs when the current page changes.</summary>
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>Occurs when the pages in view change; the document view makes their views.</summary>
        internal event EventHandler<PagesChangedEventArgs>? PagesRequested;

        /// <summary>Occurs when the scroll settled; the document view renders the pages in view.</summary>
        internal event EventHandler? PageContentsRequested;

        /// <summary>Occurs when the scroll settled; pages rendered by their part in view render that part.</summary>
        internal event EventHandler? ViewportChanged;

        /// <summary>Occurs when the content scrolled.</summary>
        internal event EventHandler? ScrollChanged;

        /// <summary>Occurs when a zoom starts.</summary>
        internal event EventHandler? ZoomStarted;

        /// <summary>Occurs when the zoom factor changes during a zoom.</summary>
        internal event EventHandler? ZoomChanged;

        /// <summary>Occurs when a zoom ends.</summary>
        internal event EventHandler? ZoomEnded;

        /// <summary>Occurs when the continuous scroll view must scroll to <see cref="HorizontalOffset"/> and <see cref="VerticalOffset"/>.</summary>
        internal event EventHandler? ScrollRequested;

        /// <summary>Occurs when the scroll view of the current single page must scroll to the offsets.</summary>
        internal event EventHandler? SinglePageScrollRequested;

        /// <summary>Occurs when scrolling by input must stop (while text is selected by dragging).</summary>
        internal event EventHandler? PauseScrollRequested;

        /// <summary>Occurs when scrolling by input may go on.</summary>
        internal event EventHandler? ResumeScrollRequested;

        #endregion

        #region Properties

        /// <summary>Gets or sets the number (from 1) of the current page; 0 without a document.</summary>
        internal int CurrentPageNumber
        {
            get => this.currentPageNumber;
            set
            {
                // Raises PropertyChanged only when the value really changes.
                if (this.currentPageNumber != value)
                {
                    this.currentPageNumber = value;
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.CurrentPageNumber)));
                }
            }
        }

        /// <summary>Gets the number (from 1) of the first page in view; 0 when none is.</summary>
        internal int StartingPageNumber { get; private set; }

        /// <summary>Gets or sets the number of pages.</summary>
        internal int PageCount { get; set; }

        /// <summary>Gets the zoom factor.</summary>
        internal double ZoomFactor { get; private set; } = 1;

        /// <summary>Gets the horizontal scroll offset, in zoomed units.</summary>
        internal double HorizontalOffset { get; private set; }

        /// <summary>Gets the vertical scroll offset, in zoomed units.</summary>
        internal double VerticalOffset { get; private set; }

        /// <summary>Gets or sets a value indicating whether one page shows at a time.</summary>
        internal bool IsSinglePageView { get; set; }

        /// <summary>Gets or sets the bounds of the pages laid out one after another, unzoomed, by page index.</summary>
        internal Dictionary<int, Rect>? PagesBoundsInfo { get; set; }

        /// <summary>Gets the part in view of each page in view, unzoomed: x from the document's left edge, y from the page's top edge.</summary>
        internal Dictionary<int, Rect>? CurrentViewportInfo { get; private set; }

        #endregion

        #region Methods

        /// <summary>Takes the offsets and viewport of a scroll by input; the current page follows the scroll.</summary>
        internal void UpdateScrollData(double x, double y, double viewportWidth, double viewportHeight, bool isIntermediate, bool isVerticallyIncreased)
        {
            this.Update(x, y, viewportWidth, viewportHeight);
            // Must run after Update, because it reads the CurrentViewportInfo that Update fills
            // in.
            this.UpdateCurrentPage();
            // While a scroll is still moving, only the page views are asked for; contents and
            // viewport rendering wait until it settles.
            this.RequestPages(!isIntermediate);
        }

        /// <summary>Takes the offsets and viewport of a scroll the manager asked for; the current page stays the one asked for.</summary>
        internal void SetScrollData(double x, double y, double viewportWidth, double viewportHeight)
        {
            this.Update(x, y, viewportWidth, viewportHeight);
            // The current page is left alone, so the page that was asked for stays current even
            // when another page has more area in view.
            this.RequestPages(true);
        }

        /// <summary>Takes the offsets of the current single page's scroll view.</summary>
        internal void SetScrollDataForSinglePageView(double x, double y)
        {
            // The single page scroll view reports only offsets, so the last viewport size is used
            // again.
            this.Update(x, y, this.viewportWidth, this.viewportHeight);
            this.RequestPages(true);
        }

        /// <summary>Takes a new zoom factor.</summary>
        internal void UpdateZoomData(double zoomFactor)
        {
            this.ZoomFactor = zoomFactor;
        }

        /// <summary>Goes to the top of a page (by index from 0); an index out of range is refused.</summary>
        internal void GoToPage(int pageIndex)
        {
            // An unknown index raises no event and leaves the offsets as they are.
            if (this.PagesBoundsInfo == null || !this.PagesBoundsInfo.ContainsKey(pageIndex))
            {
                return;
            }

            this.CurrentPageNumber = pageIndex + 1;
            if (this.IsSinglePageView)
            {
                // The single page scroll view holds only this page, so its top left is at 0,0.
                this.HorizontalOffset = 0;
                this.VerticalOffset = 0;
                this.SinglePageScrollRequested?.Invoke(this, EventArgs.Empty);
                return;
            }

            // The page's top is scaled by the zoom and then shifted by the centring margin. A page
            // at Y 1600 at zoom 1.5 with no margin gives 2400.
            this.VerticalOffset = this.GetContentTop() + (this.PagesBoundsInfo[pageIndex].Y * this.ZoomFactor);
            this.ScrollRequested?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Goes to a page and scrolls a rectangle of it (in page units from its top left) into view at the given place.</summary>
        internal void GoToPageAndBounds(int pageIndex, Rect bounds, DisplayPosition displayPosition)
        {
            if (this.PagesBoundsInfo == null || !this.PagesBoundsInfo.ContainsKey(pageIndex))
            {
                return;
            }

            this.CurrentPageNumber = pageIndex + 1;
            Rect page = this.PagesBoundsInfo[pageIndex];
            double pageLeft = this.IsSinglePageView ? 0 : page.X;
            double pageTop = this.IsSinglePageView ? 0 : page.Y;
            double top = this.GetContentTop() + ((pageTop + bounds.Y) * this.ZoomFactor);
            double left = this.GetContentLeft() + ((pageLeft + bounds.X) * this.ZoomFactor);
            double height = bounds.Height * this.ZoomFactor;
            double width = bounds.Width * this.ZoomFactor;
            switch (displayPosition)
            {
                case DisplayPosition.Start:
                    this.VerticalOffset = top;
                    break;
                case DisplayPosition.Center:
                    // Lines up the middle of the rectangle with the middle of the viewport. A top
                    // of 1000, a height of 200 and a viewport 800 high give 700.
                    this.VerticalOffset = top + (height / 2) - (this.viewportHeight / 2);
                    break;
                default:
                    // Scrolls as little as possible: the offset only moves when the rectangle
                    // sticks out above or below the viewport.
                    if (top < this.VerticalOffset)
                    {
                        this.VerticalOffset = top;
                    }
                    else if (top + height > this.VerticalOffset + this.viewportHeight)
                    {
                        this.VerticalOffset = top + height - this.viewportHeight;
                    }

                    break;
            }

            // Horizontally, the rectangle is centred only when it isn't already wholly in view.
            if (left < this.HorizontalOffset || left + width > this.HorizontalOffset + this.viewportWidth)
            {
                this.HorizontalOffset = left + (width / 2) - (this.viewportWidth / 2);
            }

            // Centring near the start of the document can give a negative offset; it is clamped to
            // 0.
            this.VerticalOffset = Math.Max(0, this.VerticalOffset);
            this.HorizontalOffset = Math.Max(0, this.HorizontalOffset);
            this.CurrentPageNumber = pageIndex + 1;
            if (this.IsSinglePageView)
            {
                this.SinglePageScrollRequested?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                this.ScrollRequested?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Gets whether a rectangle of a page (in page units from its top left) is wholly in view.</summary>
        internal bool IsRectInsideViewport(Rect bounds, int pageIndex)
        {
            if (this.CurrentViewportInfo == null || this.PagesBoundsInfo == null || !this.CurrentViewportInfo.TryGetValue(pageIndex, out Rect visible))
            {
                return false;
            }

            // Only x is moved into document units, so the rectangle matches the stored viewport
            // info, whose y is relative to the page.
            Rect rect = new Rect(this.PagesBoundsInfo[pageIndex].X + bounds.X, bounds.Y, bounds.Width, bounds.Height);
            // Both rectangles are axis aligned, so having both corners inside means the whole
            // rectangle is inside.
            return visible.Contains(rect.Location) && visible.Contains(new Point(rect.Right, rect.Bottom));
        }

        /// <summary>Gets whether a page, rendered whole at the zoom, would take too many pixels, so it is rendered by its part in view.</summary>
        internal bool IsViewportRenderingRequired(int pageIndex)
        {
            if (this.PagesBoundsInfo == null || !this.PagesBoundsInfo.TryGetValue(pageIndex, out Rect page))
            {
                return false;
            }

            // Compares the zoomed pixel count with 2048 * 2048 = 4,194,304. A 612 x 792 page at
            // zoom 4 gives about 7.76 million pixels, so it is rendered by the part in view; at
            // zoom 2 it gives about 1.94 million, so it is rendered whole.
            return page.Width * page.Height * this.ZoomFactor * this.ZoomFactor > MaxWholePagePixels;
        }

        /// <summary>Gets the part in view of each page in view.</summary>
        internal Dictionary<int, Rect> GetViewPortInfo()
        {
            // Never returns null; it returns the stored dictionary itself, not a copy.
            return this.CurrentViewportInfo ?? new Dictionary<int, Rect>();
        }

        /// <summary>Asks the scroll views to stop scrolling by input.</summary>
        internal void RequestToPauseScroll()
        {
            this.PauseScrollRequested?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Lets the scroll views scroll by input again.</summary>
        internal void RequestToResumeScroll()
        {
            this.ResumeScrollRequested?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Raises <see cref="ScrollChanged"/>.</summary>
        internal void InvokeScrollChanged()
        {
            this.ScrollChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Raises <see cref="ZoomStarted"/>.</summary>
        internal void InvokeZoomStarted()
        {
            this.ZoomStarted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Raises <see cref="ZoomChanged"/>.</summary>
        internal void InvokeZoomChanged()
        {
            this.ZoomChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Raises <see cref="ZoomEnded"/>.</summary>
        internal void InvokeZoomEnded()
        {
            this.ZoomEnded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Forgets the document.</summary>
        internal void Unload()
        {
            this.PagesBoundsInfo = null;
            this.CurrentViewportInfo = null;
            this.PageCount = 0;
            this.StartingPageNumber = 0;
            this.HorizontalOffset = 0;
            this.VerticalOffset = 0;
            this.ZoomFactor = 1;
            // Set last, so PropertyChanged listeners see the rest of the state already reset.
            this.CurrentPageNumber = 0;
        }

        /// <summary>Stores the offsets and viewport and works out the part of each page in view.</summary>
        private void Update(double x, double y, double viewportWidth, double viewportHeight)
        {
            this.HorizontalOffset = x;
            this.VerticalOffset = y;
            this.viewportWidth = viewportWidth;
            this.viewportHeight = viewportHeight;
            // A zoom of 0 or less would divide by zero below. Clearing the info here means
            // RequestPages raises no events.
            if (this.PagesBoundsInfo == null || this.PagesBoundsInfo.Count == 0 || this.ZoomFactor <= 0)
            {
                this.CurrentViewportInfo = null;
                this.StartingPageNumber = 0;
                return;
            }

            // Turns the zoomed scroll offsets into unzoomed document units by taking off the
            // centring margin and dividing by the zoom. For example, y 1200 with no margin at zoom
            // 2 and a viewport 800 high gives a visible band from 600 to 1000.
            var visible = new Rect((x - this.GetContentLeft()) / this.ZoomFactor, (y - this.GetContentTop()) / this.ZoomFactor, viewportWidth / this.ZoomFactor, viewportHeight / this.ZoomFactor);
            var info = new Dictionary<int, Rect>();
            // Single page view only has the current page, placed at the origin; Math.Max keeps
            // index 0 when the current page number is still 0.
            IEnumerable<int> pages = this.IsSinglePageView ? new[] { Math.Max(0, this.CurrentPageNumber - 1) } : this.PagesBoundsInfo.Keys.OrderBy(index => index);
            foreach (int index in pages)
            {
                if (!this.PagesBoundsInfo.TryGetValue(index, out Rect page))
                {
                    continue;
                }

                // In single page view the page sits at 0,0 in its own scroll view, so its place in
                // the layout is ignored here.
                double pageLeft = this.IsSinglePageView ? 0 : page.X;
                double pageTop = this.IsSinglePageView ? 0 : page.Y;
                Rect region = Rect.Intersect(visible, new Rect(pageLeft, pageTop, page.Width, page.Height));
                // Intersecting rectangles that don't overlap gives an empty rect, so pages that
                // only touch the viewport's edge are not counted as in view.
                if (region.Width > 0 && region.Height > 0)
                {
                    // The stored x is put back into document units by adding page.X, while y stays
                    // relative to the page's top. For a page at X 20, Y 1000 and a region starting
                    // at Y 1100, this stores Y 100.
                    info[index] = new Rect(region.X - pageLeft + page.X, region.Y - pageTop, region.Width, region.Height);
                }
            }

            this.CurrentViewportInfo = info;
            this.StartingPageNumber = info.Count > 0 ? info.Keys.Min() + 1 : 0;
        }

        /// <summary>Makes the page with the most area in view current; at the end of the document the last page in view is current.</summary>
        private void UpdateCurrentPage()
        {
            // In single page view the current page is only changed by going to a page, never by
            // scrolling.
            if (this.IsSinglePageView || this.CurrentViewportInfo == null || this.CurrentViewportInfo.Count == 0)
            {
                return;
            }

            double extentHeight = this.GetDocumentHeight() * this.ZoomFactor;
            // The 1 pixel of slack allows for rounding at the end of the extent. VerticalOffset >
            // 0 leaves out a document that fits wholly in view, where the page with the largest
            // area stays current. At the end the last page becomes current even if little of it
            // shows.
            bool atEnd = this.VerticalOffset + this.viewportHeight >= extentHeight - 1 && this.VerticalOffset > 0;
            // Pages with equal areas in view go to the lower index.
            int page = atEnd
                ? this.CurrentViewportInfo.Keys.Max()
                : this.CurrentViewportInfo.OrderByDescending(pair => pair.Value.Width * pair.Value.Height).ThenBy(pair => pair.Key).First().Key;
            this.CurrentPageNumber = page + 1;
        }

        /// <summary>Asks for the views of the pages in view, and, when the scroll settled, for their contents.</summary>
        private void RequestPages(bool isSettled)
        {
            if (this.CurrentViewportInfo == null || this.CurrentViewportInfo.Count == 0)
            {
                return;
            }

            // In single page view no page views or contents are asked for; only ViewportChanged is
            // raised.
            if (!this.IsSinglePageView)
            {
                // Page indices are passed in ascending order.
                this.PagesRequested?.Invoke(this, new PagesChangedEventArgs(this.CurrentViewportInfo.Keys.OrderBy(index => index).ToList()));
                if (isSettled)
                {
                    this.PageContentsRequested?.Invoke(this, EventArgs.Empty);
                }
            }

            if (isSettled)
            {
                this.ViewportChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Gets the offset of the content's left edge in the scroll view: the document is centred when narrower than the view.</summary>
        private double GetContentLeft()
        {
            // Gives a margin only when the zoomed document is narrower than the viewport. A
            // viewport 1000 wide and a document 600 wide at zoom 1 give 200.
            return Math.Max(0, (this.viewportWidth - (this.GetDocumentWidth() * this.ZoomFactor)) / 2);
        }

        /// <summary>Gets the offset of the content's top edge in the scroll view: the document is centred when shorter than the view.</summary>
        private double GetContentTop()
        {
            return Math.Max(0, (this.viewportHeight - (this.GetDocumentHeight() * this.ZoomFactor)) / 2);
        }

        /// <summary>Gets the unzoomed width of the document (of the current page in single page view).</summary>
        private double GetDocumentWidth()
        {
            if (this.PagesBoundsInfo == null || this.PagesBoundsInfo.Count == 0)
            {
                return 0;
            }

            // Max of Right gives the furthest right edge, which includes each page's X. If the
            // current page is missing, the whole document's width is used even in single page
            // view.
            return this.IsSinglePageView && this.PagesBoundsInfo.TryGetValue(this.CurrentPageNumber - 1, out Rect page) ? page.Width : this.PagesBoundsInfo.Values.Max(bounds => bounds.Right);
        }

        /// <summary>Gets the unzoomed height of the document (of the current page in single page view).</summary>
        private double GetDocumentHeight()
        {
            if (this.PagesBoundsInfo == null || this.PagesBoundsInfo.Count == 0)
            {
                return 0;
            }

            return this.IsSinglePageView && this.PagesBoundsInfo.TryGetValue(this.CurrentPageNumber - 1, out Rect page) ? page.Height : this.PagesBoundsInfo.Values.Max(bounds => bounds.Bottom);
        }

        #endregion
    }
}
