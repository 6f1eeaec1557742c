// Stand-in for the maker's PDF library (Syncfusion.Pdf.Interactive): a free text annotation of a loaded page.
using Syncfusion.Drawing;

namespace Syncfusion.Pdf.Interactive
{
    /// <summary>A free text annotation: text written on the page, a plain box, a callout or typewriter text.</summary>
    public class PdfLoadedFreeTextAnnotation : PdfLoadedAnnotation
    {
        #region Constructor

        /// <summary>Creates the annotation with the intent its /IT names.</summary>
        internal PdfLoadedFreeTextAnnotation(int position, RectangleF bounds, string text, int flags, string intent)
            : base(position, bounds, text, flags, PdfAnnotationType.FreeText)
        {
            this.AnnotationIntent = Enum.TryParse(intent, out PdfAnnotationIntent value) ? value : PdfAnnotationIntent.None;
        }

        #endregion

        #region Properties

        /// <summary>Gets the intent of the annotation.</summary>
        public PdfAnnotationIntent AnnotationIntent { get; }

        #endregion
    }
}
