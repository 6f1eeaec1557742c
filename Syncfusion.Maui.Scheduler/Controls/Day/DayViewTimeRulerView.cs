using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// The time ruler of the day views as a view of its own, beside the resource columns (it scrolls with the time slots).
    /// </summary>
    internal class DayViewTimeRulerView : SfView
    {
        #region Fields

        /// <summary>
        /// The scheduler's view information.
        /// </summary>
        private readonly ISchedulerViewInfo schedulerViewInfo;

        /// <summary>
        /// The height of the view port of the time slots.
        /// </summary>
        private double viewPortHeight;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DayViewTimeRulerView"/> class.
        /// </summary>
        /// <param name="schedulerViewInfo">The scheduler's view information.</param>
        internal DayViewTimeRulerView(ISchedulerViewInfo schedulerViewInfo)
        {
            this.schedulerViewInfo = schedulerViewInfo;
            // The ruler draws itself and adds no child views.
            this.DrawingOrder = DrawingOrder.BelowContent;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Measures and draws the ruler again.
        /// </summary>
        internal void InvalidateLayout()
        {
            this.InvalidateMeasure();
            this.InvalidateDrawable();
        }

        /// <summary>
        /// Updates the height of the view port, which the slots fill when their height is -1.
        /// </summary>
        internal void UpdateViewPortHeight(double height)
        {
            // No remeasure is asked for here, so a new height only takes effect once
            // InvalidateLayout or another measure runs.
            this.viewPortHeight = height;
        }

        #endregion

        #region Protected Methods

        /// <inheritdoc/>
        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            SchedulerDaysView daysView = this.schedulerViewInfo.DaysView;
            int slotCount = SchedulerViewHelper.GetHorizontalLinesCount(daysView, this.schedulerViewInfo.View);
            // A non-negative interval height gives a fixed total, e.g. 24 slots × 50 = 1200. A
            // negative one (-1) makes the ruler as tall as the view port. An interval height of 0
            // gives a height of 0.
            double height = daysView.TimeIntervalHeight >= 0 ? slotCount * daysView.TimeIntervalHeight : this.viewPortHeight;
            return new Size(daysView.TimeRulerWidth, height);
        }

        /// <inheritdoc/>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            SchedulerDaysView daysView = this.schedulerViewInfo.DaysView;
            int slotCount = SchedulerViewHelper.GetHorizontalLinesCount(daysView, this.schedulerViewInfo.View);
            // The slot height is worked out from the ruler's arranged height as well as the
            // interval height, so it can follow the view port height measured above.
            float slotHeight = SchedulerViewHelper.GetTimeIntervalSize(daysView.TimeIntervalHeight, this.schedulerViewInfo.View, this.Height, slotCount);
            // Save and restore the canvas state around the helper so that any stroke or font it
            // sets does not carry into later drawing on the same canvas.
            canvas.SaveState();
            SchedulerViewHelper.DrawTimeRuler(canvas, daysView, 0, (float)this.Width, slotHeight, slotCount);
            canvas.RestoreState();
        }

        #endregion
    }
}
