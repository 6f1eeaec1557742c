// Stand-in for Syncfusion.Maui.Core.Internals' long-press detection (the maker's input layer): the host calls the listener
// when a pointer stays pressed on a view, as a platform would.
namespace Syncfusion.Maui.Core.Internals
{
    /// <summary>Receives long presses.</summary>
    public interface ILongPressGestureListener : IGestureListener
    {
        /// <summary>Called on a long press.</summary>
        void OnLongPress(LongPressEventArgs e);
    }
}
