namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The ends of a text selection.</summary>
    internal enum SelectionEnd
    {
        /// <summary>The start of the selection.</summary>
        Start,

        /// <summary>The end of the selection.</summary>
        End,

        /// <summary>Both ends.</summary>
        Both,
    }
}
