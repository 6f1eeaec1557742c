using System.Globalization;
using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Draws the cells of the Month view: a cell a visible date in weeks of seven, with its background and day number in the month cell style
    /// (today circled, the previous and next months' dates in their own styles or hidden, disabled dates greyed), or the cell template's views.
    /// </summary>
    internal class MonthView : SfView
    {
        #region Fields

        /// <summary>
        /// The height of the strip at the top of a cell that shows its day number.
        /// </summary>
        internal const double DateHeight = 24;

        /// <summary>
        /// The scheduler's view information.
        /// </summary>
        private readonly ISchedulerViewInfo schedulerViewInfo;

        /// <summary>
        /// The views of the cell template, with the index of their dates.
        /// </summary>
        private readonly List<(View View, int Index)> templateViews = new List<(View View, int Index)>();

        /// <summary>
        /// The visible dates.
        /// </summary>
        private List<DateTime> visibleDates;

        /// <summary>
        /// The disabled dates.
        /// </summary>
        private List<DateTime> disabledDates;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MonthView"/> class.
        /// </summary>
        /// <param name="schedulerViewInfo">The scheduler's view information.</param>
        /// <param name="visibleDates">The visible dates.</param>
        /// <param name="disabledDates">The disabled dates.</param>
        internal MonthView(ISchedulerViewInfo schedulerViewInfo, List<DateTime> visibleDates, List<DateTime> disabledDates)
        {
            this.schedulerViewInfo = schedulerViewInfo;
            this.visibleDates = visibleDates;
            this.disabledDates = disabledDates;
            this.DrawingOrder = DrawingOrder.BelowContent;
            // Template views exist from the start, so the first measure and arrange already see
            // them.
            this.UpdateTemplateViews();
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Gets the rectangle of the cell of a visible date's index in a view of the given size, mirrored right to left.
        /// </summary>
        internal static Rect GetCellRect(int index, int weeks, double width, double height, bool isRTL)
        {
            double cellWidth = width / 7;
            // Zero weeks counts as one, so the division never uses zero.
            double cellHeight = height / Math.Max(1, weeks);
            int column = index % 7;
            // For example, a width of 700 gives cells of 100. Index 9 is column 2 of week 1, at x
            // 200, or at x 400 in right to left.
            return new Rect((isRTL ? 6 - column : column) * cellWidth, (index / 7) * cellHeight, cellWidth, cellHeight);
        }

        /// <summary>
        /// Gets the rectangle of a cell's day number: a square at the top middle of the cell.
        /// </summary>
        internal static Rect GetDateRect(Rect cell)
        {
            // The square is at most 20 (DateHeight − 4), or narrower in a narrow cell. It sits 2
            // below the cell's top.
            double size = Math.Min(DateHeight - 4, cell.Width);
            return new Rect(cell.Center.X - (size / 2), cell.Y + 2, size, size);
        }

        /// <summary>
        /// Gets the rectangle of a visible date's cell (or of its day number) in a view of the given size.
        /// </summary>
        internal static Rect GetCellRect(ISchedulerViewInfo schedulerViewInfo, List<DateTime> visibleDates, DateTime date, double width, double height, bool isDateRect)
        {
            // The index counts days from the first visible date, so the dates must be consecutive
            // days. For example, six days after the first gives index 6, the last column of the
            // first week.
            Rect cell = GetCellRect((int)(date.Date - visibleDates[0].Date).TotalDays, visibleDates.Count / 7, width, height, schedulerViewInfo.IsRTLLayout);
            return isDateRect ? GetDateRect(cell) : cell;
        }

        /// <summary>
        /// Gets a value indicating whether a date of the previous or next month is hidden (<see cref="SchedulerMonthView.ShowLeadingAndTrailingDates"/>).
        /// </summary>
        internal static bool IsHidden(ISchedulerViewInfo schedulerViewInfo, List<DateTime> visibleDates, DateTime date)
        {
            // The shown month is the middle visible date's month, so at least one visible date is
            // needed.
            return !SchedulerViewHelper.ShowLeadingAndTrailingDates(schedulerViewInfo.MonthView) && date.Month != visibleDates[visibleDates.Count / 2].Month;
        }

        /// <summary>
        /// Updates the visible dates.
        /// </summary>
        internal void UpdateVisibleDates(List<DateTime> visibleDates)
        {
            this.visibleDates = visibleDates;
            // Template views are rebuilt because they are made per date, and which dates are
            // hidden depends on the month.
            this.UpdateTemplateViews();
            this.InvalidateDrawable();
        }

        /// <summary>
        /// Updates the disabled dates.
        /// </summary>
        internal void UpdateDisabledDatesChange(List<DateTime> disabledDates)
        {
            this.disabledDates = disabledDates;
            // Only a redraw is needed, because template views do not depend on disabled dates.
            this.InvalidateDrawable();
        }

        /// <summary>
        /// Makes the cell template's views again: one a shown date, bound to the date.
        /// </summary>
        internal void UpdateTemplateViews()
        {
            // Old views are removed first so repeated calls do not stack them. With no template,
            // they stay removed.
            this.RemoveTemplateViews();
            DataTemplate? template = this.schedulerViewInfo.MonthView.CellTemplate;
            if (template == null)
            {
                return;
            }

            for (int index = 0; index < this.visibleDates.Count; index++)
            {
                // Hidden dates get no template view, so their cells stay empty.
                if (!IsHidden(this.schedulerViewInfo, this.visibleDates, this.visibleDates[index]))
                {
                    View view = SchedulerViewHelper.CreateTemplateView(template, this.visibleDates[index], this.schedulerViewInfo.IsRTLLayout);
                    this.templateViews.Add((view, index));
                    this.Add(view);
                }
            }
        }

        /// <summary>
        /// Removes the cell template's views.
        /// </summary>
        internal void RemoveTemplateViews()
        {
            this.templateViews.Clear();
            // Both lists are emptied together, so no pair ever refers to a removed view.
            this.Clear();
        }

        #endregion

        #region Protected Methods

        /// <inheritdoc/>
        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            foreach ((View view, _) in this.templateViews)
            {
                // Every view is measured at one cell's size.
                view.Measure(widthConstraint / 7, heightConstraint / Math.Max(1, this.visibleDates.Count / 7));
            }

            // The view takes all the space offered.
            return new Size(widthConstraint, heightConstraint);
        }

        /// <summary>
        /// Arranges the cell template's views over their cells, left to right: the platform mirrors them right to left.
        /// </summary>
        protected override Size ArrangeContent(Rect bounds)
        {
            foreach ((View view, int index) in this.templateViews)
            {
                // Cells are placed left to right here, not through the right-to-left flag.
                view.Arrange(GetCellRect(index, this.visibleDates.Count / 7, bounds.Width, bounds.Height, false));
            }

            return bounds.Size;
        }

        /// <inheritdoc/>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            if (this.visibleDates.Count == 0)
            {
                return;
            }

            SchedulerMonthCellStyle cellStyle = this.schedulerViewInfo.MonthView.CellStyle;
            CultureInfo culture = SchedulerViewHelper.GetCurrentUICultureInfo(this.schedulerViewInfo.CalendarType);
            // Today is the date in the scheduler's time zone, so it matches visible dates by day.
            DateTime today = TimeZoneInfo.ConvertTime(DateTime.Now, TimeZoneInfo.Local, this.schedulerViewInfo.TimeZone).Date;
            DateTime middle = this.visibleDates[this.visibleDates.Count / 2];
            int weeks = this.visibleDates.Count / 7;
            canvas.SaveState();
            // With template views, no cell is painted here and only the grid lines below are
            // drawn.
            for (int index = 0; index < this.visibleDates.Count && this.templateViews.Count == 0; index++)
            {
                DateTime date = this.visibleDates[index];
                Rect cell = GetCellRect(index, weeks, this.Width, this.Height, this.schedulerViewInfo.IsRTLLayout);
                bool isHidden = IsHidden(this.schedulerViewInfo, this.visibleDates, date);
                // Leading and trailing are judged against the middle date's month. Hidden dates
                // are neither.
                bool isLeading = !isHidden && date.Month != middle.Month && date < middle;
                bool isTrailing = !isHidden && date.Month != middle.Month && date > middle;
                // Hidden cells take the plain background. Today's background wins over leading and
                // trailing.
                Brush background = isHidden ? cellStyle.Background : date == today ? cellStyle.TodayBackground : isLeading ? cellStyle.LeadingMonthBackground : isTrailing ? cellStyle.TrailingMonthBackground : cellStyle.Background;
                canvas.FillColor = SchedulerViewHelper.BrushToColorConverter(background);
                canvas.FillRectangle(cell);
                // Hidden cells get no day number and no disabled shade.
                if (isHidden)
                {
                    continue;
                }

                bool isDisabled = this.disabledDates.Contains(date) || SchedulerViewHelper.IsOutsideMinMaxDateRange(this.schedulerViewInfo.MinimumDateTime, this.schedulerViewInfo.MaximumDateTime, date, true);
                if (isDisabled)
                {
                    // The disabled shade is painted over the background already filled.
                    canvas.FillColor = SchedulerViewHelper.BrushToColorConverter(this.schedulerViewInfo.DisabledDateBackground);
                    canvas.FillRectangle(cell);
                }

                SchedulerTextStyle textStyle = isDisabled ? this.schedulerViewInfo.DisabledDateTextStyle : isLeading ? cellStyle.LeadingMonthTextStyle : isTrailing ? cellStyle.TrailingMonthTextStyle : cellStyle.TextStyle;
                Rect dateRect = GetDateRect(cell);
                string dateText = date.Day.ToString(culture);
                // A disabled today is not circled.
                if (date == today && !isDisabled)
                {
                    SchedulerTextStyle todayStyle = this.schedulerViewInfo.TodayTextStyle;
                    double fontSize = SchedulerViewHelper.GetFontSize(textStyle);
                    // The circle grows with the text plus 2, but never beyond half the day-number
                    // square.
                    float radius = SchedulerViewHelper.GetTodayCircleRadius(dateText, 4, (float)fontSize, textStyle.FontAttributes, textStyle.FontFamily) + 2;
                    canvas.FillColor = SchedulerViewHelper.BrushToColorConverter(this.schedulerViewInfo.TodayHighlightBrush);
                    canvas.FillCircle((float)dateRect.Center.X, (float)dateRect.Center.Y, Math.Min(radius, (float)dateRect.Height / 2));
                    // A new style is built so the shared today and cell styles are not changed.
                    textStyle = new SchedulerTextStyle { TextColor = todayStyle.TextColor, FontSize = SchedulerViewHelper.GetFontSize(todayStyle, fontSize), FontAttributes = todayStyle.FontAttributes, FontFamily = todayStyle.FontFamily };
                }

                SchedulerViewHelper.DrawText(canvas, dateText, textStyle, dateRect, HorizontalAlignment.Center, VerticalAlignment.Center);
            }

            canvas.StrokeColor = SchedulerViewHelper.BrushToColorConverter(this.schedulerViewInfo.CellBorderBrush);
            canvas.StrokeSize = 1;
            for (int week = 0; week < weeks; week++)
            {
                // Adding 0.5 centres the 1-pixel line on a pixel. A line runs at each week's top,
                // including the top edge, but none at the bottom.
                float y = (float)(week * this.Height / weeks) + 0.5f;
                canvas.DrawLine(0, y, (float)this.Width, y);
            }

            for (int column = 1; column < 7; column++)
            {
                // Vertical lines are drawn only between columns, not at the outer edges.
                float x = (float)(column * this.Width / 7);
                canvas.DrawLine(x, 0, x, (float)this.Height);
            }

            canvas.RestoreState();
        }

        #endregion
    }
}
