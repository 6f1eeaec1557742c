using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Draws the mouse hover highlight of a time slot, an appointment or a view header date.
    /// </summary>
    internal class SchedulerMouseHoverView : SfView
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
        /// The slot (or all-day cell) under the mouse.
        /// </summary>
        private DateTime? hoverDate;

        /// <summary>
        /// The rectangles of the appointment under the mouse.
        /// </summary>
        private List<Rect>? appointmentRects;

        /// <summary>
        /// Whether the hovered cell is an all-day cell (its whole column is highlighted).
        /// </summary>
        private bool isAllDay;

        /// <summary>
        /// The id of the resource under the mouse.
        /// </summary>
        private object? resourceId;

        /// <summary>
        /// The view header date under the mouse.
        /// </summary>
        private DateTime? headerDate;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SchedulerMouseHoverView"/> class.
        /// </summary>
        /// <param name="schedulerViewInfo">The scheduler's view information.</param>
        /// <param name="visibleDates">The visible dates.</param>
        /// <param name="timeSlotCount">The number of time slots of a day.</param>
        /// <param name="isAllDay">Whether the view highlights all-day cells.</param>
        internal SchedulerMouseHoverView(ISchedulerViewInfo schedulerViewInfo, List<DateTime>? visibleDates, int timeSlotCount, bool isAllDay)
        {
            this.schedulerViewInfo = schedulerViewInfo;
            this.visibleDates = visibleDates;
            this.timeSlotCount = timeSlotCount;
            this.isAllDay = isAllDay;
            // BelowContent paints the highlight beneath the view's content, so the content stays
            // visible over the fill.
            this.DrawingOrder = DrawingOrder.BelowContent;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Removes the highlight of a slot or appointment.
        /// </summary>
        internal void UpdateMouseHover()
        {
            this.UpdateMouseHover(null, null, this.isAllDay, null, null);
        }

        /// <summary>
        /// Highlights the slot (or all-day cell) of a date, or the rectangles of an appointment.
        /// </summary>
        internal void UpdateMouseHover(DateTime? date, List<Rect>? appointmentRects, bool isAllDay, SchedulerAppointment? appointment, object? resourceId)
        {
            this.hoverDate = date;
            // Rectangles are kept only together with an appointment. With a null appointment, any
            // passed rectangles are dropped and the slot of the date is highlighted instead.
            this.appointmentRects = appointment == null ? null : appointmentRects;
            this.isAllDay = isAllDay;
            this.resourceId = resourceId;
            this.InvalidateDrawable();
        }

        /// <summary>
        /// Highlights the view header date under the mouse; a position of -1 removes it.
        /// </summary>
        internal void UpdateViewHeaderHover(int xPosition, DateTime? date, object? resourceId, bool isResourceHeader, int resourceIndex)
        {
            // A negative position clears only the header highlight. The resource id is replaced
            // either way, and the slot or appointment highlight is left as it is.
            this.headerDate = xPosition < 0 ? null : date;
            this.resourceId = resourceId;
            this.InvalidateDrawable();
        }

        /// <summary>
        /// Updates the visible dates.
        /// </summary>
        internal void UpdateVisibleDates(List<DateTime>? visibleDates)
        {
            this.visibleDates = visibleDates;
            // The hovered slot may no longer be among the new dates, so the slot and appointment
            // highlight is cleared. A header highlight stays.
            this.UpdateMouseHover();
        }

        /// <summary>
        /// Updates the number of time slots of a day.
        /// </summary>
        internal void UpdateTimeSlotCount(int timeSlotCount)
        {
            // No redraw here; the new count takes effect at the next draw.
            this.timeSlotCount = timeSlotCount;
        }

        /// <summary>
        /// Updates the horizontal scroll offset.
        /// </summary>
        internal void UpdateScrollOffset(double scrollOffset)
        {
            // The offset is not stored. The rectangles are worked out again from the current size
            // at the next draw.
            this.InvalidateDrawable();
        }

        /// <summary>
        /// Updates the width of all columns.
        /// </summary>
        internal void UpdateTotalDayViewWidth(double width)
        {
            this.InvalidateDrawable();
        }

        /// <summary>
        /// Gets the rectangles that the highlight fills, in this view's coordinates.
        /// </summary>
        internal List<Rect> GetHoverRects()
        {
            var rects = new List<Rect>();
            // With no visible dates, nothing is highlighted.
            if (this.visibleDates == null || this.visibleDates.Count == 0)
            {
                return rects;
            }

            bool isRTL = this.schedulerViewInfo.IsRTLLayout;
            // The branch order sets the priority: month cell, then header, then appointment, then
            // timeline slot, then day slot. In the month view a header date wins over a hover
            // date, and appointment rectangles win over both.
            if (this.schedulerViewInfo.View == SchedulerView.Month && this.appointmentRects == null && (this.headerDate ?? this.hoverDate) is DateTime monthDate)
            {
                rects.Add(MonthView.GetCellRect(this.schedulerViewInfo, this.visibleDates, monthDate, this.Width, this.Height, this.headerDate != null));
            }
            else if (this.headerDate != null)
            {
                // The match is by day only; the time of the header date is ignored.
                int index = this.visibleDates.FindIndex(date => date.Date == this.headerDate.Value.Date);
                rects.Add(SchedulerViewHelper.GetViewHeaderCellRect(this.schedulerViewInfo, this.visibleDates.Count, index, this.Width, this.Height));
            }
            else if (this.appointmentRects != null)
            {
                rects.AddRange(this.appointmentRects);
            }
            else if (this.hoverDate != null && SchedulerViewHelper.IsTimelineView(this.schedulerViewInfo.View))
            {
                rects.Add(TimelineView.GetSlotRect(this.schedulerViewInfo, this.visibleDates, this.timeSlotCount, this.Width, this.hoverDate.Value, this.resourceId, this.Height));
            }
            else if (this.hoverDate != null)
            {
                // Gives the left edge and width of the column for the hovered date and resource.
                SelectionHelper.CellSelectionStartXPosition(new RectF(0, 0, (float)this.Width, (float)this.Height), this.schedulerViewInfo, this.visibleDates, this.hoverDate, this.resourceId, out float cellWidth, out float startX, isRTL);
                if (this.isAllDay)
                {
                    // An all-day hover fills the full height of this view in that column.
                    rects.Add(new Rect(startX, 0, cellWidth, this.Height));
                }
                else
                {
                    SchedulerDaysView daysView = this.schedulerViewInfo.DaysView;
                    float slotHeight = SchedulerViewHelper.GetTimeIntervalSize(daysView.TimeIntervalHeight, this.schedulerViewInfo.View, this.Height, this.timeSlotCount);
                    // Slot index from the start hour. For example, StartHour 9, a 30 minute
                    // interval and a hover at 10:45 give (645 - 540) / 30 = 3.5, truncated to 3,
                    // so the top is 3 * slotHeight.
                    int slot = (int)((this.hoverDate.Value.TimeOfDay.TotalMinutes - (daysView.StartHour * 60)) / SchedulerViewHelper.GetTimeInterval(daysView));
                    rects.Add(new Rect(startX, slot * slotHeight, cellWidth, slotHeight));
                }
            }

            return rects;
        }

        #endregion

        #region Protected Methods

        /// <inheritdoc/>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            // Saving and restoring the state keeps the fill color from reaching later drawing on
            // the canvas.
            canvas.SaveState();
            // A hover color set on the scheduler wins over the default.
            canvas.FillColor = this.schedulerViewInfo.SchedulerHoverColor ?? SelectionHelper.GetMouseHoverColor();
            foreach (Rect rect in this.GetHoverRects())
            {
                canvas.FillRectangle(rect);
            }

            canvas.RestoreState();
        }

        #endregion
    }
}
