namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>A toolbar item that shows a text (the zoom percentage or the free text font size) with a drop-down arrow beside it.</summary>
    internal class ToolbarIconWithDropdownforZoomPercentage : ToolbarButtonIcon
    {
        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="ToolbarIconWithDropdownforZoomPercentage"/> class with the text; a font size item is narrower.</summary>
        internal ToolbarIconWithDropdownforZoomPercentage(string text, bool isFontSize = false)
            : base(text, ToolbarMaterialFontName.DropDown)
        {
            // Clearing the font family lets the text use the default font instead of a glyph font.
            this.TextLabel.FontFamily = null;
            this.TextLabel.FontSize = 14;
            // Both widths leave 24 beyond the label: 64 − 40 and 80 − 56.
            this.TextLabel.WidthRequest = isFontSize ? 40 : 56;
            this.TextLabel.HorizontalTextAlignment = TextAlignment.Center;
            this.WidthRequest = isFontSize ? 64 : 80;
        }

        #endregion

        #region Properties

        /// <summary>Gets the label of the text.</summary>
        internal Label TextLabel => this.IconLabel;

        #endregion
    }
}
