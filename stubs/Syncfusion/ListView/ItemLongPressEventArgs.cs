// Stand-in for Syncfusion.Maui.ListView' long-press event data (the maker's list view).
namespace Syncfusion.Maui.ListView
{
    /// <summary>Event data of a long-pressed item.</summary>
    public class ItemLongPressEventArgs : EventArgs
    {
        public ItemLongPressEventArgs(object dataItem)
        {
            this.DataItem = dataItem;
        }

        /// <summary>Gets the item.</summary>
        public object DataItem { get; }
    }
}
