namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The items of the text selection's context menu.</summary>
    internal enum TextSelectionOptions
    {
        /// <summary>Copy the text.</summary>
        Copy,

        /// <summary>Highlight the text.</summary>
        Highlight,

        /// <summary>Underline the text.</summary>
        Underline,

        /// <summary>Strike the text out.</summary>
        Strikeout,

        /// <summary>Draw a squiggly line under the text.</summary>
        Squiggly,
    }
}
