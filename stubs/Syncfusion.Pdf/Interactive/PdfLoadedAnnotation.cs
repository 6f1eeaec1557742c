// Stand-in for the maker's PDF library (Syncfusion.Pdf.Interactive): an annotation of a loaded page.
using Syncfusion.Drawing;

namespace Syncfusion.Pdf.Interactive
{
    /// <summary>An annotation of a page as loaded, with its place in the page's /Annots array; Save writes changed flags.</summary>
    public class PdfLoadedAnnotation : PdfAnnotation
    {
        #region Fields

        /// <summary>The flags as loaded.</summary>
        private readonly PdfAnnotationFlags loadedFlags;

        #endregion

        #region Constructor

        /// <summary>Creates the annotation at a place of its page's /Annots array (-1: imported, not in the file yet).</summary>
        internal PdfLoadedAnnotation(int position, RectangleF bounds, string text, int flags, PdfAnnotationType type = PdfAnnotationType.Other)
            : base(type, bounds)
        {
            this.Position = position;
            this.Text = text;
            this.loadedFlags = (PdfAnnotationFlags)flags;
            this.AnnotationFlags = this.loadedFlags;
        }

        #endregion

        #region Properties

        /// <summary>Gets the place of the annotation in its page's /Annots array, or -1.</summary>
        internal int Position { get; }

        /// <summary>Gets whether the flags differ from the loaded ones.</summary>
        internal bool IsFlagsChanged => this.AnnotationFlags != this.loadedFlags;

        #endregion
    }
}
