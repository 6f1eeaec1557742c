namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Specifies what the viewer flattens when it loads a document.</summary>
    public enum FlattenOptions
    {
        /// <summary>Nothing is flattened.</summary>
        None,

        /// <summary>The form fields and annotations that the viewer cannot show are flattened into the page content.</summary>
        Unsupported,
    }
}
