namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// A Renderer for the Square annotation.
    /// </summary>
    internal class SquareAnnotationView : ShapeAnnotationView
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SquareAnnotationView" /> class.
        /// </summary>
        /// <param name="squareAnnotation">Square annotation of this view.</param>
        /// <param name="annotationSettings">AnnotationSettings associated with this view.</param>
        internal SquareAnnotationView(SquareAnnotation squareAnnotation, AnnotationSettings annotationSettings)
                : base(squareAnnotation, Syncfusion.Maui.Core.Annotations.ShapeType.Rectangle, annotationSettings)
        {
        }
        #endregion
    }
}
