namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Event data of a request (from the selection's context menu) to mark the selected text up.</summary>
    internal class TextMarkupRequestedEventArgs : EventArgs
    {
        /// <summary>Initializes a new instance of the <see cref="TextMarkupRequestedEventArgs"/> class.</summary>
        internal TextMarkupRequestedEventArgs(string textMarkupType)
        {
            // The markup type is passed as a plain name, not an enum, so handlers compare it as a
            // string.
            this.TextMarkupType = textMarkupType;
        }

        /// <summary>Gets the name of the markup (Highlight, Underline, Strikeout or Squiggly).</summary>
        internal string TextMarkupType { get; }
    }
}
