/*
 * Carries the list of unconfirmed ink annotations and a page number, both set through the
 * constructor.
 */
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.PdfViewer
{
    internal class InkSessionEndedEventArgs:EventArgs
    {

        #region Properties

        internal int PageNumberToSkip { get; set; }

        #endregion

        #region Constructor

        internal List<InkAnnotation>? UnconfirmedInks { get; set; }
        
        public InkSessionEndedEventArgs(List<InkAnnotation> unconfirmedInks, int pageNumberToSkip)
        {
            UnconfirmedInks = unconfirmedInks;
            PageNumberToSkip = pageNumberToSkip;
        }
        #endregion
    }
}
