// Stand-in for Syncfusion.Maui.ListView' scroll state event data (the maker's list view).
namespace Syncfusion.Maui.ListView
{
    /// <summary>Event data of a change of the scroll state.</summary>
    public class ScrollStateChangedEventArgs : EventArgs
    {
        public ScrollStateChangedEventArgs(ScrollState scrollState)
        {
            this.ScrollState = scrollState;
        }

        /// <summary>Gets the state.</summary>
        public ScrollState ScrollState { get; }
    }
}
