namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Specifies the format of exported and imported annotations.</summary>
    public enum AnnotationDataFormat
    {
        /// <summary>XML forms data format.</summary>
        XFdf,

        /// <summary>JSON.</summary>
        Json,
    }
}
