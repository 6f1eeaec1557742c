// Stand-in for Syncfusion.Maui.Core.Internals' scroll event data (the maker's scroll view).
namespace Syncfusion.Maui.Core.Internals
{
    /// <summary>Event data of a scroll.</summary>
    public class ScrollChangedEventArgs : EventArgs
    {
        public ScrollChangedEventArgs(double scrollX, double scrollY)
        {
            this.ScrollX = scrollX;
            this.ScrollY = scrollY;
        }

        /// <summary>Gets the horizontal scroll offset.</summary>
        public double ScrollX { get; }

        /// <summary>Gets the vertical scroll offset.</summary>
        public double ScrollY { get; }
    }
}
