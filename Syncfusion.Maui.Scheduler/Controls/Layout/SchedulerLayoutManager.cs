using Microsoft.Maui.Layouts;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Hands the measure and arrange of a <see cref="SchedulerLayout"/> to the layout itself.
    /// </summary>
    internal class SchedulerLayoutManager : ILayoutManager
    {
        /// <summary>
        /// The layout measured and arranged.
        /// </summary>
        private readonly SchedulerLayout layout;

        /// <summary>
        /// Initializes a new instance of the <see cref="SchedulerLayoutManager"/> class.
        /// </summary>
        /// <param name="layout">The layout measured and arranged.</param>
        internal SchedulerLayoutManager(SchedulerLayout layout)
        {
            // The manager keeps no state of its own beyond this layout.
            this.layout = layout;
        }

        /// <inheritdoc/>
        public Size Measure(double widthConstraint, double heightConstraint)
        {
            // The constraints pass unchanged, and the layout's own override decides the size.
            return this.layout.LayoutMeasure(widthConstraint, heightConstraint);
        }

        /// <inheritdoc/>
        public Size ArrangeChildren(Rect bounds)
        {
            // The bounds pass unchanged, so the layout arranges in the coordinates it was given.
            return this.layout.LayoutArrangeChildren(bounds);
        }
    }
}
