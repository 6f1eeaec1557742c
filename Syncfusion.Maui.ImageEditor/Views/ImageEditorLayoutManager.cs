using Microsoft.Maui.Layouts;

namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Represents the layout manager that hands the measure and arrangement to an editor layout.
    /// </summary>
    internal class ImageEditorLayoutManager : ILayoutManager
    {
        /// <summary>The layout.</summary>
        private readonly ImageEditorLayoutBase layout;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageEditorLayoutManager"/> class.
        /// </summary>
        /// <param name="layout">The layout.</param>
        internal ImageEditorLayoutManager(ImageEditorLayoutBase layout)
        {
            // The manager keeps no state of its own and only forwards, so measure and arrange
            // follow whatever the layout computes.
            this.layout = layout;
        }

        /// <summary>Measures the layout.</summary>
        public Size Measure(double widthConstraint, double heightConstraint)
        {
            // Constraints pass through as given, including infinite ones.
            return this.layout.LayoutMeasure(widthConstraint, heightConstraint);
        }

        /// <summary>Arranges the layout's children.</summary>
        public Size ArrangeChildren(Rect bounds)
        {
            return this.layout.LayoutArrangeChildren(bounds);
        }
    }
}
