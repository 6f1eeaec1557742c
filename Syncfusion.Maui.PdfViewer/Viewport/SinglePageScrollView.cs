namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The scroll view of one page in the single page layout; it scrolls and zooms that page alone.</summary>
    internal class SinglePageScrollView : SfInteractiveScrollViewExt
    {
        /// <summary>Initializes a new instance of the <see cref="SinglePageScrollView"/> class.</summary>
        internal SinglePageScrollView(double minZoomFactor, double maxZoomFactor)
        {
            // The zoom limits are fixed here; the container passes the same pair to all three of
            // its scroll views.
            this.MinZoomFactor = minZoomFactor;
            this.MaxZoomFactor = maxZoomFactor;
        }

        /// <summary>Gets or sets the index (from 0) of the page shown; -1 when none.</summary>
        internal int PageIndex { get; set; } = -1;

        /// <summary>Gets the viewport manager the view reports its scroll to.</summary>
        internal ViewportManager? ViewportManager { get; private set; }

        /// <summary>Hands the view the viewport manager.</summary>
        internal new void AssignViewportManager(ViewportManager? viewportManager)
        {
            this.ViewportManager = viewportManager;
            // The property takes a null manager too, but the base is only ever called with a
            // non-null one.
            if (viewportManager != null)
            {
                base.AssignViewportManager(viewportManager);
            }
        }

        /// <summary>Scrolls the page to the offsets.</summary>
        internal Task ScrollByAsync(double x, double y, bool animated)
        {
            return this.ScrollToAsync(x, y, animated);
        }
    }
}
