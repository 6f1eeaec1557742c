namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The default look of free text annotations.</summary>
    public class FreeTextAnnotationSettings
    {
        /// <summary>Gets or sets the text colour.</summary>
        public Color Color { get; set; } = Colors.Black;

        /// <summary>Gets or sets the fill colour.</summary>
        public Color FillColor { get; set; } = Colors.Transparent;

        /// <summary>Gets or sets the border colour.</summary>
        public Color BorderColor { get; set; } = Colors.Transparent;

        /// <summary>Gets or sets the border width.</summary>
        public float BorderWidth { get; set; } = 1;

        /// <summary>Gets or sets the font size.</summary>
        public float FontSize { get; set; } = 12;

        /// <summary>Gets or sets the opacity.</summary>
        public float Opacity { get; set; } = 1;
    }
}
