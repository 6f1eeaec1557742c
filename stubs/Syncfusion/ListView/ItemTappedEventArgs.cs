// Stand-in for Syncfusion.Maui.ListView' tap event data (the maker's list view).
namespace Syncfusion.Maui.ListView
{
    /// <summary>Event data of a tapped item.</summary>
    public class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object dataItem, Point position)
        {
            this.DataItem = dataItem;
            this.Position = position;
        }

        /// <summary>Gets the item.</summary>
        public object DataItem { get; }

        /// <summary>Gets the tapped point in the list.</summary>
        public Point Position { get; }
    }
}
