namespace Syncfusion.Maui.Toolbar
{
    /// <summary>
    /// Specifies the pointer action of an item touch interaction.
    /// </summary>
    public enum ToolbarItemPointerActions
    {
        /// <summary>
        /// The pointer was pressed on the item.
        /// </summary>
        Pressed,

        /// <summary>
        /// The pressed pointer moved.
        /// </summary>
        Moved,

        /// <summary>
        /// The pointer was released.
        /// </summary>
        Released,

        /// <summary>
        /// The pointer entered the toolbar.
        /// </summary>
        Entered,

        /// <summary>
        /// The pointer left the toolbar, or its press was cancelled.
        /// </summary>
        Exited,

        /// <summary>
        /// The pointer moved over the toolbar without being pressed.
        /// </summary>
        Hover,

        /// <summary>
        /// The same as <see cref="Pressed"/>.
        /// </summary>
        Down = Pressed,

        /// <summary>
        /// The same as <see cref="Pressed"/>.
        /// </summary>
        PointerPressed = Pressed,

        /// <summary>
        /// The same as <see cref="Moved"/>.
        /// </summary>
        Move = Moved,

        /// <summary>
        /// The same as <see cref="Released"/>.
        /// </summary>
        PointerReleased = Released,

        /// <summary>
        /// The same as <see cref="Entered"/>.
        /// </summary>
        Enter = Entered,

        /// <summary>
        /// The same as <see cref="Entered"/>.
        /// </summary>
        PointerEntered = Entered,

        /// <summary>
        /// The same as <see cref="Exited"/>.
        /// </summary>
        Exit = Exited,

        /// <summary>
        /// The same as <see cref="Exited"/>.
        /// </summary>
        PointerExited = Exited,

        /// <summary>
        /// The same as <see cref="Hover"/>.
        /// </summary>
        Hovered = Hover,

        /// <summary>
        /// The same as <see cref="Hover"/>.
        /// </summary>
        Over = Hover,

        /// <summary>
        /// The same as <see cref="Hover"/>.
        /// </summary>
        PointerOver = Hover,
    }
}
