namespace Syncfusion.Maui.Toolbar
{
    /// <summary>
    /// Specifies where an item is placed in the toolbar when all items fit.
    /// </summary>
    public enum ToolbarItemAlignment
    {
        /// <summary>
        /// The item is placed at the start of the toolbar.
        /// </summary>
        Start,

        /// <summary>
        /// The item is placed in the middle of the toolbar.
        /// </summary>
        Center,

        /// <summary>
        /// The item is placed at the end of the toolbar.
        /// </summary>
        End,

        /// <summary>
        /// The same as <see cref="Start"/>.
        /// </summary>
        Leading = Start,

        /// <summary>
        /// The same as <see cref="End"/>.
        /// </summary>
        Trailing = End,

        /// <summary>
        /// The same as <see cref="Center"/>.
        /// </summary>
        Middle = Center,

        /// <summary>
        /// The same as <see cref="Center"/>, the alignment an item has unless set.
        /// </summary>
        Default = Center,
    }
}
