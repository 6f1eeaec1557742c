namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Event data of a tapped item of the text selection's context menu.</summary>
    internal class ContextMenuItemTappedEventArgs : EventArgs
    {
        /// <summary>Initializes a new instance of the <see cref="ContextMenuItemTappedEventArgs"/> class.</summary>
        internal ContextMenuItemTappedEventArgs(string item)
        {
            // The item is identified only by its text. No index or key is carried with it.
            this.Item = item;
        }

        /// <summary>Gets the text of the item.</summary>
        internal string Item { get; }
    }
}
