namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>A toolbar icon with a drop-down arrow beside it (the items that open a list or palette).</summary>
    internal class ToolbarIconWithDropDown : ToolbarButtonIcon
    {
        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="ToolbarIconWithDropDown"/> class with the icon's glyph.</summary>
        internal ToolbarIconWithDropDown(string icon)
            : base(icon, ToolbarMaterialFontName.DropDown)
        {
        }

        #endregion
    }
}
