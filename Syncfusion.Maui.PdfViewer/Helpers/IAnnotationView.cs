namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>A view that shows an annotation.</summary>
    internal interface IAnnotationView
    {
        /// <summary>Gets or sets the annotation shown.</summary>
        Annotation? Annotation { get; set; }
    }
}
