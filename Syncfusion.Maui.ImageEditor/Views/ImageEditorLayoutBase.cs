namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Represents a layout of the editor that measures and arranges its children itself, through its layout manager.
    /// </summary>
    internal abstract class ImageEditorLayoutBase : Layout
    {
        /// <summary>
        /// Measures the children.
        /// </summary>
        /// <param name="widthConstraint">The width constraint.</param>
        /// <param name="heightConstraint">The height constraint.</param>
        /// <returns>The size of the layout.</returns>
        internal abstract Size LayoutMeasure(double widthConstraint, double heightConstraint);

        /// <summary>
        /// Arranges the children.
        /// </summary>
        /// <param name="bounds">The bounds of the layout.</param>
        /// <returns>The size of the layout.</returns>
        internal abstract Size LayoutArrangeChildren(Rect bounds);
    }
}
