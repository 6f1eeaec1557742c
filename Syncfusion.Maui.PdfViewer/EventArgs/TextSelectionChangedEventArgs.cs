namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Event data of a changed text selection; a handler that sets <see cref="Handled"/> stops the viewer's context menu.</summary>
    public class TextSelectionChangedEventArgs : EventArgs
    {
        /// <summary>Initializes a new instance of the <see cref="TextSelectionChangedEventArgs"/> class.</summary>
        public TextSelectionChangedEventArgs(string selectedText, int pageNumber)
        {
            // SelectedTextLineBounds starts empty and is filled after construction. Handled starts
            // false, so the context menu shows unless a handler sets it.
            this.SelectedText = selectedText;
            this.PageNumber = pageNumber;
        }

        /// <summary>Gets the selected text.</summary>
        public string SelectedText { get; }

        /// <summary>Gets the number of the page of the selection.</summary>
        public int PageNumber { get; }

        /// <summary>Gets the bounds of the selected lines, in PDF points.</summary>
        public List<Syncfusion.Drawing.RectangleF> SelectedTextLineBounds { get; } = new List<Syncfusion.Drawing.RectangleF>();

        /// <summary>Gets or sets a value indicating whether the handler handled the selection.</summary>
        public bool Handled { get; set; }
    }
}
