// Stand-in for the maker's PDF library (Syncfusion.Pdf): a page of a loaded document.
using Syncfusion.Pdf.Parsing;

namespace Syncfusion.Pdf
{
    /// <summary>A page of a loaded document.</summary>
    public class PdfLoadedPage : PdfPageBase
    {
        #region Constructor

        /// <summary>Creates the page at an index of a document.</summary>
        internal PdfLoadedPage(PdfLoadedDocument document, int index)
            : base(document, index)
        {
        }

        #endregion

        #region Methods

        /// <summary>Extracts the text of the page: as lines, one a row, when the layout is kept; else in the order the page draws its letters.</summary>
        public string ExtractText(bool isLayout)
        {
            return isLayout ? this.ExtractText(out TextLineCollection _) : this.ExtractPlainText();
        }

        #endregion
    }
}
