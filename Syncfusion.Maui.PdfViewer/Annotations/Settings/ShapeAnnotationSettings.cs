namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The default look of a kind of shape annotation.</summary>
    public class ShapeAnnotationSettings
    {
        /// <summary>Gets or sets the stroke colour.</summary>
        public Color Color { get; set; } = Colors.Red;

        /// <summary>Gets or sets the fill colour.</summary>
        public Color FillColor { get; set; } = Colors.Transparent;

        /// <summary>Gets or sets the opacity.</summary>
        public float Opacity { get; set; } = 1;

        /// <summary>Gets or sets the border width.</summary>
        public float BorderWidth { get; set; } = 1;

        /// <summary>Gets or sets the smallest size a shape can be resized to.</summary>
        public Size MinimumSize { get; set; } = AnnotationConstants.DefaultMinimumSize;
    }
}
