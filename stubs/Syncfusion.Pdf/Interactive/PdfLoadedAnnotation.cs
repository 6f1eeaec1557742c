// Stand-in for the maker's PDF library (Syncfusion.Pdf.Interactive): an annotation of a loaded page.
using Syncfusion.Drawing;

namespace Syncfusion.Pdf.Interactive
{
    /// <summary>An annotation of a page: its bounds (points, origin at the top left of the unrotated page), its text and its flags; Save writes changed flags.</summary>
    public class PdfLoadedAnnotation
    {
        #region Fields

        /// <summary>The flags as loaded.</summary>
        private readonly PdfAnnotationFlags loadedFlags;

        #endregion

        #region Constructor

        /// <summary>Creates the annotation at a place of its page's /Annots array.</summary>
        internal PdfLoadedAnnotation(int position, RectangleF bounds, string text, int flags)
        {
            this.Position = position;
            this.Bounds = bounds;
            this.Text = text;
            this.loadedFlags = (PdfAnnotationFlags)flags;
            this.AnnotationFlags = this.loadedFlags;
        }

        #endregion

        #region Properties

        /// <summary>Gets the bounds of the annotation (its /Rect).</summary>
        public RectangleF Bounds { get; }

        /// <summary>Gets the text of the annotation (its /Contents).</summary>
        public string Text { get; }

        /// <summary>Gets or sets the flags (its /F).</summary>
        public PdfAnnotationFlags AnnotationFlags { get; set; }

        /// <summary>Gets the place of the annotation in its page's /Annots array.</summary>
        internal int Position { get; }

        /// <summary>Gets whether the flags differ from the loaded ones.</summary>
        internal bool IsFlagsChanged => this.AnnotationFlags != this.loadedFlags;

        #endregion
    }
}
