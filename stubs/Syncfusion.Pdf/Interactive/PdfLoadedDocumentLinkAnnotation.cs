// Stand-in for the maker's PDF library (Syncfusion.Pdf.Interactive): a link annotation of a loaded page that goes to a place in the document.
using Syncfusion.Drawing;

namespace Syncfusion.Pdf.Interactive
{
    /// <summary>A link to a page and point of the document (its /Dest, or the destination of its go-to action, named ones resolved).</summary>
    public class PdfLoadedDocumentLinkAnnotation : PdfLoadedAnnotation
    {
        #region Constructor

        /// <summary>Creates the link with its destination.</summary>
        internal PdfLoadedDocumentLinkAnnotation(int position, RectangleF bounds, int flags, PdfDestination destination)
            : base(position, bounds, string.Empty, flags)
        {
            this.Destination = destination;
        }

        #endregion

        #region Properties

        /// <summary>Gets the place the link goes to.</summary>
        public PdfDestination Destination { get; }

        #endregion
    }
}
