/*
 * Converts tap and hover positions on the scheduler's day, timeline and month layouts into the
 * date or date-time of the cell under the pointer, decides whether that date may be selected, and
 * paints the selection and hover highlights on a canvas. The hit-testing methods subtract the time
 * ruler, mirror x for right-to-left layouts, and divide by the cell or slot size to get an index
 * into visibleDates. They then add slot minutes counted from the configured start hour. The
 * drawing methods run the reverse mapping, turning a date back into a cell rectangle through
 * CellSelectionStartXPosition and DrawCellSelectionView. Both directions must agree on cell
 * widths, resource ordering and RTL mirroring. The class holds no state, so callers pass the view
 * settings, visible dates and sizes on every call.
 */
namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Static helpers without fields, so each result depends only on the arguments of the call.
    /// </summary>
    internal static class SelectionHelper
    {
        /// <summary>
        /// Returns the start time of the tapped slot in a day or week layout. The column comes from
        /// DayViewSelectedDate and the row from tapPoint.Y divided by the slot height. The result
        /// is null when the tap lands on the time ruler, inside a blocked time region for the
        /// resource, or at or after the end hour.
        /// </summary>
        internal static DateTime? GetDayViewSelectedDate(Point tapPoint, ISchedulerViewInfo schedulerViewInfo, List<DateTime> visibleDates, List<SchedulerTimeRegion> visibleTimeRegions, double width, double timeIntervalSize, bool isRTL, double timeRulerWidth, SchedulerResource? resource = null)
        {
            SchedulerDaysView daysViewSettings = schedulerViewInfo.DaysView!;

            // In RTL the ruler sits on the right, so x is measured from the right edge. With width
            // 700, ruler 50 and a tap at X 600, the position is 700 - 600 - 50 = 50, which is 50
            // units into the rightmost day column.
            var tappedXPosition = isRTL ? width - tapPoint.X - timeRulerWidth : tapPoint.X - timeRulerWidth;
            // A negative position means the tap fell on the time ruler itself.
            if (tappedXPosition < 0)
            {
                return null;
            }

            DateTime selectedDate = DayViewSelectedDate(schedulerViewInfo, visibleDates, width, timeRulerWidth, tappedXPosition);

            var timeInterval = SchedulerViewHelper.GetTimeInterval(daysViewSettings);
            // Truncating division gives the zero-based slot row. For example, Y 130 with a slot
            // height of 50 is slot 2. With a 30-minute interval and StartHour 9, minutes = 2 * 30
            // + 540 = 600, which is 10:00.
            int slotIndex = (int)(tapPoint.Y / timeIntervalSize);
            double minutes = (slotIndex * timeInterval) + TimeSpan.FromHours(daysViewSettings.StartHour).TotalMinutes;

            // Taking Date first drops any time already carried by the visible date, so the minutes
            // are added from midnight.
            selectedDate = selectedDate.Date.AddMinutes(minutes);

            // The region check covers the whole slot, from its start to start plus one interval.
            // The end-hour check rejects taps below the last slot; with EndHour 18, any slot
            // starting at 18:00 or later returns null.
            if (TimeRegionHelper.IsInteractionWithinTimeRegion(visibleTimeRegions, selectedDate, selectedDate.AddMinutes(timeInterval), resource) || selectedDate.TimeOfDay >= TimeSpan.FromHours(daysViewSettings.EndHour))
            {
                return null;
            }

            return selectedDate;
        }

        /// <summary>
        /// Resource-header variant that uses the same column hit-testing but returns only the day
        /// at midnight, with no slot, end-hour or time-region check.
        /// </summary>
        internal static DateTime? GetDayViewResourceSelectedDate(Point tapPoint, ISchedulerViewInfo schedulerViewInfo, List<DateTime> visibleDates, double width, bool isRTL, double timeRulerWidth, SchedulerResource? resource = null)
        {
            var tappedXPosition = isRTL ? width - tapPoint.X - timeRulerWidth : tapPoint.X - timeRulerWidth;

            if (tappedXPosition < 0)
            {
                return null;
            }

            DateTime selectedDate = DayViewSelectedDate(schedulerViewInfo, visibleDates, width, timeRulerWidth, tappedXPosition);

            selectedDate = selectedDate.Date;

            return selectedDate;
        }

        /// <summary>
        /// Unlike the tap methods, this does not truncate the slot index, so the time changes
        /// continuously with y. For example, y 75 with a slot height of 50, a 30-minute interval
        /// and StartHour 8 gives 1.5 * 30 + 480 = 525 minutes, which is 08:45 on the given day.
        /// </summary>
        internal static DateTime GetTimeFromHeight(double yPosition, double startHour, double timeIntervalSize, double timeinterval, DateTime selectedDateTime)
        {
            double slotIndex = yPosition / timeIntervalSize;
            var minutes = (slotIndex * timeinterval) + TimeSpan.FromHours(startHour).TotalMinutes;
            selectedDateTime = selectedDateTime.Date.AddMinutes(minutes);
            return selectedDateTime;
        }

        /// <summary>
        /// Returns only the day under a timeline x position. Each visible day is laid out as
        /// timeSlotCount consecutive slots of equal width.
        /// </summary>
        internal static DateTime? GetTimelineSelectedDate(ISchedulerViewInfo schedulerViewInfo, List<DateTime> visibleDates, int timeSlotCount, Point interactionPoint, double viewWidth)
        {
            // The slot width comes from GetTimeIntervalSize, given the configured interval width,
            // the view, the view width and the total number of slots across all visible days.
            var timeIntervalSize = SchedulerViewHelper.GetTimeIntervalSize(schedulerViewInfo.TimelineView.TimeIntervalWidth, schedulerViewInfo.View, viewWidth, visibleDates.Count * timeSlotCount);

            // In RTL, x is mirrored against the full content width (total slots times slot width),
            // not against viewWidth.
            double tappedXPosition = schedulerViewInfo.IsRTLLayout ? visibleDates.Count * timeSlotCount * timeIntervalSize - interactionPoint.X : interactionPoint.X;

            // LTR rejects taps beyond the content's end. In RTL, a mirrored position of zero or
            // less means the tap was at or past the content width.
            if ((!schedulerViewInfo.IsRTLLayout && visibleDates.Count * timeSlotCount * timeIntervalSize < tappedXPosition) || (schedulerViewInfo.IsRTLLayout && tappedXPosition <= 0))
            {
                return null;
            }

            var slotIndex = (int)(tappedXPosition / timeIntervalSize);
            // Each day spans timeSlotCount slots, so with 24 slots per day, slot 50 belongs to day
            // index 2.
            var currentIndex = slotIndex / timeSlotCount;
            // In LTR an x exactly equal to the content width passes the check above and yields an
            // index equal to Count, so the result clamps to the last visible date.
            return currentIndex < visibleDates.Count ? visibleDates[currentIndex] : visibleDates[visibleDates.Count - 1];
        }

        /// <summary>
        /// Timeline counterpart of GetDayViewSelectedDate. Slots run horizontally, so x selects
        /// both the day and the slot within it, while y is only checked for being negative. The
        /// optional region list and resource are passed to the region check as given.
        /// </summary>
        internal static DateTime? GetTimelineSelectedDateTime(double tappedXPosition, double tappedYPosition, SchedulerTimeSlotView timeSlotSettings, int timeSlotCount, List<DateTime> visibleDates, double timeIntervalSize, bool isRTL, List<SchedulerTimeRegion>? visibleTimeRegions = null, SchedulerResource? selectedResource = null)
        {
            if (tappedYPosition < 0)
            {
                return null;
            }

            // The parameter is overwritten, so all later arithmetic uses the mirrored position.
            tappedXPosition = isRTL ? (visibleDates.Count * timeSlotCount) * timeIntervalSize - tappedXPosition : tappedXPosition;

            if ((!isRTL && (visibleDates.Count * timeSlotCount) * timeIntervalSize < tappedXPosition) || (isRTL && tappedXPosition <= 0))
            {
                return null;
            }

            var slotIndex = (int)(tappedXPosition / timeIntervalSize);
            var index = slotIndex / timeSlotCount;
            DateTime selectedDate = index < visibleDates.Count ? visibleDates[index] : visibleDates.Last();
            // The quotient gives the day and the remainder gives the slot within that day. Slot 50
            // with 24 slots per day is day 2, slot 2; with a 60-minute interval from StartHour 0
            // that is 02:00.
            var slotCellIndex = slotIndex % timeSlotCount;
            var timeInterval = SchedulerViewHelper.GetTimeInterval(timeSlotSettings);
            var minutes = (slotCellIndex * timeInterval) + TimeSpan.FromHours(timeSlotSettings.StartHour).TotalMinutes;
            selectedDate = selectedDate.Date.AddMinutes(minutes);
            // A slot overlapping a blocked region for the selected resource cannot be selected, so
            // the tap yields null.
            if (TimeRegionHelper.IsInteractionWithinTimeRegion(visibleTimeRegions, selectedDate, selectedDate.AddMinutes(timeInterval), selectedResource))
            {
                return null;
            }

            return selectedDate;
        }

        /// <summary>
        /// Paints on the all-day row above the day columns for the day of dateTime. It draws a
        /// rounded selection border when isAlldayCellSelection is true, otherwise a full-height
        /// hover fill. A null dateTime draws nothing.
        /// </summary>
        internal static void DrawAlldayCellHighlight(ICanvas canvas, RectF dirtyRect, DateTime? dateTime, ISchedulerViewInfo schedulerViewInfo, List<DateTime> visibleDates, bool isAlldayCellSelection, object? selectedResourceId = null, float totalViewWidth = 0, float sOffset = 0)
        {
            if (!(dateTime is DateTime selectedDate))
            {
                return;
            }

            float cellWidth = 0;
            float startXPosition = 0;
            float timeRulerSize = (float)SchedulerViewHelper.GetTimeRulerBasedViewHeaderWidth(schedulerViewInfo.DaysView.TimeRulerWidth, schedulerViewInfo.DaysView.NumberOfVisibleDays, schedulerViewInfo.View, schedulerViewInfo.DaysView.TimeRulerWidth);
            // The horizontal resource desktop layout uses no ruler offset here, so columns start
            // at x 0.
            timeRulerSize = SchedulerViewHelper.IsHorizontalResourceViewDesktop(schedulerViewInfo) ? 0 : timeRulerSize;

            // Reuses the column mapping of the cell selection so the highlight lines up with the
            // resource and RTL ordering used elsewhere.
            CellSelectionStartXPosition(dirtyRect, schedulerViewInfo, visibleDates, selectedDate.Date, selectedResourceId, out cellWidth, out startXPosition, schedulerViewInfo.IsRTLLayout, timeRulerSize, totalViewWidth);

            // In LTR the ruler is on the left, so columns begin after it. In RTL the column index
            // is already mirrored and the ruler sits on the right, so no shift is added.
            if (!schedulerViewInfo.IsRTLLayout)
            {
                startXPosition += timeRulerSize;
            }

            // sOffset shifts the highlight left by that amount after the ruler offset is applied.
            startXPosition -= sOffset;

            if (isAlldayCellSelection)
            {
                canvas.SaveState();
                float strokeWidth = 2;
                // The border has a fixed height of 19 and is inset by half the 2-unit stroke on
                // every side, so the whole stroke stays inside the cell. That gives x + 1, y 1,
                // width - 2 and height 17.
                var cellHeight = 19f;
                if (schedulerViewInfo.CellSelectionView != null)
                {
                    canvas.StrokeColor = SchedulerViewHelper.BrushToColorConverter(schedulerViewInfo.CellSelectionView.Stroke);
                }
                else
                {
                    canvas.StrokeColor = SchedulerViewHelper.BrushToColorConverter(schedulerViewInfo.SelectedCellBackground);
                }

                canvas.StrokeSize = strokeWidth;
                canvas.DrawRoundedRectangle(startXPosition + strokeWidth / 2, 0 + strokeWidth / 2, cellWidth - strokeWidth, cellHeight - strokeWidth, cornerRadius: 2);
                canvas.RestoreState();
            }
            else
            {
                canvas.SaveState();
                // Falls back to the faint black from GetMouseHoverColor when no hover colour is
                // configured.
                canvas.FillColor = schedulerViewInfo.SchedulerHoverColor != null ? schedulerViewInfo.SchedulerHoverColor : GetMouseHoverColor();
                canvas.FillRectangle(startXPosition, 0, cellWidth, dirtyRect.Height);
                canvas.RestoreState();
            }
        }

        /// <summary>
        /// Maps a tap to a cell of a grid with 7 columns and one row per visible week, indexing
        /// visibleDates in row-major order. Negative coordinates return null.
        /// </summary>
        internal static DateTime? GetMonthViewSelectedDate(Point tapPoint, SchedulerMonthView monthViewSettings, bool isViewHeaderTapped, List<DateTime> visibleDates, double width, double height)
        {
            if (tapPoint.X < 0 || tapPoint.Y < 0)
            {
                return null;
            }

            int numberOfVisibleWeeks = SchedulerViewHelper.GetNumberOfVisibleWeeks(monthViewSettings);
            var indexY = (int)(tapPoint.Y / (height / numberOfVisibleWeeks));
            // For example, width 700, height 600 and 6 weeks give cells of 100 by 100. A tap at
            // (250, 230) gives row 2 and column 2, so index 2 * 7 + 2 = 16.
            var indexX = (int)(tapPoint.X / (width / 7));

            var index = (indexY * 7) + indexX;
            // An index beyond the list, as at the very right or bottom edge, clamps to the last
            // visible date.
            var selectedDate = index < visibleDates.Count ? visibleDates[index] : visibleDates.Last();

            // The middle entry of visibleDates stands for the displayed month. When leading and
            // trailing dates are hidden, a tap on a date of a neighbouring month returns null,
            // unless the tap came from the view header.
            if (!SchedulerViewHelper.ShowLeadingAndTrailingDates(monthViewSettings) && !isViewHeaderTapped && selectedDate.Month != visibleDates[visibleDates.Count / 2].Month)
            {
                return null;
            }

            return selectedDate;
        }

        /// <summary>
        /// Darkens the appointment colour by dividing each RGB channel by 1.5 while keeping alpha.
        /// For example, (0.6, 0.3, 0.9) becomes (0.4, 0.2, 0.6). A null background uses blue as the
        /// base colour.
        /// </summary>
        internal static Color GetAppointmentSelectionColor(Brush? background)
        {
            Color brushColor = background != null ? SchedulerViewHelper.BrushToColorConverter(background) : Colors.Blue;
            return Color.FromRgba(brushColor.Red / 1.5, brushColor.Green / 1.5, brushColor.Blue / 1.5, brushColor.Alpha);
        }

        /// <summary>
        /// Checks a disabled day first. TimelineMonth then compares dates only. On the same day as
        /// minDate, the decision is made by slot index rather than exact time. Any other day uses a
        /// full date-time range check.
        /// </summary>
        internal static bool CanSelectTimeSlot(DateTime selectedDate, List<DateTime>? disabledDates, DateTime minDate, DateTime maxDate, SchedulerView schedulerView, SchedulerTimeSlotView timeSlotSettings)
        {
            if (disabledDates != null && disabledDates.Contains(selectedDate.Date))
            {
                return false;
            }
            else if (schedulerView == SchedulerView.TimelineMonth)
            {
                return !SchedulerViewHelper.IsOutsideMinMaxDateRange(minDate, maxDate, selectedDate, true);
            }
            else if (selectedDate.Date == minDate.Date)
            {
                var timeInterval = SchedulerViewHelper.GetTimeInterval(timeSlotSettings);
                double startHourMinute = TimeSpan.FromHours(timeSlotSettings.StartHour).TotalMinutes;
                // The minimum slot index can be fractional. With StartHour 9, a 30-minute interval
                // and minDate at 10:15, it is (615 - 540) / 30 = 2.5. The 10:00 slot has index 2
                // and 3 > 2.5, so it is selectable because it contains 10:15. The 09:30 slot has
                // index 1 and 2 > 2.5 fails.
                double minimumSlotIndex = ((minDate.TimeOfDay.TotalMinutes) - startHourMinute) / timeInterval;
                var selectedDateSlotIndex = (int)((selectedDate.TimeOfDay.TotalMinutes - startHourMinute) / timeInterval);
                return ((selectedDateSlotIndex + 1) > minimumSlotIndex);
            }
            else
            {
                return !SchedulerViewHelper.IsOutsideMinMaxDateRange(minDate, maxDate, selectedDate, isDate: false);
            }
        }

        /// <summary>
        /// View headers stand for whole days. For TimelineMonth and for minDate's own day the range
        /// check compares dates only, so a header stays selectable even when minDate's time is
        /// after midnight.
        /// </summary>
        internal static bool CanSelectViewHeader(DateTime selectedDate, List<DateTime>? disabledDates, DateTime minDate, DateTime maxDate, SchedulerView schedulerView)
        {
            if (disabledDates != null && disabledDates.Contains(selectedDate.Date))
            {
                return false;
            }
            else if (schedulerView == SchedulerView.TimelineMonth || selectedDate.Date == minDate.Date)
            {
                return !SchedulerViewHelper.IsOutsideMinMaxDateRange(minDate, maxDate, selectedDate, isDate: true);
            }
            else
            {
                return !SchedulerViewHelper.IsOutsideMinMaxDateRange(minDate, maxDate, selectedDate, isDate: false);
            }
        }

        /// <summary>
        /// Selectable only when three conditions hold: the day is not disabled, it lies within min
        /// and max by date, and, when leading and trailing dates are hidden, a visible date belongs
        /// to the month of the middle visible entry. Unlike the other checks, disabledDates is
        /// dereferenced without a null test here.
        /// </summary>
        internal static bool CanSelectMonthCell(DateTime selectedDate, List<DateTime> visibleDates, List<DateTime> disabledDates, DateTime minDate, DateTime maxDate, SchedulerMonthView monthViewSettings)
        {
            return !disabledDates.Contains(selectedDate.Date) && !SchedulerViewHelper.IsOutsideMinMaxDateRange(minDate, maxDate, selectedDate, true) && !(!SchedulerViewHelper.ShowLeadingAndTrailingDates(monthViewSettings) && (visibleDates.Contains(selectedDate.Date) && !(selectedDate.Month == visibleDates[visibleDates.Count / 2].Month)));
        }

        /// <summary>
        /// Works in two modes. With selected appointment rectangles it outlines each one in
        /// appointmentSelectionColor. Without them it delegates to DrawCellSelectionView, but only
        /// when dateTime falls within the first and last visible dates.
        /// </summary>
        internal static void DrawSelectionView(ICanvas canvas, RectF dirtyRect, DateTime? dateTime, Color appointmentSelectionColor, List<Rect> selectedAppointmentRects, List<DateTime> visibleDates, ISchedulerViewInfo schedulerViewInfo, int timeSlotCount, bool isAppointmentInteracted = true, bool isSlotSelection = false, object? selectedResourceId = null, double scrollOffset = 0, double totalViewWidth = 0)
        {
            if (selectedAppointmentRects != null && selectedAppointmentRects.Count > 0)
            {
                // Need to skip the selection shadow
                if (schedulerViewInfo.SelectedAppointmentBackground != null && schedulerViewInfo.SelectedAppointmentBackground!.Equals(Brush.Transparent))
                {
                    return;
                }

                // The appointment border thickness wins when it is positive; otherwise the cell
                // selection stroke width is used.
                var strokeWidth = schedulerViewInfo.AppointmentBorderStyle.StrokeThickness > 0 ? (float)schedulerViewInfo.AppointmentBorderStyle.StrokeThickness : (float)schedulerViewInfo.CellSelectionView!.StrokeWidth;
                var radius = schedulerViewInfo.AppointmentBorderStyle.CornerRadius;
                canvas.SaveState();
                canvas.StrokeColor = appointmentSelectionColor;
                foreach (var rect in selectedAppointmentRects)
                {
                    var padding = (float)SchedulerViewHelper.GetCellPadding(schedulerViewInfo.View);
                    // The default corner radius is 10% of the rectangle height, capped at 2, so
                    // height 15 gives 1.5 and height 40 gives 2. It replaces the configured radius
                    // only when the appointment border thickness is zero, and then becomes a
                    // uniform radius on all four corners.
                    var cornerRadius = (float)(rect.Height * 0.1f);
                    cornerRadius = cornerRadius > 2f ? 2f : cornerRadius;
                    radius = schedulerViewInfo.AppointmentBorderStyle.StrokeThickness > 0 ? radius : cornerRadius;
                    var strokeTopLeftRadius = (float)radius.TopLeft;
                    var strokeTopRightRadius = (float)radius.TopRight;
                    var strokeBottomLeftRadius = (float)radius.BottomLeft;
                    var strokeBottomRightRadius = (float)radius.BottomRight;
                    var monthHeaderHeight = schedulerViewInfo.MonthView.NavigationDirection == SchedulerMonthNavigationDirection.Vertical ? 0 : SchedulerViewHelper.GetViewHeaderHeight(schedulerViewInfo.View, schedulerViewInfo.MonthView.ViewHeaderSettings.Height);
                    // The stroke is clamped to half the smaller side so it fits inside small
                    // rectangles. The rectangle is then inset by half the stroke on the left and
                    // top.
                    strokeWidth = (float)Math.Min(Math.Min(rect.Width / 2, rect.Height / 2), strokeWidth);
                    var startX = (float)(rect.X) + strokeWidth / 2;
                    var startY = (float)(rect.Y) + (strokeWidth / 2);
                    var width = (float)(rect.Width) - strokeWidth;
                    // When the interaction was not on an appointment, the horizontal extent is
                    // replaced by the full day column of dateTime. For example, dirty width 750,
                    // ruler 50 and 7 days give columns of 100; LTR date index 2 starts at 250. RTL
                    // mirrors the index, removes the ruler offset and adds padding, and the width
                    // shrinks by padding.
                    if (!isAppointmentInteracted && dateTime is DateTime interactedPoint)
                    {
                        var dateIndex = visibleDates.IndexOf(interactedPoint.Date);
                        var timeRulerSize = (float)SchedulerViewHelper.GetTimeRulerBasedViewHeaderWidth(schedulerViewInfo.DaysView.TimeRulerWidth, schedulerViewInfo.DaysView.NumberOfVisibleDays, schedulerViewInfo.View, schedulerViewInfo.DaysView.TimeRulerWidth);
                        width = (dirtyRect.Width - timeRulerSize) / visibleDates.Count;
                        startX = ((schedulerViewInfo.IsRTLLayout && visibleDates.Count > 1 ? visibleDates.Count - 1 - dateIndex : dateIndex) * width) + timeRulerSize;
                        startX = schedulerViewInfo.IsRTLLayout ? startX - timeRulerSize + padding : startX;
                        width -= padding;
                    }

                    // In the month layout, appointment rectangles are shifted down by the view
                    // header height unless this is a slot selection. Vertical navigation uses no
                    // header offset.
                    if (!(isSlotSelection) && schedulerViewInfo.View == SchedulerView.Month)
                    {
                        startY += monthHeaderHeight;
                    }

                    // Timeline and virtualized layouts draw in scrolled coordinates, so the
                    // horizontal scroll offset is removed.
                    if (SchedulerViewHelper.IsTimelineView(schedulerViewInfo.View) || schedulerViewInfo.IsVirtualizationNeeded)
                    {
                        startX -= (float)scrollOffset;
                    }

                    // A stroke width of zero draws nothing for this rectangle.
                    if (strokeWidth > 0)
                    {
                        canvas.StrokeSize = strokeWidth;
                        canvas.DrawRoundedRectangle(startX, startY, width, (float)rect.Height - strokeWidth, strokeTopLeftRadius, strokeTopRightRadius, strokeBottomLeftRadius, strokeBottomRightRadius);
                    }
                }

                canvas.RestoreState();
            }
            else if (dateTime != null && dateTime.HasValue && dateTime.Value.Date >= visibleDates.First().Date && dateTime.Value.Date <= visibleDates.Last().Date)
            {
                // When neither a stroke nor a background is set, or both are transparent, there is
                // nothing visible to draw.
                if ((schedulerViewInfo.CellSelectionView.Stroke == null || schedulerViewInfo.CellSelectionView.Stroke.Equals(Brush.Transparent))
                    && (schedulerViewInfo.CellSelectionView.Background == null || schedulerViewInfo.CellSelectionView.Background.Equals(Brush.Transparent)))
                {
                    return;
                }

                DrawCellSelectionView(canvas, dirtyRect, schedulerViewInfo, visibleDates, dateTime, isSlotSelection, timeSlotCount, selectedResourceId, scrollOffset, totalViewWidth);
            }
        }

        /// <summary>
        /// Decides whether hovering a view header shows a highlight. Whenever canHighlightView
        /// returns true, the first two branches give true regardless of navigation. Otherwise the
        /// result is false if navigation is off, if none of Default, Day or TimelineDay is allowed,
        /// or if the current view is Day or TimelineDay. For example, navigation on, only Day
        /// allowed, current view Week and a false delegate gives true. The delegate may be invoked
        /// several times.
        /// </summary>
        internal static bool IsViewHeaderMouseHover(Func<bool> canHighlightView, bool allowViewNavigation, SchedulerViews allowedViews, SchedulerView view)
        {
            if (canHighlightView.Invoke() && allowViewNavigation)
            {
                return true;
            }

            //// Highlight ViewHeader, even view navigation is disabled but still we can select view header by clicking the selected date in MonthView.
            else if (!allowViewNavigation && canHighlightView.Invoke())
            {
                return true;
            }
            else if (!allowViewNavigation || !(allowedViews.HasFlag(SchedulerViews.Default) || allowedViews.HasFlag(SchedulerViews.Day) || allowedViews.HasFlag(SchedulerViews.TimelineDay)))
            {
                return false;
            }
            else if (allowViewNavigation && !canHighlightView.Invoke() && (view == SchedulerView.Day || view == SchedulerView.TimelineDay))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Black at 4% opacity, used for hover fills when no hover colour is set.
        /// </summary>
        internal static Color GetMouseHoverColor()
        {
            return Colors.Black.WithAlpha((float)0.04);
        }

        /// <summary>
        /// Returns the day column under the pointer, without a time part, for hover feedback. The
        /// ruler width counts as zero in the horizontal resource desktop layout and in single-day
        /// views, so x is measured from the left edge there.
        /// </summary>
        internal static DateTime? GetDaysViewHoverDate(Point touchPoint, List<DateTime> visibleDates, ISchedulerViewInfo schedulerViewInfo, double width)
        {
            float timeRulerWidth = (float)schedulerViewInfo.DaysView.TimeRulerWidth;
            timeRulerWidth = SchedulerViewHelper.IsHorizontalResourceViewDesktop(schedulerViewInfo) ? 0 : SchedulerViewHelper.IsSingleNumberOfDay(schedulerViewInfo.View, schedulerViewInfo.DaysView.NumberOfVisibleDays) ? 0 : timeRulerWidth;

            var tappedXPosition = schedulerViewInfo.IsRTLLayout ? width - touchPoint.X - timeRulerWidth : touchPoint.X - timeRulerWidth;

            if (tappedXPosition < 0)
            {
                return null;
            }

            DateTime selectedDate = DayViewSelectedDate(schedulerViewInfo, visibleDates, width, timeRulerWidth, tappedXPosition);
            return selectedDate;
        }

        /// <summary>
        /// Computes the column width and its left offset, measured from the end of the ruler, for a
        /// date and optional resource. This is the inverse of DayViewSelectedDate. A null
        /// selectedDate uses column 0.
        /// </summary>
        internal static void CellSelectionStartXPosition(RectF dirtyRect, ISchedulerViewInfo schedulerViewInfo, List<DateTime> visibleDates, DateTime? selectedDate, object? selectedResourceId, out float cellWidth, out float startXPosition, bool isRTL, double timeRulerSize = 0, float totalViewWidth = 0)
        {
            int numberOfVisibleDays = visibleDates.Count;
            int selectedDateIndex = selectedDate != null ? visibleDates.FindIndex(date => date.Date == selectedDate.Value.Date) : 0;
            int visibleCellCount = numberOfVisibleDays;
            int index = selectedDateIndex;
            double viewWidth = dirtyRect.Width;
            // When virtualized, the total content width replaces the dirty rectangle's width for
            // the resource layout.
            viewWidth = schedulerViewInfo.IsVirtualizationNeeded ? totalViewWidth : viewWidth;

            if (SchedulerViewHelper.IsHorizontalResourceViewDesktop(schedulerViewInfo))
            {
                int resourceCount = schedulerViewInfo.SchedulerResources?.Count ?? 0;
                var selectedResourceIndex = schedulerViewInfo.SchedulerResources?.FindIndex(r => r.Id!.Equals(selectedResourceId)) ?? 0;

                // Each date column is split into one sub-column per resource. Resource grouping
                // places all dates of one resource together (resource * days + date), while date
                // grouping nests resources inside each date (date * resources + resource). With 3
                // days and 2 resources, date 1 with resource 1 maps to 4 and 3 respectively.
                visibleCellCount *= resourceCount;
                cellWidth = (float)(viewWidth - timeRulerSize) / visibleCellCount;

                if (SchedulerViewHelper.IsResourceType(schedulerViewInfo))
                {
                    index = selectedResourceIndex * numberOfVisibleDays + selectedDateIndex;
                }
                else
                {
                    index = selectedDateIndex * resourceCount + selectedResourceIndex;
                }
            }
            else
            {
                cellWidth = (float)(dirtyRect.Width - timeRulerSize) / numberOfVisibleDays;
            }

            if (isRTL)
            {
                // RTL mirrors the cell index; with 6 cells, index 4 becomes 1.
                index = visibleCellCount - 1 - index;
            }

            startXPosition = index * cellWidth;
        }

        /// <summary>
        /// Turns an x offset past the ruler into a visible date, matching the index layout of
        /// CellSelectionStartXPosition. For example, width 650, ruler 50, 3 days and 2 resources
        /// give cells of 100. x 420 is cell 4, which resource grouping maps to date 4 % 3 = 1 and
        /// date grouping maps to 4 / 2 = 2.
        /// </summary>
        private static DateTime DayViewSelectedDate(ISchedulerViewInfo schedulerViewInfo, List<DateTime> visibleDates, double width, double timeRulerWidth, double tappedXPosition)
        {
            double cellWidth = (width - timeRulerWidth) / visibleDates.Count;
            int index, currentIndex;
            DateTime selectedDate;

            if (SchedulerViewHelper.IsHorizontalResourceViewDesktop(schedulerViewInfo))
            {
                int resourceCount = schedulerViewInfo.SchedulerResources != null ? schedulerViewInfo.SchedulerResources.Count : 0;

                cellWidth = cellWidth / resourceCount;

                if (SchedulerViewHelper.IsResourceType(schedulerViewInfo))
                {
                    currentIndex = (int)(tappedXPosition / cellWidth);
                    index = currentIndex % visibleDates.Count;
                }
                else
                {
                    currentIndex = (int)(tappedXPosition / cellWidth);
                    index = currentIndex / resourceCount;
                }

                selectedDate = index < visibleDates.Count ? visibleDates[index] : visibleDates.Last();
            }
            else
            {
                currentIndex = (int)(tappedXPosition / cellWidth);
                // Positions at or past the last column clamp to the last visible date.
                selectedDate = currentIndex < visibleDates.Count ? visibleDates[currentIndex] : visibleDates.Last();
            }

            return selectedDate;
        }

        /// <summary>
        /// Computes the selected cell's rectangle for the month, vertical time slot or timeline
        /// layout, then fills and/or outlines it. Non-slot selections are drawn at 50% alpha, so
        /// they appear lighter than slot selections.
        /// </summary>
        private static void DrawCellSelectionView(ICanvas canvas, RectF dirtyRect, ISchedulerViewInfo schedulerViewInfo, List<DateTime> visibleDates, DateTime? selectedDate, bool isSlotSelection, int timeSlotCount, object? selectedResourceId, double scrollOffset = 0, double totalViewWidth = 0)
        {
            if (!(selectedDate is DateTime tappedDate))
            {
                return;
            }

            // Create an offset of half the stroke size between the edges of the dirty rectangle
            float width = 0, height = 0, startXPosition = 0, startYPosition = 0;
            bool isRTL = schedulerViewInfo!.IsRTLLayout;
            var cellSelectionView = schedulerViewInfo!.CellSelectionView;
            float strokeSize = (float)cellSelectionView!.StrokeWidth;
            canvas.StrokeSize = strokeSize;

            if (cellSelectionView.Background != null || cellSelectionView.Stroke != null)
            {
                if (cellSelectionView.Background != null)
                {
                    var brushColor = SchedulerViewHelper.BrushToColorConverter(cellSelectionView.Background);
                    canvas.FillColor = isSlotSelection ? brushColor : brushColor.WithAlpha(0.5f);
                }

                if (cellSelectionView.Stroke != null)
                {
                    if (!cellSelectionView.Stroke.Equals(Brush.Transparent))
                    {
                        var brushColor = SchedulerViewHelper.BrushToColorConverter(cellSelectionView.Stroke);
                        canvas.StrokeColor = isSlotSelection ? brushColor : brushColor.WithAlpha(0.5f);
                    }
                }
            }
            else
            {
                var brushColor = SchedulerViewHelper.BrushToColorConverter(schedulerViewInfo.SelectedCellBackground);
                canvas.StrokeColor = isSlotSelection ? brushColor : brushColor.WithAlpha(0.5f);
            }

            if (schedulerViewInfo.View == SchedulerView.Month)
            {
                if (schedulerViewInfo.MonthView == null)
                {
                    return;
                }

                // The month grid always has 7 columns. The cell index is the number of days
                // between the tapped date and the first visible date.
                int numberOfVisibleDays = 7;
                width = dirtyRect.Width / numberOfVisibleDays;
                int numberOfVisibleWeeks = SchedulerViewHelper.GetNumberOfVisibleWeeks(schedulerViewInfo.MonthView);

                if (isSlotSelection)
                {
                    // dirtyRect is a struct parameter, so this reduction only affects the cell
                    // height computed below.
                    dirtyRect.Height -= 1;
                }

                height = dirtyRect.Height / numberOfVisibleWeeks;
                // For example, a date 9 days after the first visible one has index 9, row 1 and
                // column 2, or column 7 - 1 - 2 = 4 in RTL.
                var index = (int)(tappedDate.Date - visibleDates.First().Date).TotalDays;
                startXPosition = (isRTL ? numberOfVisibleDays - 1 - (index % numberOfVisibleDays) : index % numberOfVisibleDays) * width;
                startYPosition = (index / numberOfVisibleDays) * height;

                if (!(isSlotSelection))
                {
                    // Only the cell selection is pushed below the month header; slot selection
                    // coordinates already start under it. Vertical navigation uses no header
                    // offset.
                    var monthHeaderHeight = schedulerViewInfo.MonthView.NavigationDirection == SchedulerMonthNavigationDirection.Vertical ? 0 : SchedulerViewHelper.GetViewHeaderHeight(schedulerViewInfo.View, schedulerViewInfo.MonthView.ViewHeaderSettings.Height);
                    startYPosition += monthHeaderHeight;
                }
            }
            else if (SchedulerViewHelper.IsVerticalTimeSlotView(schedulerViewInfo.View))
            {
                if (schedulerViewInfo.DaysView == null)
                {
                    return;
                }

                height = SchedulerViewHelper.GetTimeIntervalSize(schedulerViewInfo.DaysView.TimeIntervalHeight, schedulerViewInfo.View, dirtyRect.Height, timeSlotCount);

                // No ruler size is passed, so x is relative to the area after the ruler, and the
                // shared column mapping keeps resource and RTL ordering consistent with
                // hit-testing.
                CellSelectionStartXPosition(dirtyRect, schedulerViewInfo, visibleDates, selectedDate, selectedResourceId, out width, out startXPosition, isRTL, totalViewWidth: (float)totalViewWidth);
                startXPosition -= (float)scrollOffset;
                // For example, 10:30 with StartHour 9 and a 30-minute interval gives 90 / 30 =
                // slot 3, so the top edge is 3 slot heights down.
                double minutes = (selectedDate.Value.TimeOfDay.TotalMinutes) - TimeSpan.FromHours(schedulerViewInfo.DaysView.StartHour).TotalMinutes;
                var slotIndex = (int)(minutes / SchedulerViewHelper.GetTimeInterval(schedulerViewInfo.DaysView));
                startYPosition = (float)(slotIndex * height);
            }
            else
            {
                if (schedulerViewInfo.TimelineView == null)
                {
                    return;
                }

                // In timelines each slot is one column, so width is a single slot width based on
                // the total content width.
                width = SchedulerViewHelper.GetTimeIntervalSize(schedulerViewInfo.TimelineView.TimeIntervalWidth, schedulerViewInfo.View, totalViewWidth, visibleDates.Count * timeSlotCount);

                // With resource rows, y is the sum of the heights of the rows before the selected
                // resource. A null resource id selects the first row at the top.
                if (ResourceViewHelper.CanShowResourceView(schedulerViewInfo) && schedulerViewInfo.ResourceHeightInfo != null)
                {
                    if (selectedResourceId == null)
                    {
                        height = (float)schedulerViewInfo.ResourceHeightInfo.FirstOrDefault().Value;
                        startYPosition = 0;
                    }
                    else
                    {
                        // For example, rows of 60, 80 and 50 with the third one selected give y
                        // 140 and height 50.
                        foreach (var key in schedulerViewInfo.ResourceHeightInfo)
                        {
                            if (key.Key.Equals(selectedResourceId))
                            {
                                height = (float)key.Value!;
                                break;
                            }

                            startYPosition += (float)key.Value!;
                        }
                    }
                }
                else
                {
                    startYPosition = dirtyRect.Y;
                    height = dirtyRect.Height;
                }

                int currentIndex = visibleDates.FindIndex(date => date.Date == selectedDate.Value.Date);

                if (schedulerViewInfo.View == SchedulerView.TimelineMonth)
                {
                    // TimelineMonth uses one slot per day, so x is just the day index times the
                    // slot width.
                    startXPosition = currentIndex * width;
                }
                else
                {
                    double minutes = selectedDate.Value.TimeOfDay.TotalMinutes - TimeSpan.FromHours(schedulerViewInfo.TimelineView.StartHour).TotalMinutes;
                    var slotIndex = (int)(minutes / SchedulerViewHelper.GetTimeInterval(schedulerViewInfo.TimelineView));
                    // Other timelines add whole days of slots plus the slot within the day. Day 1
                    // with 24 slots of width 40 and slot 3 gives 960 + 120 = 1080.
                    startXPosition = (timeSlotCount * currentIndex * width) + (slotIndex * width);
                }

                // RTL mirrors against the total content width. For example, total 2000, start
                // 1080, width 40 and scroll 0 give 2000 - 1080 - 40 = 880.
                startXPosition = isRTL ? (float)totalViewWidth - startXPosition - width - (float)scrollOffset : startXPosition - (float)scrollOffset;
            }

            canvas.SaveState();
            // Insetting by half the stroke on each side keeps the whole border inside the cell.
            var drawRectangle = new RectF(startXPosition + strokeSize / 2, startYPosition + strokeSize / 2, width - strokeSize, height - strokeSize);
            var cornerRadius = cellSelectionView.CornerRadius;
            var topLeftRadius = cornerRadius!.TopLeft;
            var topRightRadius = cornerRadius.TopRight;
            var bottomLeftRadius = cornerRadius.BottomLeft;
            var bottomRightRadius = cornerRadius.BottomRight;

            // The fill is drawn before the border so the border stays on top, and a transparent
            // stroke skips the border. With neither set, only a border in SelectedCellBackground
            // is drawn.
            if (cellSelectionView.Background != null || cellSelectionView.Stroke != null)
            {
                if (cellSelectionView.Background != null)
                {
                    var brushColor = SchedulerViewHelper.BrushToColorConverter(cellSelectionView.Background);
                    canvas.FillColor = isSlotSelection ? brushColor : brushColor.WithAlpha(0.5f);
                    canvas.FillRoundedRectangle(drawRectangle, topLeftRadius, topRightRadius, bottomLeftRadius, bottomRightRadius);
                }

                if (cellSelectionView.Stroke != null)
                {
                    if (!cellSelectionView.Stroke.Equals(Brush.Transparent))
                    {
                        var brushColor = SchedulerViewHelper.BrushToColorConverter(cellSelectionView.Stroke);
                        canvas.StrokeColor = isSlotSelection ? brushColor : brushColor.WithAlpha(0.5f);
                        canvas.DrawRoundedRectangle(drawRectangle, topLeftRadius, topRightRadius, bottomLeftRadius, bottomRightRadius);
                    }
                }
            }
            else
            {
                var brushColor = SchedulerViewHelper.BrushToColorConverter(schedulerViewInfo.SelectedCellBackground);
                canvas.StrokeColor = isSlotSelection ? brushColor : brushColor.WithAlpha(0.5f);
                canvas.DrawRoundedRectangle(drawRectangle, topLeftRadius, topRightRadius, bottomLeftRadius, bottomRightRadius);
            }

            canvas.RestoreState();
        }
    }
}
