namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>An annotation that marks text lines with a highlight.</summary>
    public class HighlightAnnotation : TextMarkupAnnotation
    {
        /// <summary>Initializes a new instance of the <see cref="HighlightAnnotation"/> class over text lines.</summary>
        public HighlightAnnotation(int pageNumber, List<RectF> textBoundsCollection)
        {
            this.PageNumber = pageNumber;
            // The bounds are derived from the line rectangles before the lines are stored; passing
            // null or an empty list depends on what GetBoundingBox does with it.
            this.SetBounds(ConversionUtil.GetBoundingBox(textBoundsCollection));
            this.TextBoundsCollection = textBoundsCollection;
        }

        /// <summary>Initializes a new instance of the <see cref="HighlightAnnotation"/> class with its bounds.</summary>
        internal HighlightAnnotation(int pageNumber, List<RectF> textBoundsCollection, RectF bounds)
        {
            this.PageNumber = pageNumber;
            // This overload takes the bounds as given and does not recompute them from the lines.
            this.TextBoundsCollection = textBoundsCollection;
            this.SetBounds(bounds);
        }

        /// <summary>Gets or sets the bounds of the marked lines, in PDF points.</summary>
        internal List<RectF> TextBoundsCollection { get; set; }

        /// <summary>Gets or sets the rotation of the page.</summary>
        internal Syncfusion.Pdf.PdfPageRotateAngle Rotation { get; set; }
    }
}
