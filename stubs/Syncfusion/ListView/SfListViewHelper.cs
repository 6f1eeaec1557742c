// Stand-in for Syncfusion.Maui.ListView.Helpers (the maker's list view helpers).
namespace Syncfusion.Maui.ListView.Helpers
{
    /// <summary>Reaches the parts of a list view.</summary>
    public static class SfListViewHelper
    {
        /// <summary>Gets the view that holds the item views.</summary>
        public static VisualContainer GetVisualContainer(this SfListView listView) => listView.Container;
    }
}
