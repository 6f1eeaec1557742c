using Microsoft.Maui.Graphics;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents a circle annotation in a PDF document.
    /// </summary>
    /// <remarks>
    /// Circle annotations are shape annotations that define an ellipse or circle drawn on the margin or embedded within a PDF document.
    /// </remarks>
    public class CircleAnnotation : ShapeAnnotation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CircleAnnotation"/> class with the specified bounds.
        /// </summary>
        /// <param name="bounds">The rectangle that defines the bounds of the annotation.</param>
        /// <param name="pageNumber">The page number on which the annotation is placed.</param>
        public CircleAnnotation(RectF bounds, int pageNumber)
        {
            this.SetBounds(bounds);
            this.PageNumber = pageNumber;
        }

        /// <summary>
        /// This overload does not set PageNumber, so it keeps its default until the caller assigns
        /// it.
        /// </summary>
        internal CircleAnnotation(RectF bounds)
        {
            this.SetBounds(bounds);
        }
    }
}
