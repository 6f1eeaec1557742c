namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The state of an ink stroke.</summary>
    internal enum InkState
    {
        /// <summary>The ink session that draws the stroke is still open.</summary>
        Wet,

        /// <summary>The ink session ended and the stroke is an annotation.</summary>
        Dry,
    }
}
