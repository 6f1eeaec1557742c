namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The colours of the selector drawn around a selected annotation.</summary>
    public class SelectorSettings
    {
        /// <summary>Gets or sets the colour around an editable annotation.</summary>
        public Color Color { get; set; } = Color.FromArgb("#0078D4");

        /// <summary>Gets or sets the colour around a locked annotation.</summary>
        public Color LockedColor { get; set; } = Color.FromArgb("#808080");
    }
}
