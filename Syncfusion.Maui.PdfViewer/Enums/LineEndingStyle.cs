namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Specifies the ending of a line annotation.</summary>
    public enum LineEndingStyle
    {
        /// <summary>A plain end.</summary>
        None,

        /// <summary>An open arrow head.</summary>
        Open,
    }
}
