// Stand-in for Syncfusion.Maui.Core.Internals' long-press event data (the maker's input layer).
namespace Syncfusion.Maui.Core.Internals
{
    /// <summary>Event data of a long press.</summary>
    public class LongPressEventArgs
    {
        public LongPressEventArgs(Point touchPoint)
        {
            this.TouchPoint = touchPoint;
        }

        /// <summary>Gets the point pressed, in the view's coordinates.</summary>
        public Point TouchPoint { get; }
    }
}
