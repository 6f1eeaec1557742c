namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Specifies the icon of a sticky note.</summary>
    public enum StickyNoteIcon
    {
        /// <summary>The Note icon.</summary>
        Note,

        /// <summary>The Comment icon.</summary>
        Comment,

        /// <summary>The Help icon.</summary>
        Help,

        /// <summary>The Insert icon.</summary>
        Insert,

        /// <summary>The Key icon.</summary>
        Key,

        /// <summary>The NewParagraph icon.</summary>
        NewParagraph,

        /// <summary>The Paragraph icon.</summary>
        Paragraph,
    }
}
