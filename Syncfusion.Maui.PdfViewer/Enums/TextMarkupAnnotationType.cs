namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The kinds of text markup made from a text selection.</summary>
    internal enum TextMarkupAnnotationType
    {
        /// <summary>A highlight.</summary>
        Highlight,

        /// <summary>An underline.</summary>
        Underline,

        /// <summary>A strike-out.</summary>
        StrikeOut,

        /// <summary>A squiggly underline.</summary>
        Squiggly,
    }
}
