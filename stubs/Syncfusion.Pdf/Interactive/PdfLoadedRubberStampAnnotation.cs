// Stand-in for the maker's PDF library (Syncfusion.Pdf.Interactive): a rubber stamp annotation of a loaded page.
using Syncfusion.Drawing;

namespace Syncfusion.Pdf.Interactive
{
    /// <summary>A rubber stamp annotation.</summary>
    public class PdfLoadedRubberStampAnnotation : PdfLoadedAnnotation
    {
        #region Constructor

        /// <summary>Creates the annotation with the stamp its /Name names ("Approved", "#Approved" or "SBApproved").</summary>
        internal PdfLoadedRubberStampAnnotation(int position, RectangleF bounds, string text, int flags, string name)
            : base(position, bounds, text, flags, PdfAnnotationType.RubberStamp)
        {
            name = name.TrimStart('#');
            name = name.StartsWith("SB", StringComparison.Ordinal) ? name.Substring(2) : name;
            this.IconName = name;
            this.Icon = Enum.TryParse(name, true, out PdfRubberStampAnnotationIcon icon) ? icon : PdfRubberStampAnnotationIcon.Draft;
        }

        #endregion

        #region Properties

        /// <summary>Gets the standard stamp the annotation shows.</summary>
        public PdfRubberStampAnnotationIcon Icon { get; }

        #endregion
    }
}
