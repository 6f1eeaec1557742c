namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Event data of a loaded document: the size of its pages laid out one after another.</summary>
    internal class DocumentLoadedEventArgs : EventArgs
    {
        /// <summary>Initializes a new instance of the <see cref="DocumentLoadedEventArgs"/> class.</summary>
        internal DocumentLoadedEventArgs(double documentWidth, double documentHeight, int totalPagesParsed)
        {
            // The constructor uses SetData, so a new instance and a refilled one hold the same
            // data.
            this.SetData(documentWidth, documentHeight, totalPagesParsed);
        }

        /// <summary>Gets the width of the widest page.</summary>
        internal double DocumentWidth { get; private set; }

        /// <summary>Gets the height of all pages with the spaces between them.</summary>
        internal double DocumentHeight { get; private set; }

        /// <summary>Gets the number of pages read.</summary>
        internal int TotalPagesParsed { get; private set; }

        /// <summary>Sets the data again.</summary>
        internal void SetData(double documentWidth, double documentHeight, int totalPagesParsed)
        {
            // This is the widest page's width, not the sum. For pages 612 and 842 wide, it is 842.
            this.DocumentWidth = documentWidth;
            // Page heights plus the spaces between them. For example, three 792-high pages with
            // two 8-point spaces give 3*792 + 2*8 = 2392.
            this.DocumentHeight = documentHeight;
            this.TotalPagesParsed = totalPagesParsed;
        }
    }
}
