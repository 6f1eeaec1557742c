using Syncfusion.Pdf.Interactive;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>An entry of the document's outline (bookmarks): where it goes.</summary>
    public class OutlineElement
    {
        /// <summary>Initializes a new instance of the <see cref="OutlineElement"/> class from a PDF bookmark.</summary>
        internal OutlineElement(PdfBookmark bookmark)
        {
            // Both values are read once here, so later changes to the PDF bookmark do not reach
            // this entry.
            this.PageIndex = bookmark.PageIndex;
            this.Destination = bookmark.Destination;
        }

        /// <summary>Gets the index (from 0) of the page the entry goes to.</summary>
        public int PageIndex { get; }

        /// <summary>Gets the point on the page the entry goes to, in PDF points.</summary>
        public Syncfusion.Drawing.PointF Destination { get; }
    }
}
