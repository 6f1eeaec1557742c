namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Event data of a tap on the viewer: the point in the view and on the page.</summary>
    public class GestureEventArgs : EventArgs
    {
        /// <summary>Gets the tapped point relative to the view.</summary>
        public Point Position { get; internal set; }

        /// <summary>Gets the tapped point on the page, in PDF points from the page's top left corner.</summary>
        public Syncfusion.Drawing.PointF PagePosition { get; internal set; }

        /// <summary>Gets the number of the tapped page, or 0 outside the pages.</summary>
        public int PageNumber { get; internal set; }
    }
}
