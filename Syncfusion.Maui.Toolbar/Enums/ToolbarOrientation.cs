namespace Syncfusion.Maui.Toolbar
{
    /// <summary>
    /// Specifies the direction the toolbar lays its items out in.
    /// </summary>
    public enum ToolbarOrientation
    {
        /// <summary>
        /// The items are laid out from left to right.
        /// </summary>
        Horizontal,

        /// <summary>
        /// The items are laid out from top to bottom.
        /// </summary>
        Vertical,
    }
}
