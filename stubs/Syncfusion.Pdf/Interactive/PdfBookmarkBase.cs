// Stand-in for the maker's PDF library (Syncfusion.Pdf.Interactive): a level of the document outline.
namespace Syncfusion.Pdf.Interactive
{
    /// <summary>A list of bookmarks: the top level of the outline, or the children of a bookmark.</summary>
    public class PdfBookmarkBase
    {
        #region Fields

        /// <summary>The bookmarks, in outline order.</summary>
        private readonly List<PdfBookmark> bookmarks;

        #endregion

        #region Constructor

        /// <summary>Creates the list of the given bookmarks.</summary>
        internal PdfBookmarkBase(List<PdfBookmark> bookmarks)
        {
            this.bookmarks = bookmarks;
        }

        #endregion

        #region Properties

        /// <summary>Gets the number of bookmarks.</summary>
        public int Count => this.bookmarks.Count;

        /// <summary>Gets the bookmark at an index.</summary>
        public PdfBookmark this[int index] => this.bookmarks[index];

        #endregion
    }
}
