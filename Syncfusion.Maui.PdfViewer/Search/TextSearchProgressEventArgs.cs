namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Provides data for text search progress events.
    /// </summary>
    public class TextSearchProgressEventArgs : System.EventArgs
    {
        #region Constructor

        /// <summary>
        /// Only the search result is set here. TotalPagesSearched stays 0 unless internal code
        /// assigns it afterwards.
        /// </summary>
        internal TextSearchProgressEventArgs(TextSearchResult searchResults)
        { 
            // Stores a reference to the result object, so later changes to that object show
            // through this argument.
            SearchResult = searchResults; 
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the search results for the current search operation.
        /// </summary>
        public TextSearchResult SearchResult
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets the total count of pages that have been searched.
        /// </summary>
        public int TotalPagesSearched
        {
            get;
            internal set;
        }

        #endregion
    }
}
