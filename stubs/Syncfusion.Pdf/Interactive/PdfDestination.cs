// Stand-in for the maker's PDF library (Syncfusion.Pdf.Interactive): the page and point a link or button goes to.
using Syncfusion.Drawing;

namespace Syncfusion.Pdf.Interactive
{
    /// <summary>A place in the document: a page and a point on it.</summary>
    public class PdfDestination
    {
        #region Constructor

        internal PdfDestination(int pageIndex, PointF location)
        {
            this.PageIndex = pageIndex;
            this.Location = location;
        }

        #endregion

        #region Properties

        /// <summary>Gets the index (from 0) of the page.</summary>
        public int PageIndex { get; }

        /// <summary>Gets the point on the page, in PDF points from its top left corner.</summary>
        public PointF Location { get; }

        #endregion
    }
}
