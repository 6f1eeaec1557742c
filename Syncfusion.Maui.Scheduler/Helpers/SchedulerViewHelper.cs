using System.Globalization;
using Syncfusion.Maui.Graphics.Internals;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Sizes, positions, text and drawing shared by the scheduler's views.
    /// </summary>
    internal static class SchedulerViewHelper
    {
        #region Fields

        /// <summary>
        /// The font size of texts whose style gives none.
        /// </summary>
        internal const double DefaultFontSize = 12;

        #endregion

        #region Sizes and positions

        /// <summary>
        /// Gets the colour of a brush; transparent when the brush has no single colour.
        /// </summary>
        internal static Color BrushToColorConverter(Brush? brush)
        {
            // Any brush other than a solid colour, such as a gradient, gives transparent.
            return brush is SolidColorBrush solid && solid.Color != null ? solid.Color : Colors.Transparent;
        }

        /// <summary>
        /// Gets the size of a time slot: the setting, or the available size shared by the slots when the setting is -1.
        /// </summary>
        internal static float GetTimeIntervalSize(double timeIntervalSize, SchedulerView view, double availableSize, int slotCount)
        {
            // Any non-negative setting is used as it is, and any negative one shares the size.
            if (timeIntervalSize >= 0)
            {
                return (float)timeIntervalSize;
            }

            // Shares the size evenly, as 600 across 12 slots gives 50. Zero slots or no space
            // gives 0 rather than dividing by zero.
            return slotCount > 0 && availableSize > 0 ? (float)(availableSize / slotCount) : 0;
        }

        /// <summary>
        /// Gets the length of a time slot in minutes.
        /// </summary>
        internal static double GetTimeInterval(SchedulerTimeSlotView? timeSlotSettings)
        {
            double minutes = timeSlotSettings?.TimeInterval.TotalMinutes ?? 60;
            // A non-positive interval falls back to 60, which keeps the divisions by it finite.
            return minutes > 0 ? minutes : 60;
        }

        /// <summary>
        /// Gets the number of time slots of a day between the start and end hours.
        /// </summary>
        internal static int GetHorizontalLinesCount(SchedulerTimeSlotView timeSlotSettings, SchedulerView view)
        {
            if (view == SchedulerView.TimelineMonth)
            {
                // The timeline month has one row per day.
                return 1;
            }

            double minutes = (timeSlotSettings.EndHour - timeSlotSettings.StartHour) * 60;
            // Ceiling counts a partial last slot, as 9 to 17.5 at 60 minutes gives 8.5, rounded up
            // to 9. An end before the start gives 0.
            return Math.Max(0, (int)Math.Ceiling(minutes / GetTimeInterval(timeSlotSettings)));
        }

        /// <summary>
        /// Gets the height of the view header: the setting, or the view's own height when the setting is -1.
        /// </summary>
        internal static float GetViewHeaderHeight(SchedulerView view, double height)
        {
            if (height >= 0)
            {
                return (float)height;
            }

            // Month uses 25, Agenda has no header and other views use 50.
            return view == SchedulerView.Month ? 25 : view == SchedulerView.Agenda ? 0 : 50;
        }

        /// <summary>
        /// Gets the width of the view header: the time ruler's column when one day shows, else the whole width.
        /// </summary>
        internal static double GetTimeRulerBasedViewHeaderWidth(double timeRulerWidth, int numberOfVisibleDays, SchedulerView view, double width)
        {
            return IsSingleNumberOfDay(view, numberOfVisibleDays) ? timeRulerWidth : width;
        }

        /// <summary>
        /// Gets the cell of a visible date in the view header: the whole header (the ruler's column) when one day shows, else the date's column after the ruler (mirrored right to left).
        /// </summary>
        internal static Rect GetViewHeaderCellRect(ISchedulerViewInfo schedulerViewInfo, int datesCount, int index, double width, double height)
        {
            SchedulerDaysView daysView = schedulerViewInfo.DaysView;
            if (IsSingleNumberOfDay(schedulerViewInfo.View, daysView.NumberOfVisibleDays))
            {
                return new Rect(0, 0, width, height);
            }

            // The ruler's width is taken out before the width is shared among the dates.
            double cellWidth = (width - daysView.TimeRulerWidth) / datesCount;
            // In RTL the ruler sits at the right edge and index 0 at the rightmost column. With
            // width 700, ruler 50 and 3 dates, each cell is 216.67 wide, and index 0 starts at 50
            // left to right or at 433.33 right to left.
            double x = schedulerViewInfo.IsRTLLayout ? (datesCount - 1 - index) * cellWidth : daysView.TimeRulerWidth + (index * cellWidth);
            return new Rect(x, 0, cellWidth, height);
        }

        /// <summary>
        /// Gets a value indicating whether one day shows (its header then sits in the time ruler's column).
        /// </summary>
        internal static bool IsSingleNumberOfDay(SchedulerView view, int numberOfVisibleDays)
        {
            // A Day view with fewer than 1 visible day counts as one day.
            return numberOfVisibleDays == 1 || (view == SchedulerView.Day && numberOfVisibleDays < 1);
        }

        /// <summary>
        /// Gets a value indicating whether the day views show a column per resource.
        /// </summary>
        internal static bool IsHorizontalResourceViewDesktop(ISchedulerViewInfo schedulerViewInfo)
        {
            return IsVerticalTimeSlotView(schedulerViewInfo.View) && ResourceViewHelper.CanShowResourceView(schedulerViewInfo);
        }

        /// <summary>
        /// Gets a value indicating whether the columns are grouped by resource (else by date).
        /// </summary>
        internal static bool IsResourceType(ISchedulerViewInfo schedulerViewInfo)
        {
            return schedulerViewInfo.ResourceView.ResourceGroupType == SchedulerResourceGroupType.Resource;
        }

        /// <summary>
        /// Gets the column of a date and a resource when the day views show a column per resource.
        /// </summary>
        internal static int GetHorizontalResourceDateIndex(ISchedulerViewInfo schedulerViewInfo, int dateIndex, int datesCount, int resourceCount, int resourceIndex)
        {
            // Grouping by resource keeps each resource's dates together. With 3 dates and 2
            // resources, resource 1 on date 0 is column 3 grouped by resource and column 1 grouped
            // by date.
            return IsResourceType(schedulerViewInfo) ? (resourceIndex * datesCount) + dateIndex : (dateIndex * resourceCount) + resourceIndex;
        }

        /// <summary>
        /// Gets the width of all resource columns: wider than the view port when fewer resources show at once than there are.
        /// </summary>
        internal static double HorizontalResourceViewDesktopViewPortWidth(ISchedulerViewInfo schedulerViewInfo, double width)
        {
            int visibleCount = schedulerViewInfo.ResourceView.VisibleResourceCount;
            int resourceCount = schedulerViewInfo.SchedulerResources.Count;
            // With 5 resources, 2 visible at once and width 400, the columns span 1000. A visible
            // count of 0, or one that covers all resources, keeps the width.
            return visibleCount > 0 && visibleCount < resourceCount ? width * resourceCount / visibleCount : width;
        }

        /// <summary>
        /// Gets the width that the time slots' views take while the resource columns are wider than it: the view port and a view port on either side
        /// (the views start a third of it before the scroll offset), so that the view port always lies within them.
        /// </summary>
        internal static double GetViewPortWidth(double width)
        {
            return width * 3;
        }

        /// <summary>
        /// Gets where the time slots' views start within the columns: a third of their width (a view port) before the scroll offset, and not before 0.
        /// </summary>
        internal static double GetViewPortStart(double scrollOffset, double width)
        {
            // An offset of 1000 with views 1200 wide starts them at 600. Near the left edge they
            // start at 0.
            return Math.Max(0, scrollOffset - (width / 3));
        }

        /// <summary>
        /// Invalidates the measure of a view.
        /// </summary>
        internal static void InvalidateMeasure(IView view)
        {
            view.InvalidateMeasure();
        }

        /// <summary>
        /// Gets the top of the all-day panel: 0 beside the header of one day, else below the view header.
        /// </summary>
        internal static double GetAllDayTopPosition(ISchedulerViewInfo schedulerViewInfo)
        {
            // With one day and no resource columns, the all-day panel sits beside the header in
            // the ruler's column, so it starts at the top.
            if (!IsHorizontalResourceViewDesktop(schedulerViewInfo) && IsSingleNumberOfDay(schedulerViewInfo.View, schedulerViewInfo.DaysView.NumberOfVisibleDays))
            {
                return 0;
            }

            return GetViewHeaderHeight(schedulerViewInfo.View, schedulerViewInfo.DaysView.ViewHeaderSettings.Height);
        }

        /// <summary>
        /// Gets the date and time to scroll to, kept within the minimum and maximum dates.
        /// </summary>
        internal static DateTime GetMoveToDateTime(DateTime dateTime, ISchedulerViewInfo schedulerViewInfo)
        {
            // The minimum is checked first, so it wins if it lies past the maximum.
            if (dateTime < schedulerViewInfo.MinimumDateTime)
            {
                return schedulerViewInfo.MinimumDateTime;
            }

            return dateTime > schedulerViewInfo.MaximumDateTime ? schedulerViewInfo.MaximumDateTime : dateTime;
        }

        /// <summary>
        /// Gets the vertical position of a time of day in the time slots.
        /// </summary>
        internal static double GetDateTimeVerticalPosition(float timeIntervalSize, DateTime dateTime, double timeInterval, double startHour)
        {
            // Times before the start hour clamp to the top. 9:30 with start hour 9, a 30-minute
            // interval and 50-unit slots gives 50.
            return Math.Max(0, (dateTime.TimeOfDay.TotalMinutes - (startHour * 60)) / timeInterval * timeIntervalSize);
        }

        /// <summary>
        /// Gets the horizontal position of a column when the day views show a column per resource.
        /// </summary>
        internal static double GetDateTimeHorizontalPosition(ISchedulerViewInfo schedulerViewInfo, DateTime dateTime, int cellIndex, int datesCount, double width)
        {
            // The resource count is taken as at least 1, so without resources the width is shared
            // by the dates alone.
            double cellWidth = width / (datesCount * Math.Max(1, schedulerViewInfo.SchedulerResources.Count));
            double position = cellIndex * cellWidth;
            return schedulerViewInfo.IsRTLLayout ? width - position - cellWidth : position;
        }

        /// <summary>
        /// Gets the number of weeks the month view shows.
        /// </summary>
        internal static int GetNumberOfVisibleWeeks(SchedulerMonthView monthView)
        {
            // Kept between 1 and 6 weeks.
            return Math.Clamp(monthView.NumberOfVisibleWeeks, 1, 6);
        }

        /// <summary>
        /// Gets a value indicating whether the month view shows the dates of the previous and next months.
        /// </summary>
        internal static bool ShowLeadingAndTrailingDates(SchedulerMonthView monthView)
        {
            return monthView.ShowLeadingAndTrailingDates;
        }

        /// <summary>
        /// Gets a value indicating whether a date (or a slot starting at a time) lies outside the minimum and maximum dates.
        /// </summary>
        internal static bool IsOutsideMinMaxDateRange(DateTime minDate, DateTime maxDate, DateTime date, bool isDate)
        {
            if (isDate)
            {
                // Dates compare by day only, so any time on the minimum or maximum day lies
                // inside.
                return date.Date < minDate.Date || date.Date > maxDate.Date;
            }

            // A slot starting exactly at the maximum lies outside; the maximum is exclusive here.
            return date < minDate || date >= maxDate;
        }

        /// <summary>
        /// Gets the space between an appointment and the edge of its cell.
        /// </summary>
        internal static double GetCellPadding(SchedulerView view)
        {
            return view == SchedulerView.Month ? 2 : 1;
        }

        /// <summary>
        /// Gets a value indicating whether a view is a timeline view.
        /// </summary>
        internal static bool IsTimelineView(SchedulerView view)
        {
            // Relies on the timeline views lying together in the enum, from TimelineDay to
            // TimelineMonth.
            return view >= SchedulerView.TimelineDay && view <= SchedulerView.TimelineMonth;
        }

        /// <summary>
        /// Gets a value indicating whether a view shows time slots one below the other (Day, Week, WorkWeek).
        /// </summary>
        internal static bool IsVerticalTimeSlotView(SchedulerView view)
        {
            return view == SchedulerView.Day || view == SchedulerView.Week || view == SchedulerView.WorkWeek;
        }

        #endregion

        #region Text and drawing

        /// <summary>
        /// Gets the font size of a text style, or the given size when the style gives none.
        /// </summary>
        internal static double GetFontSize(SchedulerTextStyle textStyle, double defaultSize = DefaultFontSize)
        {
            // A non-positive size counts as none given.
            return textStyle.FontSize > 0 ? textStyle.FontSize : defaultSize;
        }

        /// <summary>
        /// Draws a text in a text style within a rectangle.
        /// </summary>
        internal static void DrawText(ICanvas canvas, string text, SchedulerTextStyle textStyle, Rect rect, HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment)
        {
            // Empty text or a rectangle with no area draws nothing.
            if (string.IsNullOrEmpty(text) || rect.Width <= 0 || rect.Height <= 0)
            {
                return;
            }

            canvas.FontColor = textStyle.TextColor;
            canvas.FontSize = (float)GetFontSize(textStyle);
            // Only the bold attribute chooses a different font here.
            canvas.Font = (textStyle.FontAttributes & FontAttributes.Bold) != 0 ? Microsoft.Maui.Graphics.Font.DefaultBold : Microsoft.Maui.Graphics.Font.Default;
            canvas.DrawString(text, (float)rect.X, (float)rect.Y, (float)rect.Width, (float)rect.Height, horizontalAlignment, verticalAlignment);
        }

        /// <summary>
        /// Draws the labels of the time ruler: the time at each slot line but the first, right-aligned in the ruler's column.
        /// </summary>
        internal static void DrawTimeRuler(ICanvas canvas, SchedulerTimeSlotView timeSlotSettings, float x, float width, float timeIntervalSize, int slotCount)
        {
            double timeInterval = GetTimeInterval(timeSlotSettings);
            SchedulerTextStyle textStyle = timeSlotSettings.TimeRulerTextStyle;
            // Each label is 1.5 times the font size tall and is centred on its slot line by y
            // minus half that height.
            float textHeight = (float)(GetFontSize(textStyle) * 1.5);
            // Starting at 1 leaves no label at the top line.
            for (int index = 1; index < slotCount; index++)
            {
                // Today only carries the minutes for formatting; a fractional start hour adds its
                // part-hour as minutes.
                DateTime time = DateTime.Today.AddMinutes((timeSlotSettings.StartHour * 60) + (index * timeInterval));
                float y = index * timeIntervalSize;
                // The invariant "HH:mm" format gives a 24-hour time in every culture. 5 units are
                // kept clear at the column's right.
                DrawText(canvas, time.ToString("HH:mm", CultureInfo.InvariantCulture), textStyle, new Rect(x, y - (textHeight / 2), width - 5, textHeight), HorizontalAlignment.Right, VerticalAlignment.Center);
            }
        }

        /// <summary>
        /// Makes the view of a template (or of the template a selector chooses) for an item.
        /// </summary>
        internal static View CreateTemplateView(DataTemplate template, object bindingContext, bool isRTL)
        {
            DataTemplate chosen = template is DataTemplateSelector selector ? selector.SelectTemplate(bindingContext, null!) : template;
            View view = (View)chosen.CreateContent();
            view.BindingContext = bindingContext;
            if (isRTL)
            {
                view.FlowDirection = FlowDirection.RightToLeft;
            }

            return view;
        }

        /// <summary>
        /// Gets the UI culture with the calendar of the calendar type, when the culture has it.
        /// </summary>
        internal static CultureInfo GetCurrentUICultureInfo(CalendarType calendarType)
        {
            // Cloned because the current culture may be read-only, and setting a calendar on it
            // would change it for the whole thread.
            CultureInfo culture = (CultureInfo)CultureInfo.CurrentUICulture.Clone();
            Calendar calendar = calendarType switch
            {
                CalendarType.Hebrew => new HebrewCalendar(),
                CalendarType.Hijri => new HijriCalendar(),
                CalendarType.Korean => new KoreanCalendar(),
                CalendarType.Persian => new PersianCalendar(),
                CalendarType.Taiwan => new TaiwanCalendar(),
                CalendarType.ThaiBuddhist => new ThaiBuddhistCalendar(),
                CalendarType.Japanese => new JapaneseCalendar(),
                CalendarType.UmAlQura => new UmAlQuraCalendar(),
                _ => new GregorianCalendar(),
            };

            // Setting a calendar the culture does not list throws, so an unlisted type keeps the
            // culture's own calendar.
            if (culture.OptionalCalendars.Any(optional => optional.GetType() == calendar.GetType()))
            {
                culture.DateTimeFormat.Calendar = calendar;
            }

            return culture;
        }

        /// <summary>
        /// Gets the radius of the circle around today's date: large enough for the text, at least the offset.
        /// </summary>
        internal static float GetTodayCircleRadius(string text, double offset, float fontSize, FontAttributes fontAttributes, string fontFamily)
        {
            Size size = text.Measure(new SchedulerTextStyle { FontSize = fontSize, FontAttributes = fontAttributes, FontFamily = fontFamily });
            // Half the text's larger side encloses it. Offset 10 with text 30 by 16 gives 15.
            return (float)Math.Max(offset, Math.Max(size.Width, size.Height) / 2);
        }

        /// <summary>
        /// Cuts a text to the width, ending it with "..." when it is cut.
        /// </summary>
        internal static string TrimText(string text, double width, float fontSize, SchedulerTextStyle textStyle)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            // The size comes from the parameter; the style gives only the family and attributes.
            var measureStyle = new SchedulerTextStyle { FontSize = fontSize > 0 ? fontSize : DefaultFontSize, FontAttributes = textStyle.FontAttributes, FontFamily = textStyle.FontFamily };
            if (text.Measure(measureStyle).Width <= width)
            {
                return text;
            }

            // Drops one character at a time from the end until the text with "..." fits, measuring
            // once per length.
            for (int length = text.Length - 1; length > 0; length--)
            {
                string trimmed = text.Substring(0, length) + "...";
                if (trimmed.Measure(measureStyle).Width <= width)
                {
                    return trimmed;
                }
            }

            // Empty when even one character with "..." is too wide.
            return string.Empty;
        }

        /// <summary>
        /// Gets the width of the span arrow drawn on an appointment that runs on past the cell.
        /// </summary>
        internal static double GetSpanIconWidth(double fontSize)
        {
            return fontSize > 0 ? fontSize : DefaultFontSize;
        }

        /// <summary>
        /// Draws the recurrence mark (a circle) at the end of an appointment's rectangle, beside a span arrow when one is drawn.
        /// </summary>
        /// <returns>The width the mark takes.</returns>
        internal static double DrawCenterRecurrenceIcon(ICanvas canvas, Rect rect, SchedulerAppointment appointment, SchedulerTextStyle textStyle, bool isRTL, bool isSpanIconDrawn)
        {
            double iconSize = GetFontSize(textStyle) * 0.7;
            double spanWidth = isSpanIconDrawn ? GetSpanIconWidth(textStyle.FontSize) : 0;
            // In RTL the mark sits at the left edge, past any span arrow. 4 units separate it from
            // the edge.
            double x = isRTL ? rect.Left + spanWidth + 4 : rect.Right - spanWidth - iconSize - 4;
            // The state is saved and restored so that the stroke colour and size do not carry over
            // to later drawing.
            canvas.SaveState();
            canvas.StrokeColor = AppointmentHelper.GetAppointmentForeground(appointment.Background, textStyle.TextColor);
            canvas.StrokeSize = 1;
            canvas.DrawEllipse((float)x, (float)(rect.Center.Y - (iconSize / 2)), (float)iconSize, (float)iconSize);
            canvas.RestoreState();
            // The returned width includes the 4-unit gap.
            return iconSize + 4;
        }

        #endregion
    }
}
