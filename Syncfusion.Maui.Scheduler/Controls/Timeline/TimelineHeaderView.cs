using System.Globalization;
using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Draws the header of the timeline views over the whole width of the time slots (it scrolls with them): each date over its slots and the time ruler below
    /// (the start of each slot), the date's text within the view port; in TimelineMonth each date's day name over its number. Today shows in the today brush, disabled dates greyed.
    /// </summary>
    internal class TimelineHeaderView : SfView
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
        private List<DateTime> disabledDates;

        /// <summary>
        /// The number of time slots of a day.
        /// </summary>
        private int timeSlotCount;

        /// <summary>
        /// The width of all time slots.
        /// </summary>
        private double totalTimelineWidth;

        /// <summary>
        /// The part of the header in the view port: its start and width.
        /// </summary>
        private (double Start, double Width) viewPort;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TimelineHeaderView"/> class.
        /// </summary>
        /// <param name="schedulerViewInfo">The scheduler's view information.</param>
        /// <param name="visibleDates">The visible dates.</param>
        /// <param name="disabledDates">The disabled dates.</param>
        /// <param name="timeSlotCount">The number of time slots of a day.</param>
        internal TimelineHeaderView(ISchedulerViewInfo schedulerViewInfo, List<DateTime> visibleDates, List<DateTime> disabledDates, int timeSlotCount)
        {
            this.schedulerViewInfo = schedulerViewInfo;
            this.visibleDates = visibleDates;
            this.disabledDates = disabledDates;
            this.timeSlotCount = timeSlotCount;
            this.DrawingOrder = DrawingOrder.BelowContent;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Gets the rectangle of a visible date over its slots (the whole height in TimelineMonth, the upper half above the time ruler otherwise).
        /// </summary>
        internal Rect GetDateRect(int index)
        {
            // Math.Max keeps the division defined when no dates show. For example, a width of 2400
            // over 3 dates gives 800 per date, and right to left puts index 0 at x = 1600.
            double dayWidth = this.totalTimelineWidth / Math.Max(1, this.visibleDates.Count);
            double x = this.schedulerViewInfo.IsRTLLayout ? this.totalTimelineWidth - ((index + 1) * dayWidth) : index * dayWidth;
            // Outside TimelineMonth, the lower half is left for the time ruler.
            return new Rect(x, 0, dayWidth, this.schedulerViewInfo.View == SchedulerView.TimelineMonth ? this.Height : this.Height / 2);
        }

        /// <summary>
        /// Updates the visible dates.
        /// </summary>
        internal void UpdateVisibleDates(List<DateTime> visibleDates)
        {
            this.visibleDates = visibleDates;
            this.InvalidateDrawable();
        }

        /// <summary>
        /// Updates the disabled dates.
        /// </summary>
        internal void UpdateDisabledDatesChange(List<DateTime> disabledDates)
        {
            this.disabledDates = disabledDates;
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
        /// Updates the part of the header in the view port, in which the dates' texts stay while their slots scroll.
        /// </summary>
        internal void UpdateScrollOffset(double scrollOffset, double viewPortWidth)
        {
            // The date texts are clipped to this span.
            this.viewPort = (scrollOffset, viewPortWidth);
            this.InvalidateDrawable();
        }

        /// <summary>
        /// Updates the width of all time slots, which the header spans.
        /// </summary>
        internal void UpdateTotalTimelineWidth(double width)
        {
            // Re-measures only on a change; MeasureContent reports this width.
            if (this.totalTimelineWidth != width)
            {
                this.totalTimelineWidth = width;
                this.InvalidateMeasure();
            }
        }

        #endregion

        #region Protected Methods

        /// <inheritdoc/>
        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            return new Size(this.totalTimelineWidth, heightConstraint);
        }

        /// <inheritdoc/>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            // Also keeps the slot width below from dividing by zero.
            if (this.visibleDates.Count == 0 || this.timeSlotCount == 0)
            {
                return;
            }

            SchedulerViewHeaderSettings settings = this.schedulerViewInfo.DaysView.ViewHeaderSettings;
            SchedulerTimelineView timelineView = this.schedulerViewInfo.TimelineView;
            CultureInfo culture = SchedulerViewHelper.GetCurrentUICultureInfo(this.schedulerViewInfo.CalendarType);
            // Today is taken in the scheduler's time zone, not the device's.
            DateTime today = TimeZoneInfo.ConvertTime(DateTime.Now, TimeZoneInfo.Local, this.schedulerViewInfo.TimeZone).Date;
            bool isRTL = this.schedulerViewInfo.IsRTLLayout;
            bool isMonth = this.schedulerViewInfo.View == SchedulerView.TimelineMonth;
            // TimelineMonth centres its texts; the other views align them to the start side of the
            // layout direction.
            HorizontalAlignment alignment = isMonth ? HorizontalAlignment.Center : isRTL ? HorizontalAlignment.Right : HorizontalAlignment.Left;
            // For example, 2400 over 3 dates of 8 slots each gives slots of 100.
            double slotWidth = this.totalTimelineWidth / (this.visibleDates.Count * this.timeSlotCount);
            canvas.SaveState();
            canvas.FillColor = SchedulerViewHelper.BrushToColorConverter(settings.Background);
            canvas.FillRectangle(dirtyRect);
            canvas.StrokeColor = SchedulerViewHelper.BrushToColorConverter(this.schedulerViewInfo.CellBorderBrush);
            canvas.StrokeSize = 1;
            for (int index = 0; index < this.visibleDates.Count; index++)
            {
                DateTime date = this.visibleDates[index];
                Rect cell = this.GetDateRect(index);
                // A date counts as disabled if it is listed or falls outside the minimum and
                // maximum range.
                bool isDisabled = this.disabledDates.Contains(date.Date) || SchedulerViewHelper.IsOutsideMinMaxDateRange(this.schedulerViewInfo.MinimumDateTime, this.schedulerViewInfo.MaximumDateTime, date, true);
                SchedulerTextStyle dayStyle = isDisabled ? this.schedulerViewInfo.DisabledDateTextStyle : settings.DayTextStyle;
                SchedulerTextStyle dateStyle = isDisabled ? this.schedulerViewInfo.DisabledDateTextStyle : settings.DateTextStyle;
                // Today takes the today brush in bold even when disabled, keeping the font size of
                // the style chosen above.
                if (date.Date == today)
                {
                    Color todayColor = SchedulerViewHelper.BrushToColorConverter(this.schedulerViewInfo.TodayHighlightBrush);
                    dayStyle = new SchedulerTextStyle { TextColor = todayColor, FontSize = SchedulerViewHelper.GetFontSize(dayStyle), FontAttributes = FontAttributes.Bold };
                    dateStyle = new SchedulerTextStyle { TextColor = todayColor, FontSize = SchedulerViewHelper.GetFontSize(dateStyle), FontAttributes = FontAttributes.Bold };
                }

                if (isMonth)
                {
                    SchedulerViewHelper.DrawText(canvas, date.ToString("ddd", culture), dayStyle, new Rect(cell.X, cell.Y, cell.Width, cell.Height / 2), alignment, VerticalAlignment.Bottom);
                    SchedulerViewHelper.DrawText(canvas, date.Day.ToString(culture), dateStyle, new Rect(cell.X, cell.Y + (cell.Height / 2), cell.Width, cell.Height / 2), alignment, VerticalAlignment.Center);
                }
                else
                {
                    // The date's text is clipped to where its cell meets the view port, inset by 5
                    // on each side, so it stays in view while the cell is partly scrolled off.
                    double left = Math.Max(cell.X, this.viewPort.Start);
                    double right = Math.Min(cell.Right, this.viewPort.Start + this.viewPort.Width);
                    SchedulerViewHelper.DrawText(canvas, date.ToString("dddd, d MMMM", culture), dayStyle, new Rect(left + 5, cell.Y, right - left - 10, cell.Height), alignment, VerticalAlignment.Center);
                    for (int slot = 0; slot < this.timeSlotCount; slot++)
                    {
                        // Slot labels use invariant HH:mm whatever the culture.
                        DateTime time = date.AddHours(timelineView.StartHour).AddMinutes(slot * SchedulerViewHelper.GetTimeInterval(timelineView));
                        // Right to left, the slots run from the date's right edge.
                        double x = isRTL ? cell.Right - ((slot + 1) * slotWidth) : cell.X + (slot * slotWidth);
                        SchedulerViewHelper.DrawText(canvas, time.ToString("HH:mm", CultureInfo.InvariantCulture), timelineView.TimeRulerTextStyle, new Rect(x + 4, cell.Bottom, slotWidth - 8, this.Height - cell.Bottom), alignment, VerticalAlignment.Center);
                        // A line at each slot's start, across the time ruler only.
                        canvas.DrawLine((float)x, (float)cell.Bottom, (float)x, (float)this.Height);
                    }
                }

                // A line at each date's left edge, across the whole height.
                canvas.DrawLine((float)cell.X, 0, (float)cell.X, (float)this.Height);
            }

            // The half-pixel inset keeps the 1-pixel bottom line inside the view.
            canvas.DrawLine(0, (float)this.Height - 0.5f, (float)this.totalTimelineWidth, (float)this.Height - 0.5f);
            canvas.RestoreState();
        }

        #endregion
    }
}
