namespace Syncfusion.Maui.Toolbar
{
    /// <summary>
    /// Specifies where the text of an item is drawn beside its icon.
    /// </summary>
    public enum ToolbarItemTextPosition
    {
        /// <summary>
        /// The text is below the icon.
        /// </summary>
        Bottom,

        /// <summary>
        /// The text is above the icon.
        /// </summary>
        Top,

        /// <summary>
        /// The text is left of the icon.
        /// </summary>
        Left,

        /// <summary>
        /// The text is right of the icon.
        /// </summary>
        Right,
    }
}
