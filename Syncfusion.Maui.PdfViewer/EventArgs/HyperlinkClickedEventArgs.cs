namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Event data of a tapped hyperlink; a handler that sets <see cref="Handled"/> stops the viewer from opening it.</summary>
    public class HyperlinkClickedEventArgs : EventArgs
    {
        /// <summary>Initializes a new instance of the <see cref="HyperlinkClickedEventArgs"/> class.</summary>
        public HyperlinkClickedEventArgs(string uri)
        {
            // Uri can be set. Handled starts false, so the viewer opens the link unless a handler
            // sets it.
            this.Uri = uri;
        }

        /// <summary>Gets or sets the address the hyperlink opens.</summary>
        public string Uri { get; set; }

        /// <summary>Gets or sets a value indicating whether the handler handled the hyperlink.</summary>
        public bool Handled { get; set; }
    }
}
