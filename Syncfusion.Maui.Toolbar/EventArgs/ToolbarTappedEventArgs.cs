namespace Syncfusion.Maui.Toolbar
{
    /// <summary>
    /// Provides data for the <see cref="SfToolbar.Tapped"/> event.
    /// </summary>
    public class ToolbarTappedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolbarTappedEventArgs"/> class.
        /// </summary>
        /// <param name="newToolbarItem">The item tapped.</param>
        /// <param name="previousToolbarItem">The item selected before.</param>
        internal ToolbarTappedEventArgs(SfToolbarItem? newToolbarItem, SfToolbarItem? previousToolbarItem)
        {
            // Both items are stored as given and either may be null.
            this.NewToolbarItem = newToolbarItem;
            // Nothing here requires the two items to differ, so handlers should not assume the
            // selection changed.
            this.PreviousToolbarItem = previousToolbarItem;
        }

        /// <summary>
        /// Gets the item tapped.
        /// </summary>
        public SfToolbarItem? NewToolbarItem { get; }

        /// <summary>
        /// Gets the item selected before the tap.
        /// </summary>
        public SfToolbarItem? PreviousToolbarItem { get; }
    }
}
