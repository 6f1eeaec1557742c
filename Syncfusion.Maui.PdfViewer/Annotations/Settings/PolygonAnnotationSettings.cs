namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The default look of polygon annotations.</summary>
    public class PolygonAnnotationSettings : ShapeAnnotationSettings
    {
        /// <summary>Gets or sets the border style.</summary>
        public BorderStyle BorderStyle { get; set; } = BorderStyle.Solid;
    }
}
