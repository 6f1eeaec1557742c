namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// A Renderer for the Polyline annotation.
    /// </summary>
    internal class PolylineAnnotationView : ShapeAnnotationView
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PolylineAnnotationView" /> class.
        /// </summary>
        /// <param name="polyLineAnnotation">PolyLine annotation of this view.</param>
        /// <param name="annotationSettings">AnnotationSettings associated with this view.</param>
        internal PolylineAnnotationView(PolylineAnnotation polyLineAnnotation, AnnotationSettings annotationSettings)
            : base(polyLineAnnotation, Syncfusion.Maui.Core.Annotations.ShapeType.Polyline, annotationSettings)
        {
        }
        #endregion
    }
}
