namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The default look of stamps.</summary>
    public class StampAnnotationSettings
    {
        /// <summary>Gets or sets the opacity.</summary>
        public float Opacity { get; set; } = 1;

        /// <summary>Gets or sets the smallest size a stamp can be resized to.</summary>
        public Size MinimumSize { get; set; } = AnnotationConstants.DefaultMinimumSize;
    }
}
