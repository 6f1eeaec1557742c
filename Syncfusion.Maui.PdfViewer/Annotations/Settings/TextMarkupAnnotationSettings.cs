namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The default look of a kind of text markup annotation.</summary>
    public class TextMarkupAnnotationSettings
    {
        /// <summary>Initializes a new instance of the <see cref="TextMarkupAnnotationSettings"/> class.</summary>
        internal TextMarkupAnnotationSettings(Color color)
        {
            // This class has no default colour. Each markup kind is given its own by
            // AnnotationSettings; for example, Underline gets "#00FF00".
            this.Color = color;
        }

        /// <summary>Gets or sets the colour.</summary>
        public Color Color { get; set; }

        /// <summary>Gets or sets the opacity.</summary>
        public float Opacity { get; set; } = 1;
    }
}
