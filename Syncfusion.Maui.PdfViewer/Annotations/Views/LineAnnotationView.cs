namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// A Renderer for the Line annotation.
    /// </summary>
    internal class LineAnnotationView : ShapeAnnotationView
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="LineAnnotationView" /> class.
        /// </summary>
        /// <param name="lineAnnotation">Line annotation of this view.</param>
        /// <param name="shapeType">Shape type of this view.</param>
        /// <param name="annotationSettings">AnnotationSettings associated with this view.</param>
        internal LineAnnotationView(LineAnnotation lineAnnotation, Syncfusion.Maui.Core.Annotations.ShapeType shapeType, AnnotationSettings annotationSettings)
            : base(lineAnnotation, shapeType, annotationSettings)
        {
        }
        #endregion
    }
}
