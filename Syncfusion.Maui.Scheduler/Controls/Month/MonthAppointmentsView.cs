using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Draws the appointments of the Month view in their cells as the appointment display mode says: as text, in rows below the day numbers
    /// (an appointment of several days across them, a segment a week, and a "+N" in the last row of a day that has more than fit), as indicators, or not at all.
    /// </summary>
    internal class MonthAppointmentsView : SfView
    {
        #region Fields

        /// <summary>
        /// The height of an appointment's row.
        /// </summary>
        private const double AppointmentHeight = 18;

        /// <summary>
        /// The space between the rows, and between an appointment and its cell's edges.
        /// </summary>
        private const double Spacing = 2;

        /// <summary>
        /// The size of an appointment's indicator.
        /// </summary>
        private const float IndicatorSize = 6;

        /// <summary>
        /// The scheduler's view information.
        /// </summary>
        private readonly ISchedulerViewInfo schedulerViewInfo;

        /// <summary>
        /// The Month view that tells the appointment display mode.
        /// </summary>
        private readonly INotifyMonthLayout monthLayout;

        /// <summary>
        /// The appointments' segments: a week's first and last visible date indexes of each appointment, and its row in that week.
        /// </summary>
        private readonly List<(SchedulerAppointment Appointment, int StartIndex, int EndIndex, int Row)> entries = new List<(SchedulerAppointment, int, int, int)>();

        /// <summary>
        /// The visible dates.
        /// </summary>
        private List<DateTime> visibleDates;

        /// <summary>
        /// The visible appointments.
        /// </summary>
        private List<SchedulerAppointment> appointments;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MonthAppointmentsView"/> class.
        /// </summary>
        /// <param name="schedulerViewInfo">The scheduler's view information.</param>
        /// <param name="monthLayout">The Month view that tells the appointment display mode.</param>
        /// <param name="visibleDates">The visible dates.</param>
        /// <param name="appointments">The visible appointments.</param>
        internal MonthAppointmentsView(ISchedulerViewInfo schedulerViewInfo, INotifyMonthLayout monthLayout, List<DateTime> visibleDates, List<SchedulerAppointment> appointments)
        {
            this.schedulerViewInfo = schedulerViewInfo;
            this.monthLayout = monthLayout;
            this.visibleDates = visibleDates;
            this.appointments = appointments;
            // Appointments are drawn beneath any child content of this view.
            this.DrawingOrder = DrawingOrder.BelowContent;
            // Segments are built at once so that hit tests and counts answer before the first
            // update.
            this.LayoutRows();
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Updates the visible dates.
        /// </summary>
        internal void UpdateVisibleDates(List<DateTime> visibleDates)
        {
            this.visibleDates = visibleDates;
            // Segments are rebuilt because their indexes and rows depend on the dates. LayoutRows
            // also requests a redraw.
            this.LayoutRows();
        }

        /// <summary>
        /// Updates the visible appointments.
        /// </summary>
        internal void UpdateVisibleAppointments(List<SchedulerAppointment> appointments)
        {
            this.appointments = appointments;
            // Segments are rebuilt from the new list, because rows depend on every appointment of
            // the week.
            this.LayoutRows();
        }

        /// <summary>
        /// Gets the appointments of a visible date's cell, in the order of their rows.
        /// </summary>
        internal List<SchedulerAppointment> GetDayAppointments(int index)
        {
            // An index lies in one week, and each appointment gets at most one segment a week, so
            // an appointment listed once appears at most once here.
            return this.entries.Where(entry => entry.StartIndex <= index && entry.EndIndex >= index).OrderBy(entry => entry.Row).Select(entry => entry.Appointment).ToList();
        }

        /// <summary>
        /// Gets the appointment shown as text at a point, with the rectangles it shows in, or null.
        /// </summary>
        internal (SchedulerAppointment Appointment, List<Rect> Rects)? GetAppointment(Point point)
        {
            // With no match, the default tuple gives a null appointment.
            SchedulerAppointment? appointment = this.GetShownEntries().LastOrDefault(entry => this.GetEntryRect(entry).Contains(point)).Appointment;
            return appointment == null ? null : (appointment, this.GetAppointmentRects(appointment));
        }

        /// <summary>
        /// Gets the rectangles that an appointment shows in as text: a rectangle a week.
        /// </summary>
        internal List<Rect> GetAppointmentRects(SchedulerAppointment appointment)
        {
            // A segment hidden behind a "+N" gives no rectangle, so the list can be shorter than
            // the weeks spanned.
            return this.GetShownEntries().Where(entry => AppointmentsViewHelper.IsSameAppointment(entry.Appointment, appointment)).Select(this.GetEntryRect).ToList();
        }

        /// <summary>
        /// Gets the number of a visible date's appointments that do not fit in its cell (shown as "+N" in its last row).
        /// </summary>
        internal int GetMoreCount(int index)
        {
            // Contains compares the tuples by value. For example, if a date has segments in rows 0
            // to 4 and 3 rows fit, rows 0 and 1 show and the count is 3.
            List<(SchedulerAppointment Appointment, int StartIndex, int EndIndex, int Row)> shown = this.GetShownEntries().ToList();
            return this.entries.Count(entry => entry.StartIndex <= index && entry.EndIndex >= index && !shown.Contains(entry));
        }

        /// <summary>
        /// Gets the rectangle of the "+N" of a visible date's cell: its last row.
        /// </summary>
        internal Rect GetMoreRect(int index)
        {
            Rect cell = MonthView.GetCellRect(index, this.visibleDates.Count / 7, this.Width, this.Height, this.schedulerViewInfo.IsRTLLayout);
            // The "+N" takes the place of the last row that fits, and is inset by Spacing on each
            // side like a segment.
            return new Rect(cell.X + Spacing, this.GetRowTop(cell.Y, this.GetRowCount() - 1), Math.Max(0, cell.Width - (2 * Spacing)), AppointmentHeight);
        }

        #endregion

        #region Protected Methods

        /// <inheritdoc/>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            // Only drawing stops here. The segments are kept and still answer hit tests and
            // counts.
            if (this.visibleDates.Count == 0 || this.schedulerViewInfo.MonthView.AppointmentDisplayMode == SchedulerMonthAppointmentDisplayMode.None)
            {
                return;
            }

            // State is saved because fill and text settings change. The indicator branch restores
            // it before it returns, so saves and restores stay paired.
            canvas.SaveState();
            if (this.monthLayout.IsAppointmentIndicatorMode())
            {
                this.DrawIndicators(canvas);
                canvas.RestoreState();
                return;
            }

            bool isRTL = this.schedulerViewInfo.IsRTLLayout;
            SchedulerTextStyle appointmentTextStyle = this.schedulerViewInfo.AppointmentTextStyle;
            // Only shown segments are drawn. The hidden ones are counted in the "+N" instead.
            foreach ((SchedulerAppointment appointment, int startIndex, int endIndex, int row) entry in this.GetShownEntries())
            {
                RectF fillRect = AppointmentsViewHelper.DrawAppointmentBox(canvas, this.GetEntryRect(entry), (float)Spacing, entry.appointment, this.schedulerViewInfo.AppointmentBorderStyle);

                SchedulerTextStyle textStyle = AppointmentsViewHelper.GetAppointmentTextStyle(appointmentTextStyle, appointmentTextStyle.FontSize, false);
                textStyle.TextColor = AppointmentHelper.GetAppointmentForeground(entry.appointment.Background, entry.appointment.TextColor);
                // A segment starts before its first date when the appointment runs on from the
                // previous week or from a hidden date. For example, a segment that ends on this
                // week's last day but whose appointment goes into next week has endsAfter true.
                bool startsBefore = entry.appointment.ActualStartTime.Date < this.visibleDates[entry.startIndex];
                bool endsAfter = AppointmentsViewHelper.GetLastDate(entry.appointment) > this.visibleDates[entry.endIndex];
                // The flags are swapped for right to left, because a segment's start then lies at
                // its right edge.
                AppointmentsViewHelper.DrawSpanAppointmentIcon(canvas, fillRect, textStyle, isRTL ? startsBefore : endsAfter, isRTL ? endsAfter : startsBefore, false, false);
                // The text is inset by the arrow width on both sides, or by 2 when there is no
                // arrow.
                double arrowWidth = startsBefore || endsAfter ? SchedulerViewHelper.GetSpanIconWidth(textStyle.FontSize) : 2;
                double iconWidth = 0;
                if (!string.IsNullOrEmpty(entry.appointment.RecurrenceRule) || entry.appointment.RecurrenceId != null)
                {
                    iconWidth = SchedulerViewHelper.DrawCenterRecurrenceIcon(canvas, fillRect, entry.appointment, textStyle, isRTL, startsBefore || endsAfter);
                }

                // For example, a fill of 100 with arrows of 2 and no icon leaves 96 for text. In
                // right to left the text moves right by the icon's width. The width is floored at
                // zero.
                Rect textRect = new Rect(fillRect.X + arrowWidth + (isRTL ? iconWidth : 0), fillRect.Y, Math.Max(0, fillRect.Width - (2 * arrowWidth) - iconWidth), fillRect.Height);
                SchedulerViewHelper.DrawText(canvas, SchedulerViewHelper.TrimText(entry.appointment.Subject, textRect.Width, (float)textStyle.FontSize, textStyle), textStyle, textRect, isRTL ? HorizontalAlignment.Right : HorizontalAlignment.Left, VerticalAlignment.Center);
            }

            // The "+N" uses the indicator colour at the default size, not the appointment text
            // style.
            var moreStyle = new SchedulerTextStyle { TextColor = this.schedulerViewInfo.MoreAppointmentIndicatorColor, FontSize = SchedulerViewHelper.DefaultFontSize };
            for (int index = 0; index < this.visibleDates.Count; index++)
            {
                // Each call recomputes the shown segments, so this loop repeats that work for
                // every date.
                int more = this.GetMoreCount(index);
                if (more > 0)
                {
                    SchedulerViewHelper.DrawText(canvas, "+" + more, moreStyle, this.GetMoreRect(index), isRTL ? HorizontalAlignment.Right : HorizontalAlignment.Left, VerticalAlignment.Center);
                }
            }

            canvas.RestoreState();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Gets the number of rows that fit below a cell's day number.
        /// </summary>
        private int GetRowCount()
        {
            // Fewer than seven dates counts as one week. For example, a height of 600 over 6 weeks
            // gives cells of 100, and (100 − 24) / 20 = 3.8, so 3 rows fit. A cell shorter than
            // the date strip fits 0.
            double cellHeight = this.Height / Math.Max(1, this.visibleDates.Count / 7);
            return Math.Max(0, (int)((cellHeight - MonthView.DateHeight) / (AppointmentHeight + Spacing)));
        }

        /// <summary>
        /// Gets the top of a row of a cell that starts at a height.
        /// </summary>
        private double GetRowTop(double cellTop, int row)
        {
            // Rows are 20 apart (18 + 2) and start below the date strip. For example, row 2 starts
            // at cellTop + 24 + 40.
            return cellTop + MonthView.DateHeight + (row * (AppointmentHeight + Spacing));
        }

        /// <summary>
        /// Gets the segments that show: those above the last row that fits, and those in the last row when none of their dates has more than fit.
        /// </summary>
        private IEnumerable<(SchedulerAppointment Appointment, int StartIndex, int EndIndex, int Row)> GetShownEntries()
        {
            int rowCount = this.GetRowCount();
            // These are the date indexes covered by any segment in a row that does not fit.
            var overflowing = new HashSet<int>(this.entries.Where(entry => entry.Row >= rowCount).SelectMany(entry => Enumerable.Range(entry.StartIndex, entry.EndIndex - entry.StartIndex + 1)));
            // A segment in the last row gives way to the "+N" if any of its dates overflows. It
            // then hides across all its dates, even those with room.
            return this.entries.Where(entry => entry.Row < rowCount - 1 || (entry.Row == rowCount - 1 && !Enumerable.Range(entry.StartIndex, entry.EndIndex - entry.StartIndex + 1).Any(overflowing.Contains)));
        }

        /// <summary>
        /// Gets the rectangle of a segment across its dates' cells.
        /// </summary>
        private Rect GetEntryRect((SchedulerAppointment Appointment, int StartIndex, int EndIndex, int Row) entry)
        {
            int weeks = this.visibleDates.Count / 7;
            bool isRTL = this.schedulerViewInfo.IsRTLLayout;
            Rect start = MonthView.GetCellRect(entry.StartIndex, weeks, this.Width, this.Height, isRTL);
            Rect end = MonthView.GetCellRect(entry.EndIndex, weeks, this.Width, this.Height, isRTL);
            // Min and Max make the span cover both cells in right to left, where the end cell lies
            // left of the start. A segment stays in one week, so both cells share a top.
            double left = Math.Min(start.Left, end.Left);
            // The segment is inset by Spacing on each side, and its width is floored at zero.
            return new Rect(left + Spacing, this.GetRowTop(start.Y, entry.Row), Math.Max(0, Math.Max(start.Right, end.Right) - left - (2 * Spacing)), AppointmentHeight);
        }

        /// <summary>
        /// Draws a dot of each of a cell's first appointments (as many as the indicator count) in their colours, below the day number.
        /// </summary>
        private void DrawIndicators(ICanvas canvas)
        {
            int weeks = this.visibleDates.Count / 7;
            for (int index = 0; index < this.visibleDates.Count; index++)
            {
                // A negative indicator count shows no dots. The dots follow the cell's row order.
                List<SchedulerAppointment> dayAppointments = this.GetDayAppointments(index).Take(Math.Max(0, this.schedulerViewInfo.MonthView.AppointmentIndicatorCount)).ToList();
                Rect cell = MonthView.GetCellRect(index, weeks, this.Width, this.Height, this.schedulerViewInfo.IsRTLLayout);
                // This centres n dots of 6 with gaps of 3, a width of 6n + 3(n − 1). For example,
                // 3 dots take 24, starting 12 left of the centre. With no dots, the loop does not
                // run.
                float x = (float)cell.Center.X - (((dayAppointments.Count * IndicatorSize) + ((dayAppointments.Count - 1) * IndicatorSize / 2)) / 2);
                for (int dot = 0; dot < dayAppointments.Count; dot++)
                {
                    canvas.FillColor = SchedulerViewHelper.BrushToColorConverter(dayAppointments[dot].Background);
                    // Dots step by 9 (dot plus gap) and sit just below the date strip.
                    canvas.FillEllipse(x + (dot * IndicatorSize * 1.5f), (float)(cell.Y + MonthView.DateHeight + Spacing), IndicatorSize, IndicatorSize);
                }
            }
        }

        /// <summary>
        /// Places the appointments of each week in rows: an appointment in the first row that is free over its shown dates of the week,
        /// the earlier and longer ones first; the hidden dates of the previous and next months show none.
        /// </summary>
        private void LayoutRows()
        {
            this.entries.Clear();
            // Appointments are sorted by start date, then the later last date first (so longer
            // first), then all-day before timed, then start time. The sort is materialised once,
            // not again each week.
            IEnumerable<SchedulerAppointment> ordered = this.appointments.OrderBy(appointment => appointment.ActualStartTime.Date).ThenByDescending(appointment => AppointmentsViewHelper.GetLastDate(appointment)).ThenByDescending(appointment => appointment.IsAllDay).ThenBy(appointment => appointment.ActualStartTime).ToList();
            for (int week = 0; week < this.visibleDates.Count / 7; week++)
            {
                // Rows start over in each week.
                var rowEnds = new List<int>();
                foreach (SchedulerAppointment appointment in ordered)
                {
                    DateTime lastDate = AppointmentsViewHelper.GetLastDate(appointment);
                    // This is the first shown date of the week on or after the start, or -1 if
                    // none.
                    int startIndex = Enumerable.Range(week * 7, 7).FirstOrDefault(index => this.visibleDates[index] >= appointment.ActualStartTime.Date && !MonthView.IsHidden(this.schedulerViewInfo, this.visibleDates, this.visibleDates[index]), -1);
                    int endIndex = Enumerable.Range(week * 7, 7).LastOrDefault(index => this.visibleDates[index] <= lastDate && !MonthView.IsHidden(this.schedulerViewInfo, this.visibleDates, this.visibleDates[index]), -1);
                    // The appointment is skipped when it starts after the week's shown dates
                    // (start -1), ends before them (end before start), or the whole week is
                    // hidden.
                    if (startIndex < 0 || endIndex < startIndex)
                    {
                        continue;
                    }

                    // A row is free for this segment when the segment placed last in it ended
                    // before this start.
                    int row = AppointmentsViewHelper.PlaceInRow(rowEnds, endIndex, end => end < startIndex);
                    this.entries.Add((appointment, startIndex, endIndex, row));
                }
            }

            // A redraw is requested because drawing, hit tests and counts all read the rebuilt
            // segments.
            this.InvalidateDrawable();
        }

        #endregion
    }
}
