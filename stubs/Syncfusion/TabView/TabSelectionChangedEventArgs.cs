// Stand-in for Syncfusion.Maui.TabView' selection event data (the maker's tab view).
namespace Syncfusion.Maui.TabView
{
    /// <summary>Event data of a change of the selected tab.</summary>
    public class TabSelectionChangedEventArgs : EventArgs
    {
        public TabSelectionChangedEventArgs(double oldIndex, double newIndex)
        {
            this.OldIndex = oldIndex;
            this.NewIndex = newIndex;
        }

        /// <summary>Gets the index of the tab selected before.</summary>
        public double OldIndex { get; }

        /// <summary>Gets the index of the selected tab.</summary>
        public double NewIndex { get; }
    }
}
