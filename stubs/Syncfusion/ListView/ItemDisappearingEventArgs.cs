// Stand-in for Syncfusion.Maui.ListView' item disappearing event data (the maker's list view).
namespace Syncfusion.Maui.ListView
{
    /// <summary>Event data of an item whose view goes away.</summary>
    public class ItemDisappearingEventArgs : EventArgs
    {
        public ItemDisappearingEventArgs(object dataItem)
        {
            this.DataItem = dataItem;
        }

        /// <summary>Gets the item.</summary>
        public object DataItem { get; }
    }
}
