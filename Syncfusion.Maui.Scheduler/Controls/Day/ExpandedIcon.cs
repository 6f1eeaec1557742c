using Syncfusion.Maui.Core;
using Syncfusion.Maui.Graphics.Internals;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// The expander of the all-day row in the time ruler's column, beside the resource columns.
    /// </summary>
    internal class ExpandedIcon : SfView
    {
        #region Fields

        /// <summary>
        /// The scheduler's view information.
        /// </summary>
        private readonly ISchedulerViewInfo schedulerViewInfo;

        /// <summary>
        /// The day view that the expander belongs to.
        /// </summary>
        private readonly IDaysViewInteraction daysViewInteraction;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ExpandedIcon"/> class.
        /// </summary>
        /// <param name="appointments">The appointments of the all-day row.</param>
        /// <param name="schedulerViewInfo">The scheduler's view information.</param>
        /// <param name="daysViewInteraction">The day view that the expander belongs to.</param>
        /// <param name="onSemanticsNodeClick">Acts on a click of the expander's semantics node.</param>
        internal ExpandedIcon(List<SchedulerAppointment>? appointments, ISchedulerViewInfo schedulerViewInfo, IDaysViewInteraction daysViewInteraction, Action<SemanticsNode, bool> onSemanticsNodeClick)
        {
            this.schedulerViewInfo = schedulerViewInfo;
            this.daysViewInteraction = daysViewInteraction;
            // The expander draws itself and adds no child views.
            this.DrawingOrder = DrawingOrder.BelowContent;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Gets the expander's rectangle at the bottom of the column, or null when the all-day row can't expand.
        /// </summary>
        internal Rect? GetExpandableRect()
        {
            // With nothing to expand there is no rectangle, and OnDraw then draws nothing.
            if (!this.daysViewInteraction.IsExpandable())
            {
                return null;
            }

            // The expander is a 20-high strip at the bottom, clamped to the column. A height of 50
            // gives (0, 30, Width, 20); a height of 12 gives (0, 0, Width, 12).
            return new Rect(0, Math.Max(0, this.Height - 20), this.Width, Math.Min(20, this.Height));
        }

        /// <summary>
        /// Draws the expander again after the all-day appointments changed.
        /// </summary>
        internal void UpdateVisibleAppointments(List<SchedulerAppointment> appointments)
        {
            // Whether the row can expand, and whether it is expanded, is asked of the day view at
            // draw time, so a redraw is all that is needed here.
            this.InvalidateDrawable();
        }

        #endregion

        #region Protected Methods

        /// <inheritdoc/>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            Rect? rect = this.GetExpandableRect();
            if (rect != null)
            {
                // Only the text color follows TimeRulerTextStyle. The font size is fixed, so the
                // icon keeps its size when the ruler's font size changes.
                var style = new SchedulerTextStyle { TextColor = this.schedulerViewInfo.DaysView.TimeRulerTextStyle.TextColor, FontSize = SchedulerViewHelper.DefaultFontSize };
                bool isExpanded = this.daysViewInteraction.IsExpanded();
                // The last two flags are always opposite, so the icon shows exactly one of the
                // expanded and collapsed states.
                AppointmentsViewHelper.DrawSpanAppointmentIcon(canvas, rect.Value, style, false, false, isExpanded, !isExpanded);
            }
        }

        #endregion
    }
}
