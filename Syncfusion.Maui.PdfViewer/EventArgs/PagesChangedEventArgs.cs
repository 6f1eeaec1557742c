namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Event data of the pages (indexes from 0) that are in view.</summary>
    internal class PagesChangedEventArgs : EventArgs
    {
        /// <summary>Initializes a new instance of the <see cref="PagesChangedEventArgs"/> class.</summary>
        internal PagesChangedEventArgs(List<int> currentPages)
        {
            // The list is stored by reference, not copied. Later changes the sender makes to it
            // show through CurrentPages.
            this.CurrentPages = currentPages;
        }

        /// <summary>Gets the indexes of the pages in view.</summary>
        internal List<int> CurrentPages { get; }

        /// <summary>Gets or sets a value indicating whether a handler made the page views.</summary>
        internal bool Handled { get; set; }
    }
}
