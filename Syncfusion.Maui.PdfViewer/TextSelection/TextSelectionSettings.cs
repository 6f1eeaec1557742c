namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The look of selected text.</summary>
    public class TextSelectionSettings
    {
        /// <summary>Gets or sets the colour that selected text is highlighted with.</summary>
        public Color HighlightColor { get; set; } = Color.FromRgba(0, 118, 255, 64);
    }
}
