// Stand-in for Syncfusion.Maui.Core.Internals' pinch event data (the maker's input layer).
namespace Syncfusion.Maui.Core.Internals
{
    /// <summary>Event data of a pinch.</summary>
    public class PinchEventArgs
    {
        public PinchEventArgs(GestureStatus status, Point touchPoint, float scale)
        {
            this.Status = status;
            this.TouchPoint = touchPoint;
            this.Scale = scale;
        }

        /// <summary>Gets the stage of the pinch.</summary>
        public GestureStatus Status { get; }

        /// <summary>Gets the point between the fingers, in the view's coordinates.</summary>
        public Point TouchPoint { get; }

        /// <summary>Gets the change of scale since the last pinch event.</summary>
        public float Scale { get; }
    }
}
