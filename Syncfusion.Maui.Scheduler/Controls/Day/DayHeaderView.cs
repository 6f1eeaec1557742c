using System.Globalization;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Graphics.Internals;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Draws the view header of the day views: each date's day name and number (today in a circle, disabled dates greyed) and the week number.
    /// </summary>
    internal class DayHeaderView : SfView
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
        /// Acts on a click of a date's semantics node.
        /// </summary>
        private readonly Action<SemanticsNode> onSemanticsNodeClick;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DayHeaderView"/> class.
        /// </summary>
        /// <param name="schedulerViewInfo">The scheduler's view information.</param>
        /// <param name="visibleDates">The visible dates.</param>
        /// <param name="disabledDates">The disabled dates.</param>
        /// <param name="onSemanticsNodeClick">Acts on a click of a date's semantics node.</param>
        internal DayHeaderView(ISchedulerViewInfo schedulerViewInfo, List<DateTime> visibleDates, List<DateTime> disabledDates, Action<SemanticsNode> onSemanticsNodeClick)
        {
            this.schedulerViewInfo = schedulerViewInfo;
            this.visibleDates = visibleDates;
            this.disabledDates = disabledDates;
            this.onSemanticsNodeClick = onSemanticsNodeClick;
            this.DrawingOrder = DrawingOrder.BelowContent;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the rectangle of the week number, in the time ruler's column.
        /// </summary>
        internal RectF WeekNumberRect
        {
            get
            {
                float rulerWidth = (float)this.schedulerViewInfo.DaysView.TimeRulerWidth;
                // The week number box is at most 24 high and is centred vertically. For example, a
                // height of 50 gives y = 13.
                float height = Math.Min(24, (float)this.Height);
                // In RTL the time ruler sits on the right edge, so the box starts at Width -
                // rulerWidth.
                float x = this.schedulerViewInfo.IsRTLLayout ? (float)this.Width - rulerWidth : 0;
                // A 5-unit inset on each side, clamped at zero for rulers narrower than 10. For
                // example, a ruler of 60 gives x + 5 and a width of 50.
                return new RectF(x + 5, ((float)this.Height - height) / 2, Math.Max(0, rulerWidth - 10), height);
            }
        }

        /// <summary>
        /// Gets the week number of the first visible date.
        /// </summary>
        internal int WeekNumber
        {
            get
            {
                CultureInfo culture = SchedulerViewHelper.GetCurrentUICultureInfo(this.schedulerViewInfo.CalendarType);
                // Requires at least one visible date. OnDraw returns early on an empty list before
                // it can read this.
                return culture.Calendar.GetWeekOfYear(this.visibleDates[0], CalendarWeekRule.FirstFourDayWeek, this.schedulerViewInfo.FirstDayOfWeek);
            }
        }

        #endregion

        #region Internal Methods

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
        /// Draws the header again when the day may have changed.
        /// </summary>
        internal void UpdateTodayTimer()
        {
            this.InvalidateDrawable();
        }

        /// <summary>
        /// Measures the header again.
        /// </summary>
        internal void InvalidateTemplateMeasure()
        {
            this.InvalidateMeasure();
        }

        /// <summary>
        /// Releases the header's template views; the header draws its dates and has none.
        /// </summary>
        internal void RemoveViewHeaderTemplateHandler()
        {
        }

        /// <summary>
        /// Gets the rectangle of a visible date's cell.
        /// </summary>
        internal Rect GetDateRect(int index)
        {
            // The cell geometry comes from the shared view header helper, so the rectangles here
            // match the other view header cells for the same date count and size.
            return SchedulerViewHelper.GetViewHeaderCellRect(this.schedulerViewInfo, this.visibleDates.Count, index, this.Width, this.Height);
        }

        /// <summary>
        /// Gets the header's cells with their dates: a cell per date, or beside resource columns a cell per date over its resources (grouped by date) or per column (grouped by resource).
        /// </summary>
        internal List<(DateTime Date, Rect Rect)> GetCells()
        {
            var cells = new List<(DateTime Date, Rect Rect)>();
            int datesCount = this.visibleDates.Count;
            // Outside the horizontal resource layout there is one cell per visible date.
            if (!SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.schedulerViewInfo))
            {
                cells.AddRange(this.visibleDates.Select((date, index) => (date, this.GetDateRect(index))));
                return cells;
            }

            // With resources there is one column per date and resource. For example, 3 dates and 2
            // resources give 6 columns; otherwise there is one column per date.
            int columnCount = SchedulerViewHelper.IsResourceType(this.schedulerViewInfo) ? datesCount * this.schedulerViewInfo.SchedulerResources.Count : datesCount;
            double cellWidth = this.Width / columnCount;
            for (int column = 0; column < columnCount; column++)
            {
                // Consecutive columns cycle through the dates. With 3 dates, column 4 shows date
                // 1, so each run of 3 columns repeats every date.
                int dateIndex = SchedulerViewHelper.IsResourceType(this.schedulerViewInfo) ? column % datesCount : column;
                // In RTL the columns are mirrored, so column 0 of 6 is placed at 5 * cellWidth.
                double x = (this.schedulerViewInfo.IsRTLLayout ? columnCount - 1 - column : column) * cellWidth;
                cells.Add((this.visibleDates[dateIndex], new Rect(x, 0, cellWidth, this.Height)));
            }

            return cells;
        }

        #endregion

        #region Protected Methods

        /// <inheritdoc/>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            if (this.visibleDates.Count == 0)
            {
                return;
            }

            SchedulerViewHeaderSettings settings = this.schedulerViewInfo.DaysView.ViewHeaderSettings;
            CultureInfo culture = SchedulerViewHelper.GetCurrentUICultureInfo(this.schedulerViewInfo.CalendarType);
            // Today is taken in the scheduler's time zone, not the device's, so the highlighted
            // date can differ from the local calendar day.
            DateTime today = TimeZoneInfo.ConvertTime(DateTime.Now, TimeZoneInfo.Local, this.schedulerViewInfo.TimeZone).Date;
            // The state is saved because fill colours change per cell and for the week number.
            // RestoreState at the end undoes them.
            canvas.SaveState();
            canvas.FillColor = SchedulerViewHelper.BrushToColorConverter(settings.Background);
            canvas.FillRectangle(dirtyRect);
            foreach ((DateTime date, Rect cell) in this.GetCells())
            {
                // Only the date part is compared with the disabled list. A date is also disabled
                // when it lies outside the minimum and maximum range.
                bool isDisabled = this.disabledDates.Contains(date.Date) || SchedulerViewHelper.IsOutsideMinMaxDateRange(this.schedulerViewInfo.MinimumDateTime, this.schedulerViewInfo.MaximumDateTime, date, true);
                SchedulerTextStyle dayStyle = isDisabled ? this.schedulerViewInfo.DisabledDateTextStyle : settings.DayTextStyle;
                SchedulerTextStyle dateStyle = isDisabled ? this.schedulerViewInfo.DisabledDateTextStyle : settings.DateTextStyle;
                // The day name takes the top 40% of the cell and the date number the rest. For
                // example, a 50-high cell gives 20 and 30.
                double dayHeight = cell.Height * 0.4;
                SchedulerViewHelper.DrawText(canvas, date.ToString("ddd", culture), dayStyle, new Rect(cell.X, cell.Y, cell.Width, dayHeight), HorizontalAlignment.Center, VerticalAlignment.Bottom);
                Rect dateRect = new Rect(cell.X, cell.Y + dayHeight, cell.Width, cell.Height - dayHeight);
                string dateText = date.Day.ToString(culture);
                if (date.Date == today)
                {
                    dateStyle = this.schedulerViewInfo.TodayTextStyle;
                    // The circle is sized from the regular date text font, not the today style,
                    // plus 2 units of padding.
                    float radius = SchedulerViewHelper.GetTodayCircleRadius(dateText, 4, (float)SchedulerViewHelper.GetFontSize(settings.DateTextStyle), settings.DateTextStyle.FontAttributes, settings.DateTextStyle.FontFamily) + 2;
                    // The radius is capped at half the smaller side of the date area, so the
                    // circle never spills out of the cell. For example, a 30-high area caps it at
                    // 15.
                    radius = Math.Min(radius, (float)Math.Min(dateRect.Width, dateRect.Height) / 2);
                    canvas.FillColor = SchedulerViewHelper.BrushToColorConverter(this.schedulerViewInfo.TodayHighlightBrush);
                    canvas.FillCircle((float)dateRect.Center.X, (float)dateRect.Center.Y, radius);
                    // A new style is built so that the shared TodayTextStyle instance is never
                    // written to.
                    dateStyle = new SchedulerTextStyle { TextColor = dateStyle.TextColor, FontSize = SchedulerViewHelper.GetFontSize(dateStyle, SchedulerViewHelper.GetFontSize(settings.DateTextStyle)), FontAttributes = dateStyle.FontAttributes, FontFamily = dateStyle.FontFamily };
                }

                SchedulerViewHelper.DrawText(canvas, dateText, dateStyle, dateRect, HorizontalAlignment.Center, VerticalAlignment.Center);
            }

            // The week number is shown only when the ruler column has width, more than one day is
            // visible, and resources are not laid out horizontally.
            if (this.schedulerViewInfo.ShowWeekNumber && this.schedulerViewInfo.DaysView.TimeRulerWidth > 0 && !SchedulerViewHelper.IsSingleNumberOfDay(this.schedulerViewInfo.View, this.schedulerViewInfo.DaysView.NumberOfVisibleDays) && !SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.schedulerViewInfo))
            {
                SchedulerWeekNumberStyle weekNumberStyle = this.schedulerViewInfo.WeekNumberStyle;
                RectF rect = this.WeekNumberRect;
                canvas.FillColor = SchedulerViewHelper.BrushToColorConverter(weekNumberStyle.Background);
                canvas.FillRoundedRectangle(rect, 4);
                SchedulerViewHelper.DrawText(canvas, this.WeekNumber.ToString(culture), weekNumberStyle.TextStyle, rect, HorizontalAlignment.Center, VerticalAlignment.Center);
            }

            canvas.RestoreState();
        }

        /// <inheritdoc/>
        protected override List<SemanticsNode>? GetSemanticsNodesCore(double width, double height)
        {
            CultureInfo culture = SchedulerViewHelper.GetCurrentUICultureInfo(this.schedulerViewInfo.CalendarType);
            // Node ids are the cell indices from GetCells, so they follow the same order and RTL
            // placement as the drawn cells.
            return this.GetCells().Select((cell, index) => new SemanticsNode { Id = index, Bounds = cell.Rect, Text = cell.Date.ToString("dddd, d MMMM yyyy", culture), OnClick = this.onSemanticsNodeClick }).ToList();
        }

        #endregion
    }
}
