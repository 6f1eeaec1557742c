namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The base of the annotations that mark text lines up (highlight, underline, strike-out, squiggly).</summary>
    public abstract class TextMarkupAnnotation : Annotation
    {
        /// <summary>Initializes a new instance of the <see cref="TextMarkupAnnotation"/> class.</summary>
        internal TextMarkupAnnotation()
        {
        }

        /// <summary>Gets the bounds of the marked lines of any text markup annotation.</summary>
        internal List<RectF> GetTextBounds()
        {
            // The known subclasses return their own list, so changes to it affect the annotation.
            // Any other subtype gets a fresh empty list, never null.
            return this switch
            {
                HighlightAnnotation highlight => highlight.TextBoundsCollection,
                UnderlineAnnotation underline => underline.TextBoundsCollection,
                StrikeOutAnnotation strikeOut => strikeOut.TextBoundsCollection,
                SquigglyAnnotation squiggly => squiggly.TextBoundsCollection,
                _ => new List<RectF>(),
            };
        }
    }
}
