namespace Syncfusion.Maui.Toolbar
{
    /// <summary>
    /// Specifies where the back icon of an overlay toolbar is placed.
    /// </summary>
    public enum OverlayToolbarBackIconPosition
    {
        /// <summary>
        /// The back icon is at the start of the toolbar.
        /// </summary>
        Start,

        /// <summary>
        /// The back icon is at the end of the toolbar.
        /// </summary>
        End,
    }
}
