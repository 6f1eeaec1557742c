namespace Syncfusion.Maui.Toolbar
{
    /// <summary>
    /// Specifies how the toolbar shows the items that don't fit.
    /// </summary>
    public enum ToolbarItemOverflowMode
    {
        /// <summary>
        /// The bar scrolls, with back and forward buttons at its ends.
        /// </summary>
        NavigationButtons,

        /// <summary>
        /// The items that don't fit go into the popup of a "more" button.
        /// </summary>
        MoreButton,
    }
}
