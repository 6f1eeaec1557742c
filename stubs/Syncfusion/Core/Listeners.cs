// Stand-in for Syncfusion.Maui.Core.Internals' touch and gesture detection (the maker's input layer). A view
// registers its listeners; the host calls the listener interfaces with the input, as a platform would.
using System.Runtime.CompilerServices;

namespace Syncfusion.Maui.Core.Internals
{
    /// <summary>The kind of a pointer event.</summary>
    public enum PointerActions
    {
        Pressed,
        Moved,
        Released,
        Cancelled,
        Exited,
        Entered,
        Hover,
    }

    /// <summary>The device of a pointer event.</summary>
    public enum PointerDeviceType
    {
        Touch,
        Mouse,
        Stylus,
    }

    /// <summary>Event data of a pointer event.</summary>
    public class PointerEventArgs
    {
        public PointerEventArgs(long id, PointerActions action, Point touchPoint)
            : this(id, action, PointerDeviceType.Touch, touchPoint)
        {
        }

        public PointerEventArgs(long id, PointerActions action, PointerDeviceType deviceType, Point touchPoint)
        {
            this.Id = id;
            this.Action = action;
            this.PointerDeviceType = deviceType;
            this.TouchPoint = touchPoint;
        }

        public long Id { get; }

        public PointerActions Action { get; }

        public PointerDeviceType PointerDeviceType { get; }

        public Point TouchPoint { get; }
    }

    /// <summary>Event data of a tap.</summary>
    public class TapEventArgs
    {
        public TapEventArgs(Point touchPoint, int noOfTapCount)
        {
            this.TapPoint = touchPoint;
            this.NoOfTapCount = noOfTapCount;
        }

        public Point TapPoint { get; }

        public int NoOfTapCount { get; }

        /// <summary>Gets the number of taps, under the name that some listeners read.</summary>
        public int TapCount => this.NoOfTapCount;
    }

    /// <summary>Receives pointer events.</summary>
    public interface ITouchListener
    {
        /// <summary>Gets a value indicating whether the listener keeps the touch from the views below.</summary>
        bool IsTouchHandled => false;

        void OnTouch(PointerEventArgs e);

        /// <summary>Called when the mouse wheel turns over the view.</summary>
        void OnScrollWheel(ScrollEventArgs e)
        {
        }
    }

    /// <summary>Receives gestures.</summary>
    public interface IGestureListener
    {
        /// <summary>Gets a value indicating whether a single tap waits until a double tap can no longer follow.</summary>
        bool IsRequiredSingleTapGestureRecognizerToFail => true;
    }

    /// <summary>Receives taps.</summary>
    public interface ITapGestureListener : IGestureListener
    {
        void OnTap(TapEventArgs e);
    }

    /// <summary>Receives double taps.</summary>
    public interface IDoubleTapGestureListener : IGestureListener
    {
        void OnDoubleTap(TapEventArgs e);
    }

    /// <summary>Registers listeners on views.</summary>
    public static class GestureListenerExtension
    {
        internal static readonly ConditionalWeakTable<View, List<object>> Listeners = new ConditionalWeakTable<View, List<object>>();

        /// <summary>Registers a touch listener.</summary>
        public static void AddTouchListener(this View view, ITouchListener listener) => Add(view, listener);

        /// <summary>Removes a touch listener.</summary>
        public static void RemoveTouchListener(this View view, ITouchListener listener) => Listeners.GetOrCreateValue(view).Remove(listener);

        /// <summary>Registers a gesture listener.</summary>
        public static void AddGestureListener(this View view, IGestureListener listener) => Add(view, listener);

        /// <summary>Removes a gesture listener.</summary>
        public static void RemoveGestureListener(this View view, IGestureListener listener) => Listeners.GetOrCreateValue(view).Remove(listener);

        /// <summary>Gets the listeners of a view, for the host that sends input.</summary>
        public static IReadOnlyList<T> GetListeners<T>(this View view) => Listeners.GetOrCreateValue(view).OfType<T>().ToList();

        internal static void Add(View view, object listener)
        {
            List<object> list = Listeners.GetOrCreateValue(view);
            if (!list.Contains(listener))
            {
                list.Add(listener);
            }
        }
    }
}
