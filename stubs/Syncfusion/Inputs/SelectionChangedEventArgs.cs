// Stand-in for Syncfusion.Maui.Inputs.SelectionChangedEventArgs (the maker's input controls).
namespace Syncfusion.Maui.Inputs
{
    /// <summary>Event data of a selection change of a drop-down control.</summary>
    public class SelectionChangedEventArgs : EventArgs
    {
        internal SelectionChangedEventArgs(object? removedItem, object? addedItem)
        {
            this.RemovedItems = removedItem == null ? new List<object>() : new List<object> { removedItem };
            this.AddedItems = addedItem == null ? new List<object>() : new List<object> { addedItem };
        }

        /// <summary>Gets the items that were selected.</summary>
        public IList<object> AddedItems { get; }

        /// <summary>Gets the items that were no longer selected.</summary>
        public IList<object> RemovedItems { get; }
    }
}
