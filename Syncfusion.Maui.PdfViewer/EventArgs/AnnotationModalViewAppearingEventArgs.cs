namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Event data of a modal view (free text, sticky note or custom stamp dialog) about to appear; a handler can cancel it.</summary>
    public class AnnotationModalViewAppearingEventArgs : EventArgs
    {
        /// <summary>Initializes a new instance of the <see cref="AnnotationModalViewAppearingEventArgs"/> class.</summary>
        public AnnotationModalViewAppearingEventArgs(Annotation? annotation)
        {
            // May be null. Cancel starts false, so the view appears unless some handler sets it to
            // true.
            this.Annotation = annotation;
        }

        /// <summary>Gets the annotation the view edits, if any.</summary>
        public Annotation? Annotation { get; }

        /// <summary>Gets or sets a value indicating whether the view is not shown.</summary>
        public bool Cancel { get; set; }
    }
}
