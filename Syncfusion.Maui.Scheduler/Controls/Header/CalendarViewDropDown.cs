using System.Globalization;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// The date picker's drop-down below the header bar: a month of dates in six weeks under the month's title, its arrows and the names of the days, mirrored right to left.
    /// The arrows show the previous and next months; a tap on a date within the minimum and maximum dates picks it.
    /// </summary>
    internal class CalendarViewDropDown : SfView, ITapGestureListener
    {
        #region Fields

        /// <summary>
        /// The size of the drop-down.
        /// </summary>
        internal static readonly Size DropDownSize = new Size(280, 280);

        /// <summary>
        /// The height of the month's title row and of the day names' row.
        /// </summary>
        private const double RowHeight = 40;

        /// <summary>
        /// The scheduler's header information.
        /// </summary>
        private readonly IHeader headerInfo;

        /// <summary>
        /// The date that shows as the scheduler's.
        /// </summary>
        private DateTime displayDate;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CalendarViewDropDown"/> class.
        /// </summary>
        /// <param name="headerInfo">The scheduler's header information.</param>
        internal CalendarViewDropDown(IHeader headerInfo)
        {
            this.headerInfo = headerInfo;
            this.DrawingOrder = DrawingOrder.BelowContent;
            this.AddGestureListener(this);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the first date of the month that shows.
        /// </summary>
        internal DateTime Month { get; private set; }

        /// <summary>
        /// Gets the date picked last, or null.
        /// </summary>
        internal DateTime? SelectedDate { get; private set; }

        /// <summary>
        /// Gets the rectangle of the arrow to the previous month.
        /// </summary>
        internal Rect PreviousMonthRect => SchedulerHeaderLayout.GetShownRect(this, new Rect(0, 0, RowHeight, RowHeight));

        /// <summary>
        /// Gets the rectangle of the arrow to the next month.
        /// </summary>
        internal Rect NextMonthRect => SchedulerHeaderLayout.GetShownRect(this, new Rect(this.Width - RowHeight, 0, RowHeight, RowHeight));

        #endregion

        #region Interface Implementation

        /// <summary>
        /// Shows the previous or next month on a tap on an arrow; picks the date under a tap within the minimum and maximum dates.
        /// </summary>
        void ITapGestureListener.OnTap(TapEventArgs e)
        {
            // The arrows lie in the title row, above the date cells, so an arrow tap never reaches
            // the date loop.
            if (this.PreviousMonthRect.Contains(e.TapPoint) || this.NextMonthRect.Contains(e.TapPoint))
            {
                // Month is always a first day, so AddMonths never has to clamp a day past a
                // month's end. SelectedDate is kept across months.
                this.Month = this.Month.AddMonths(this.PreviousMonthRect.Contains(e.TapPoint) ? -1 : 1);
                this.InvalidateDrawable();
                return;
            }

            DateTime date = this.GetFirstDate();
            // Six weeks of seven days hold any month whatever weekday it starts on.
            for (int index = 0; index < 42; index++, date = date.AddDays(1))
            {
                // Dates of the next or previous month in the grid can be picked too; only dates
                // outside the minimum and maximum dates are refused.
                if (this.GetDateRect(date).Contains(e.TapPoint) && !SchedulerViewHelper.IsOutsideMinMaxDateRange(this.headerInfo.MinimumDateTime, this.headerInfo.MaximumDateTime, date, true))
                {
                    // Set before the header is told, so its handler can read the picked date.
                    this.SelectedDate = date;
                    this.headerInfo.CalendarViewDateChanged();
                    return;
                }
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Shows the month of the scheduler's date, with that date marked.
        /// </summary>
        internal void UpdateDisplayDate(DateTime date)
        {
            // The time is dropped because OnDraw compares it with the grid's dates by equality.
            this.displayDate = date.Date;
            this.Month = new DateTime(date.Year, date.Month, 1);
            // A new display date clears the pick, so SelectedDate holds only a date tapped since
            // then.
            this.SelectedDate = null;
            this.InvalidateDrawable();
        }

        /// <summary>
        /// Gets the rectangle of a date among the six weeks that show, or an empty rectangle.
        /// </summary>
        internal Rect GetDateRect(DateTime date)
        {
            // Index 0 is the grid's first date; indices 0 to 41 are the six weeks, anything else
            // has no cell.
            int index = (date.Date - this.GetFirstDate()).Days;
            if (index < 0 || index >= 42)
            {
                return Rect.Zero;
            }

            double cellWidth = this.Width / 7;
            // Cells fill the space below the title and day names' rows: at 280 by 280 each is 40
            // wide and (280 - 80) / 6, about 33.3, high. Index 9 lands in column 2 of week 1, at x
            // 80 and y about 113.3, before mirroring.
            double cellHeight = (this.Height - (2 * RowHeight)) / 6;
            return SchedulerHeaderLayout.GetShownRect(this, new Rect(index % 7 * cellWidth, (2 * RowHeight) + (index / 7 * cellHeight), cellWidth, cellHeight));
        }

        #endregion

        #region Protected Methods

        /// <inheritdoc/>
        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            // The size is fixed and the constraints are not used.
            return DropDownSize;
        }

        /// <inheritdoc/>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            CultureInfo culture = SchedulerViewHelper.GetCurrentUICultureInfo(this.headerInfo.CalendarType);
            SchedulerTextStyle textStyle = this.headerInfo.HeaderView.TextStyle;
            var dateStyle = new SchedulerTextStyle { TextColor = textStyle.TextColor, FontSize = SchedulerViewHelper.DefaultFontSize };
            var otherStyle = new SchedulerTextStyle { TextColor = textStyle.TextColor.WithAlpha(0.5f), FontSize = SchedulerViewHelper.DefaultFontSize };
            Color highlight = SchedulerViewHelper.BrushToColorConverter(this.headerInfo.TodayHighlightBrush);
            canvas.SaveState();
            canvas.FillColor = Colors.White;
            canvas.FillRoundedRectangle(dirtyRect, 4);
            canvas.StrokeColor = SchedulerViewHelper.BrushToColorConverter(this.headerInfo.CellBorderBrush);
            canvas.DrawRoundedRectangle(dirtyRect, 4);
            // The title lies between the two 40-wide arrow squares and is centered, so it needs no
            // mirroring.
            SchedulerViewHelper.DrawText(canvas, this.Month.ToString("MMMM yyyy", culture), textStyle, new Rect(RowHeight, 0, this.Width - (2 * RowHeight), RowHeight), HorizontalAlignment.Center, VerticalAlignment.Center);
            foreach (Rect arrowRect in new[] { this.PreviousMonthRect, this.NextMonthRect })
            {
                // The icon follows the side the arrow shows on, so right to left the icons swap
                // along with the rectangles.
                bool isLeft = arrowRect.X < this.Width / 2;
                AppointmentsViewHelper.DrawSpanAppointmentIcon(canvas, new Rect(arrowRect.Center.X - 8, arrowRect.Center.Y - 8, 16, 16), textStyle, !isLeft, isLeft, false, false);
            }

            DateTime date = this.GetFirstDate();
            for (int index = 0; index < 42; index++, date = date.AddDays(1))
            {
                Rect rect = this.GetDateRect(date);
                // The first week's dates give the day names in the columns' order, drawn in the
                // row between the title and the dates.
                if (index < 7)
                {
                    SchedulerViewHelper.DrawText(canvas, culture.DateTimeFormat.GetShortestDayName(date.DayOfWeek), otherStyle, new Rect(rect.X, RowHeight, rect.Width, RowHeight), HorizontalAlignment.Center, VerticalAlignment.Center);
                }

                // Dates of other months and dates outside the minimum and maximum dates are
                // dimmed; the latter also refuse taps.
                bool isOther = date.Month != this.Month.Month || SchedulerViewHelper.IsOutsideMinMaxDateRange(this.headerInfo.MinimumDateTime, this.headerInfo.MaximumDateTime, date, true);
                SchedulerTextStyle style = isOther ? otherStyle : dateStyle;
                // The circle marks the scheduler's date, not SelectedDate.
                if (date == this.displayDate)
                {
                    canvas.FillColor = highlight;
                    // The radius is half the cell's smaller side less 2: about 14.7 for a 40 by
                    // 33.3 cell.
                    canvas.FillCircle((float)rect.Center.X, (float)rect.Center.Y, (float)Math.Min(rect.Width, rect.Height) / 2 - 2);
                    style = new SchedulerTextStyle { TextColor = this.headerInfo.TodayTextStyle.TextColor, FontSize = SchedulerViewHelper.DefaultFontSize };
                }

                SchedulerViewHelper.DrawText(canvas, date.Day.ToString(culture), style, rect, HorizontalAlignment.Center, VerticalAlignment.Center);
            }

            canvas.RestoreState();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Gets the first date that shows: the first day of the week of the month's first date.
        /// </summary>
        private DateTime GetFirstDate()
        {
            return SchedulerDateTimeHelper.GetWeekStartDate(this.Month, this.headerInfo.FirstDayOfWeek);
        }

        #endregion
    }
}
