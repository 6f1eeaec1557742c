using Microsoft.Maui.Layouts;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// The base of the scheduler's layouts: it measures and arranges its children through <see cref="SchedulerLayoutManager"/>.
    /// </summary>
    internal abstract class SchedulerLayout : Layout
    {
        /// <summary>
        /// The layout manager created for this layout.
        /// </summary>
        private ILayoutManager? layoutManager;

        /// <summary>
        /// Measures the children within the constraints.
        /// </summary>
        /// <param name="widthConstraint">The width available.</param>
        /// <param name="heightConstraint">The height available.</param>
        /// <returns>The size the layout asks for.</returns>
        internal abstract Size LayoutMeasure(double widthConstraint, double heightConstraint);

        /// <summary>
        /// Arranges the children within the bounds.
        /// </summary>
        /// <param name="bounds">The bounds of the layout's content.</param>
        /// <returns>The size arranged.</returns>
        internal abstract Size LayoutArrangeChildren(Rect bounds);

        /// <summary>
        /// Places the layout and lets the layout manager arrange the children; the layouts place their children for right to left themselves.
        /// </summary>
        /// <param name="bounds">The bounds in the parent.</param>
        /// <returns>The size arranged.</returns>
        protected override Size ArrangeOverride(Rect bounds)
        {
            // The frame is set first so that Width and Height below are the arranged size and not
            // the size before this pass.
            this.Frame = this.ComputeFrame(bounds);
            // The manager is made once on the first arrange and kept for every later pass.
            ILayoutManager manager = this.layoutManager ??= this.CreateLayoutManager();
            // Children are arranged from the layout's own origin, not from the parent's offset,
            // and are not mirrored here for right to left.
            manager.ArrangeChildren(new Rect(0, 0, this.Width, this.Height));
            return this.Frame.Size;
        }
    }
}
