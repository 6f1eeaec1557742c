using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Draws the time slots of the timeline views: a column per slot along the time axis (a day per column in TimelineMonth), the disabled dates,
    /// the special time regions and a line under each resource's row. Its width is three view ports, placed about the scroll offset.
    /// </summary>
    internal class TimelineView : SfView
    {
        #region Fields

        /// <summary>
        /// The scheduler's view information.
        /// </summary>
        private readonly ISchedulerViewInfo schedulerViewInfo;

        /// <summary>
        /// The visible dates.
        /// </summary>
        private List<DateTime> visibleDates;

        /// <summary>
        /// The disabled dates.
        /// </summary>
        private List<DateTime>? disabledDates;

        /// <summary>
        /// The visible special time regions.
        /// </summary>
        private List<SchedulerTimeRegion>? visibleTimeRegions;

        /// <summary>
        /// The number of time slots of a day.
        /// </summary>
        private int timeSlotCount;

        /// <summary>
        /// The horizontal scroll offset of the time slots.
        /// </summary>
        private double scrollOffset;

        /// <summary>
        /// The width of all time slots.
        /// </summary>
        private double totalTimelineWidth;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TimelineView"/> class.
        /// </summary>
        /// <param name="visibleDates">The visible dates.</param>
        /// <param name="disabledDates">The disabled dates.</param>
        /// <param name="schedulerViewInfo">The scheduler's view information.</param>
        /// <param name="timeSlotCount">The number of time slots of a day.</param>
        internal TimelineView(List<DateTime> visibleDates, List<DateTime>? disabledDates, ISchedulerViewInfo schedulerViewInfo, int timeSlotCount)
        {
            this.visibleDates = visibleDates;
            this.disabledDates = disabledDates;
            this.schedulerViewInfo = schedulerViewInfo;
            this.timeSlotCount = timeSlotCount;
            this.DrawingOrder = DrawingOrder.BelowContent;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Gets the position of a time along the time axis from the start of the first date (left to right): its slot's share of its date's slots,
        /// its share of the day in TimelineMonth; a time before the start hour sits at its date's start, one after the end hour at its end,
        /// and a date that does not show at the start of the next date that does.
        /// </summary>
        internal static double GetTimePosition(ISchedulerViewInfo schedulerViewInfo, List<DateTime> visibleDates, int timeSlotCount, double totalWidth, DateTime time)
        {
            // Also guards the divisions below.
            if (visibleDates.Count == 0 || timeSlotCount == 0)
            {
                return 0;
            }

            double dayWidth = totalWidth / visibleDates.Count;
            int dateIndex = visibleDates.FindIndex(date => date.Date == time.Date);
            if (dateIndex < 0)
            {
                // A date that does not show maps to the start of the next date that does. For
                // example, with 2 earlier visible dates and a day width of 300, the result is 600.
                return visibleDates.Count(date => date.Date < time.Date) * dayWidth;
            }

            SchedulerTimelineView timelineView = schedulerViewInfo.TimelineView;
            if (schedulerViewInfo.View == SchedulerView.TimelineMonth)
            {
                // For example, 18:00 on date index 2 with a day width of 100 gives 2.75 * 100 =
                // 275.
                return (dateIndex + (time.TimeOfDay.TotalHours / 24)) * dayWidth;
            }

            // For example, with hours 9 to 17, a 60-minute interval, 8 slots and a day width of
            // 800, 12:30 gives 210 minutes, which is 3.5 slots of 100. At index 1 the result is
            // 800 + 350 = 1150. Math.Min stops it at the date's end.
            double minutes = Math.Clamp(time.TimeOfDay.TotalMinutes - (timelineView.StartHour * 60), 0, Math.Max(0, (timelineView.EndHour - timelineView.StartHour) * 60));
            return (dateIndex * dayWidth) + Math.Min(dayWidth, minutes / SchedulerViewHelper.GetTimeInterval(timelineView) * (dayWidth / timeSlotCount));
        }

        /// <summary>
        /// Gets the rectangle of the time slot that starts at a time (the date's cell in TimelineMonth), in a resource's row or over the whole height; mirrored right to left.
        /// </summary>
        internal static Rect GetSlotRect(ISchedulerViewInfo schedulerViewInfo, List<DateTime> visibleDates, int timeSlotCount, double totalWidth, DateTime slot, object? resourceId, double height)
        {
            SchedulerTimelineView timelineView = schedulerViewInfo.TimelineView;
            // Math.Max keeps the division defined when there are no dates or no slots.
            double slotWidth = totalWidth / Math.Max(1, visibleDates.Count * timeSlotCount);
            int dateIndex = visibleDates.FindIndex(date => date.Date == slot.Date);
            // TimelineMonth always takes the date's first slot.
            int slotIndex = schedulerViewInfo.View == SchedulerView.TimelineMonth ? 0 : (int)((slot.TimeOfDay.TotalMinutes - (timelineView.StartHour * 60)) / SchedulerViewHelper.GetTimeInterval(timelineView));
            double x = ((dateIndex * timeSlotCount) + slotIndex) * slotWidth;
            double top = 0;
            int resourceIndex = ResourceViewHelper.GetResourceIndex(schedulerViewInfo.SchedulerResources, resourceId);
            // The row moves only when resources show and the id is found; otherwise the top is 0
            // and the caller's height is kept.
            if (ResourceViewHelper.CanShowResourceView(schedulerViewInfo) && resourceIndex >= 0)
            {
                // Replaces the caller's height with the resource row's height.
                top = ResourceViewHelper.GetTimelineResourceStartYPosition(schedulerViewInfo, resourceIndex, ref height);
            }

            // Mirrors the slot from the right edge in right-to-left layouts.
            return new Rect(schedulerViewInfo.IsRTLLayout ? totalWidth - x - slotWidth : x, top, slotWidth, height);
        }

        /// <summary>
        /// Updates the visible dates.
        /// </summary>
        internal void UpdateVisibleDatesChange(List<DateTime> visibleDates)
        {
            this.visibleDates = visibleDates;
            this.InvalidateDrawable();
        }

        /// <summary>
        /// Updates the disabled dates.
        /// </summary>
        internal void UpdateDisabledDatesChange(List<DateTime>? disabledDates)
        {
            this.disabledDates = disabledDates;
            this.InvalidateDrawable();
        }

        /// <summary>
        /// Updates the visible special time regions.
        /// </summary>
        internal void UpdateVisibleTimeRegions(List<SchedulerTimeRegion>? visibleTimeRegions)
        {
            this.visibleTimeRegions = visibleTimeRegions;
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
            // Does not redraw.
            this.scrollOffset = scrollOffset;
        }

        /// <summary>
        /// Updates the width of all time slots.
        /// </summary>
        internal void UpdateTotalTimelineWidth(double width)
        {
            // Does not redraw.
            this.totalTimelineWidth = width;
        }

        #endregion

        #region Protected Methods

        /// <inheritdoc/>
        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            // The view takes all of the space it is offered.
            return new Size(widthConstraint, heightConstraint);
        }

        /// <inheritdoc/>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            // A count of 0 would make the slot width below infinite.
            int columnCount = this.visibleDates.Count * this.timeSlotCount;
            if (columnCount == 0)
            {
                return;
            }

            bool isRTL = this.schedulerViewInfo.IsRTLLayout;
            float width = (float)this.totalTimelineWidth;
            float height = (float)this.Height;
            float slotWidth = width / columnCount;
            float dayWidth = width / this.visibleDates.Count;
            // The view starts at this point of the timeline, about the scroll offset.
            float startX = (float)SchedulerViewHelper.GetViewPortStart(this.scrollOffset, this.Width);
            canvas.SaveState();
            if (this.schedulerViewInfo.View != SchedulerView.TimelineMonth && this.visibleTimeRegions != null)
            {
                // Time regions are given startX themselves, so they are drawn before the canvas is
                // shifted.
                TimeRegionHelper.DrawTimeRegions(this.visibleTimeRegions, this.schedulerViewInfo.TimelineView, this.visibleDates, canvas, height, slotWidth, true, isRTL, 0, this.schedulerViewInfo, startX);
            }

            // From here on, drawing uses timeline coordinates, shifted so startX meets the view's
            // left edge.
            canvas.Translate(-startX, 0);
            canvas.FillColor = SchedulerViewHelper.BrushToColorConverter(this.schedulerViewInfo.DisabledDateBackground);
            for (int index = 0; index < this.visibleDates.Count; index++)
            {
                if (this.disabledDates != null && this.disabledDates.Contains(this.visibleDates[index].Date))
                {
                    // Right to left, disabled dates are filled from the right edge.
                    canvas.FillRectangle(isRTL ? width - ((index + 1) * dayWidth) : index * dayWidth, 0, dayWidth, height);
                }
            }

            // The lines of the slots about the view port; they stand alike from either side, so right to left draws them the same.
            canvas.StrokeColor = SchedulerViewHelper.BrushToColorConverter(this.schedulerViewInfo.CellBorderBrush);
            canvas.StrokeSize = 1;
            // Only the columns between startX and startX + Width get a line. Column 0 is skipped,
            // and the last line can sit at the total width. For example, a slot width of 100,
            // startX 450 and a width of 900 draw columns 4 to 14.
            int lastColumn = Math.Min(columnCount, (int)((startX + this.Width) / slotWidth) + 1);
            for (int column = Math.Max(1, (int)(startX / slotWidth)); column <= lastColumn; column++)
            {
                canvas.DrawLine(column * slotWidth, 0, column * slotWidth, height);
            }

            if (ResourceViewHelper.CanShowResourceView(this.schedulerViewInfo))
            {
                for (int index = 0; index < this.schedulerViewInfo.SchedulerResources.Count; index++)
                {
                    double rowHeight = 0;
                    float bottom = (float)(ResourceViewHelper.GetTimelineResourceStartYPosition(this.schedulerViewInfo, index, ref rowHeight) + rowHeight);
                    // Each row line spans only the part of the timeline the view covers.
                    canvas.DrawLine(startX, bottom, startX + (float)this.Width, bottom);
                }
            }

            canvas.RestoreState();
        }

        #endregion
    }
}
