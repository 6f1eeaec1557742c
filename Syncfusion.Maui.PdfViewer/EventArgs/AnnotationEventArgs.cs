namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Event data that carries an annotation.</summary>
    public class AnnotationEventArgs : EventArgs
    {
        /// <summary>Initializes a new instance of the <see cref="AnnotationEventArgs"/> class.</summary>
        public AnnotationEventArgs(Annotation? annotation)
        {
            // May be null. The property has no setter, so a handler cannot replace the annotation.
            this.Annotation = annotation;
        }

        /// <summary>Gets the annotation.</summary>
        public Annotation? Annotation { get; }
    }
}
