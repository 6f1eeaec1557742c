namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents the results of a text search operation in a PDF document.
    /// </summary>
    public class TextSearchResult
    {
        #region Constructor

        internal TextSearchResult(TextSearchManager textSearchManager)
        {
            m_textSearchManager = textSearchManager;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the total count of search results found.
        /// </summary>
        public int TotalMatchesCount
        {
            get; internal set;
        }

        /// <summary>
        /// Gets the index of the current search result.
        /// </summary>
        public int CurrentMatchIndex
        { 
            // -1 means no match is selected. This is the state of a new instance and the state
            // Clear restores.
            get; internal set; 
        } = -1;

        /// <summary>
        /// Gets the index of the currently parsed PDF page.
        /// </summary>
        internal int CurrentParsedPageIndex = -1;

        #endregion

        #region Fields

        private TextSearchManager m_textSearchManager;

        #endregion

        #region Methods

        /// <summary>
        /// Navigates to and displays the next search result.
        /// </summary>
        public void GoToNextMatch()
        {
            // The manager moves first; the public index is then advanced to match it.
            m_textSearchManager.GoToNextMatch();

            // Wraps around at the end. With 3 matches, index 2 goes back to 0 and index 0 moves to
            // 1.
            if (CurrentMatchIndex < TotalMatchesCount - 1)
                CurrentMatchIndex++;
            else
                CurrentMatchIndex = 0;
        }

        /// <summary>
        /// Navigates to and displays the previous search result.
        /// </summary>
        public void GoToPreviousMatch()
        {
            m_textSearchManager.GoToPreviousMatch();
            // Wraps around at the start. With 3 matches, index 0 becomes 2, and -1 (nothing
            // selected) also goes to 2.
            if (CurrentMatchIndex > 0)
                CurrentMatchIndex--;
            else
                CurrentMatchIndex = TotalMatchesCount -1;
        }

        /// <summary>
        /// Clears the current search results.
        /// </summary>
        public void Clear()
        {
            // Resets the counters to the same values a new instance starts with, before the
            // manager's own state is cleared.
            TotalMatchesCount = 0;
            CurrentMatchIndex = -1;
            CurrentParsedPageIndex = -1;
            m_textSearchManager.Clear();
        }

        #endregion
    }
}
