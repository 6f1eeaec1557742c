// Stand-in for Syncfusion.Maui.Core.Internals' scroll event data (the maker's scroll view).
namespace Syncfusion.Maui.Core.Internals
{
    /// <summary>Event data of a scroll.</summary>
    public class ScrollChangedEventArgs : EventArgs
    {
        public ScrollChangedEventArgs(double scrollX, double scrollY)
            : this(scrollX, scrollY, 0, 0)
        {
        }

        public ScrollChangedEventArgs(double scrollX, double scrollY, double horizontalChange, double verticalChange)
        {
            this.ScrollX = scrollX;
            this.ScrollY = scrollY;
            this.HorizontalChange = horizontalChange;
            this.VerticalChange = verticalChange;
        }

        /// <summary>Gets the horizontal scroll offset.</summary>
        public double ScrollX { get; }

        /// <summary>Gets the vertical scroll offset.</summary>
        public double ScrollY { get; }

        /// <summary>Gets how far the horizontal offset moved.</summary>
        public double HorizontalChange { get; }

        /// <summary>Gets how far the vertical offset moved.</summary>
        public double VerticalChange { get; }
    }
}
