// Stand-in for Syncfusion.Maui.Core.Internals' double-tap detection (the maker's input layer): the host calls the
// listener when a view is tapped twice quickly, as a platform would.
namespace Syncfusion.Maui.Core.Internals
{
    /// <summary>Receives double taps.</summary>
    public interface IDoubleTapGestureListener : IGestureListener
    {
        /// <summary>Called on a double tap.</summary>
        void OnDoubleTap(TapEventArgs e);
    }
}
