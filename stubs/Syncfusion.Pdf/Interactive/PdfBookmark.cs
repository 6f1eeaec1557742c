// Stand-in for the maker's PDF library (Syncfusion.Pdf.Interactive): an item of the document outline.
using Syncfusion.Drawing;

namespace Syncfusion.Pdf.Interactive
{
    /// <summary>A bookmark: its title, the page and point it leads to, and its child bookmarks.</summary>
    public class PdfBookmark : PdfBookmarkBase
    {
        #region Constructor

        /// <summary>Creates a bookmark.</summary>
        internal PdfBookmark(string name, List<PdfBookmark> children, int pageIndex, PointF destination)
            : base(children)
        {
            this.Name = name;
            this.PageIndex = pageIndex;
            this.Destination = destination;
        }

        #endregion

        #region Properties

        /// <summary>Gets the title of the bookmark.</summary>
        public string Name { get; }

        /// <summary>Gets the index of the page the bookmark leads to, or -1 when it leads to no page of the document.</summary>
        public int PageIndex { get; }

        /// <summary>Gets the point it leads to, in points from the top left of the unrotated page.</summary>
        public PointF Destination { get; }

        #endregion
    }
}
