namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The view of a circle annotation: the shape view drawing an ellipse.</summary>
    internal class CircleAnnotationView : ShapeAnnotationView
    {
        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="CircleAnnotationView"/> class.</summary>
        internal CircleAnnotationView(CircleAnnotation circleAnnotation, AnnotationSettings annotationSettings)
            : base(circleAnnotation, Syncfusion.Maui.Core.Annotations.ShapeType.Circle, annotationSettings)
        {
        }

        #endregion
    }
}
