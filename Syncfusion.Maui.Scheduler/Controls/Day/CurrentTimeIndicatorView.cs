using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Draws the line that marks the current time across today's column of the day views, or down the time slots of the timeline views.
    /// </summary>
    internal class CurrentTimeIndicatorView : SfView
    {
        #region Fields

        /// <summary>
        /// The scheduler's view information.
        /// </summary>
        private readonly ISchedulerViewInfo schedulerViewInfo;

        /// <summary>
        /// The visible dates.
        /// </summary>
        private List<DateTime>? visibleDates;

        /// <summary>
        /// The number of time slots of a day.
        /// </summary>
        private int timeSlotCount;

        /// <summary>
        /// The horizontal scroll offset, while the columns are wider than the view port.
        /// </summary>
        private double scrollOffset;

        /// <summary>
        /// The width of all columns, while they are wider than the view port.
        /// </summary>
        private double totalDayViewWidth;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CurrentTimeIndicatorView"/> class.
        /// </summary>
        /// <param name="schedulerViewInfo">The scheduler's view information.</param>
        /// <param name="visibleDates">The visible dates.</param>
        /// <param name="timeSlotCount">The number of time slots of a day.</param>
        internal CurrentTimeIndicatorView(ISchedulerViewInfo schedulerViewInfo, List<DateTime>? visibleDates, int timeSlotCount)
        {
            this.schedulerViewInfo = schedulerViewInfo;
            this.visibleDates = visibleDates;
            this.timeSlotCount = timeSlotCount;
            this.DrawingOrder = DrawingOrder.BelowContent;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Draws the indicator again at the current time.
        /// </summary>
        internal void UpdateCurrentTimeIndicator()
        {
            this.InvalidateDrawable();
        }

        /// <summary>
        /// Updates the visible dates.
        /// </summary>
        internal void UpdateVisibleDates(List<DateTime>? visibleDates)
        {
            this.visibleDates = visibleDates;
            this.InvalidateDrawable();
        }

        /// <summary>
        /// Updates the number of time slots of a day.
        /// </summary>
        internal void UpdateTimeSlotCount(int timeSlotCount)
        {
            this.timeSlotCount = timeSlotCount;
            this.InvalidateDrawable();
        }

        /// <summary>
        /// Updates the horizontal scroll offset.
        /// </summary>
        internal void UpdateScrollOffset(double scrollOffset)
        {
            this.scrollOffset = scrollOffset;
        }

        /// <summary>
        /// Updates the width of all columns.
        /// </summary>
        internal void UpdateTotalDayViewWidth(double width)
        {
            this.totalDayViewWidth = width;
        }

        /// <summary>
        /// Gets the line of the current time (its start, and its length across today's column), or null when today or the time does not show.
        /// </summary>
        internal RectF? GetIndicatorLine()
        {
            if (this.visibleDates == null || this.visibleDates.Count == 0)
            {
                return null;
            }

            SchedulerDaysView daysView = this.schedulerViewInfo.DaysView;
            SchedulerTimeSlotView timeSlotView = this.GetTimeSlotView();
            // The current time is taken in the scheduler's time zone, so both the date match and
            // the minutes below follow that zone rather than the device's.
            DateTime now = TimeZoneInfo.ConvertTime(DateTime.Now, TimeZoneInfo.Local, this.schedulerViewInfo.TimeZone);
            // -1 when today is not among the visible dates.
            int dateIndex = this.visibleDates.FindIndex(date => date.Date == now.Date);
            // Minutes past the first shown hour: with a start hour of 8 and a time of 9:30, 90.
            double minutes = now.TimeOfDay.TotalMinutes - (timeSlotView.StartHour * 60);
            // Before the start hour or past the end hour there is no line; at exactly the end hour
            // it still shows, on the bottom edge.
            if (dateIndex < 0 || minutes < 0 || now.TimeOfDay.TotalHours > timeSlotView.EndHour)
            {
                return null;
            }

            if (timeSlotView != daysView)
            {
                // The timeline views: a line down the time slots at the current time.
                double position = TimelineView.GetTimePosition(this.schedulerViewInfo, this.visibleDates, this.timeSlotCount, this.totalDayViewWidth, now);
                // A zero-width rectangle, so a vertical line the height of the view. In RTL the
                // position is mirrored across all the columns, then the view port start is taken
                // off to reach this view's coordinates.
                return new RectF((float)((this.schedulerViewInfo.IsRTLLayout ? this.totalDayViewWidth - position : position) - SchedulerViewHelper.GetViewPortStart(this.scrollOffset, this.Width)), 0, 0, (float)this.Height);
            }

            bool isRTL = this.schedulerViewInfo.IsRTLLayout;
            // In the horizontal resource view on desktop the columns start at 0; otherwise the
            // time ruler comes first in the width.
            float rulerWidth = SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.schedulerViewInfo) ? 0 : (float)daysView.TimeRulerWidth;
            // While virtualized, the columns divide the width of all columns rather than this
            // view's width.
            float width = (float)(this.schedulerViewInfo.IsVirtualizationNeeded ? this.totalDayViewWidth : this.Width);
            float cellWidth = (width - rulerWidth) / this.visibleDates.Count;
            float slotHeight = SchedulerViewHelper.GetTimeIntervalSize(daysView.TimeIntervalHeight, this.schedulerViewInfo.View, this.Height, this.timeSlotCount);
            // In RTL the ruler sits on the right and the dates run backwards: with 5 dates and
            // cells 150 wide, index 1 takes slot 3, so x is 450.
            float x = (isRTL ? 0 : rulerWidth) + ((isRTL ? this.visibleDates.Count - 1 - dateIndex : dateIndex) * cellWidth);
            float startX = this.schedulerViewInfo.IsVirtualizationNeeded ? (float)SchedulerViewHelper.GetViewPortStart(this.scrollOffset, this.Width) : 0;
            // A zero-height rectangle across the column: with 90 minutes, a 30-minute interval and
            // slots 50 high, the top is 150.
            return new RectF(x - startX, (float)(minutes / SchedulerViewHelper.GetTimeInterval(daysView) * slotHeight), cellWidth, 0);
        }

        #endregion

        #region Protected Methods

        /// <inheritdoc/>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            RectF? line = this.GetIndicatorLine();
            if (line == null)
            {
                return;
            }

            Color color = SchedulerViewHelper.BrushToColorConverter(this.GetTimeSlotView().CurrentTimeIndicatorBrush);
            // The circle marks the line's start, which is its right end in RTL.
            float circleX = this.schedulerViewInfo.IsRTLLayout ? line.Value.Right : line.Value.Left;
            // State is saved so that the stroke and fill set here do not carry over to later
            // drawing.
            canvas.SaveState();
            canvas.StrokeColor = color;
            canvas.StrokeSize = 2;
            canvas.DrawLine(line.Value.Left, line.Value.Top, line.Value.Right, line.Value.Bottom);
            canvas.FillColor = color;
            canvas.FillCircle(circleX, line.Value.Top, 5);
            canvas.RestoreState();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Gets the settings of the view's time slots: the timeline views' or the day views'.
        /// </summary>
        private SchedulerTimeSlotView GetTimeSlotView()
        {
            return SchedulerViewHelper.IsTimelineView(this.schedulerViewInfo.View) ? this.schedulerViewInfo.TimelineView : this.schedulerViewInfo.DaysView;
        }

        #endregion
    }
}
