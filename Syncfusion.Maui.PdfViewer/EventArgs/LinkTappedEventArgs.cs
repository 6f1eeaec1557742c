namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Event data of a tapped link.</summary>
    internal class LinkTappedEventArgs : EventArgs
    {
        /// <summary>Initializes a new instance of the <see cref="LinkTappedEventArgs"/> class.</summary>
        internal LinkTappedEventArgs(LinkView linkView)
        {
            // The link's view is stored as given, and a handler cannot replace it.
            this.LinkView = linkView;
        }

        /// <summary>Gets the view of the link.</summary>
        internal LinkView LinkView { get; }
    }
}
