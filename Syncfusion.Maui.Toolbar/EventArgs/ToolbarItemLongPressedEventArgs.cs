namespace Syncfusion.Maui.Toolbar
{
    /// <summary>
    /// Provides data for the <see cref="SfToolbar.ItemLongPressed"/> event.
    /// </summary>
    public class ToolbarItemLongPressedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolbarItemLongPressedEventArgs"/> class.
        /// </summary>
        /// <param name="toolbarItem">The item long pressed.</param>
        internal ToolbarItemLongPressedEventArgs(SfToolbarItem? toolbarItem)
        {
            // The item is stored as given and may be null, so handlers should check it before
            // using it.
            this.ToolbarItem = toolbarItem;
        }

        /// <summary>
        /// Gets the item long pressed.
        /// </summary>
        public SfToolbarItem? ToolbarItem { get; }
    }
}
