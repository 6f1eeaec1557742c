namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// A Renderer for the Polygon annotation.
    /// </summary>
    internal class PolygonAnnotationView : ShapeAnnotationView
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PolygonAnnotationView" /> class.
        /// </summary>
        /// <param name="polygonAnnotation">Polygon annotation of this view.</param>
        /// <param name="annotationSettings">AnnotationSettings associated with this view.</param>
        internal PolygonAnnotationView(PolygonAnnotation polygonAnnotation, AnnotationSettings annotationSettings)
            : base(polygonAnnotation, Syncfusion.Maui.Core.Annotations.ShapeType.Polygon, annotationSettings)
        {
        }
        #endregion
    }
}
