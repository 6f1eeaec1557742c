// Stand-in for the maker's PDF library (Syncfusion.Pdf.Interactive): a link annotation of a loaded page that opens a web address.
using Syncfusion.Drawing;

namespace Syncfusion.Pdf.Interactive
{
    /// <summary>A link to a web address (a link annotation whose action is a URI action).</summary>
    public class PdfLoadedUriAnnotation : PdfLoadedAnnotation
    {
        #region Constructor

        /// <summary>Creates the link with its address.</summary>
        internal PdfLoadedUriAnnotation(int position, RectangleF bounds, int flags, string uri)
            : base(position, bounds, string.Empty, flags)
        {
            this.Uri = uri;
        }

        #endregion

        #region Properties

        /// <summary>Gets the address the link opens.</summary>
        public string Uri { get; }

        #endregion
    }
}
