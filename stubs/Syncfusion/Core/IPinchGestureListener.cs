// Stand-in for Syncfusion.Maui.Core.Internals' pinch detection (the maker's input layer): the host calls the listener
// with the stages of a two-finger pinch on a view, as a platform would.
namespace Syncfusion.Maui.Core.Internals
{
    /// <summary>Receives pinches.</summary>
    public interface IPinchGestureListener : IGestureListener
    {
        /// <summary>Called at each stage of a pinch.</summary>
        void OnPinch(PinchEventArgs e);
    }
}
