namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Extensions of the viewer's views.</summary>
    internal static class SfPdfViewerExtensions
    {
        /// <summary>Sets the text a screen reader reads for a view, its hint and its heading level.</summary>
        internal static void SetAccessibility(this View view, string name, string hint = "", SemanticHeadingLevel headingLevel = SemanticHeadingLevel.None)
        {
            SemanticProperties.SetDescription(view, name);
            SemanticProperties.SetHint(view, hint);
            SemanticProperties.SetHeadingLevel(view, headingLevel);
        }
    }
}
