// Stand-in for Syncfusion.Maui.Core.Internals' mouse wheel event data (the maker's input layer).
namespace Syncfusion.Maui.Core.Internals
{
    /// <summary>Event data of a turn of the mouse wheel.</summary>
    public class ScrollEventArgs
    {
        public ScrollEventArgs(Point touchPoint, double scrollDelta)
        {
            this.TouchPoint = touchPoint;
            this.ScrollDelta = scrollDelta;
        }

        /// <summary>Gets the pointer's point, in the view's coordinates.</summary>
        public Point TouchPoint { get; }

        /// <summary>Gets how far the wheel turned; a positive value scrolls down.</summary>
        public double ScrollDelta { get; }
    }
}
