namespace Syncfusion.Maui.Toolbar
{
    /// <summary>
    /// Provides data for the <see cref="SfToolbar.ItemTouchInteraction"/> event.
    /// </summary>
    public class ToolbarItemTouchInteractionEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolbarItemTouchInteractionEventArgs"/> class.
        /// </summary>
        /// <param name="toolbarItem">The item under the pointer, if any.</param>
        /// <param name="pointerActions">The pointer action.</param>
        internal ToolbarItemTouchInteractionEventArgs(SfToolbarItem? toolbarItem, ToolbarItemPointerActions pointerActions)
        {
            // The item is stored as given; null means the pointer is over no item, so handlers
            // must check it.
            this.ToolbarItem = toolbarItem;
            // Aliases such as Down or PointerPressed share values with the primary names, so a
            // handler cannot tell which name was passed.
            this.PointerActions = pointerActions;
        }

        /// <summary>
        /// Gets the item under the pointer, or null when the pointer is over no item.
        /// </summary>
        public SfToolbarItem? ToolbarItem { get; }

        /// <summary>
        /// Gets the pointer action.
        /// </summary>
        public ToolbarItemPointerActions PointerActions { get; }
    }
}
