// Stand-in for Syncfusion.Maui.Core.Internals' zoom event data (the maker's scroll view).
namespace Syncfusion.Maui.Core.Internals
{
    /// <summary>Event data of a zoom.</summary>
    public class ZoomEventArgs : EventArgs
    {
        public ZoomEventArgs(double zoomFactor, Point zoomOrigin)
        {
            this.ZoomFactor = zoomFactor;
            this.ZoomOrigin = zoomOrigin;
        }

        /// <summary>Gets the zoom factor.</summary>
        public double ZoomFactor { get; }

        /// <summary>Gets the point the zoom keeps in place, in the content's coordinates at the zoom before it.</summary>
        public Point ZoomOrigin { get; }
    }
}
