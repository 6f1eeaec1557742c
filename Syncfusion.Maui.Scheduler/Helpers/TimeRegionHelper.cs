using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Handles update of time regions.
    /// </summary>
    internal static class TimeRegionHelper
    {
        /// <summary>
        /// Updates a time regions while assign it or while changing time region properties and timezone.
        /// </summary>
        /// <param name="schedulerTimeZone">The time zone of scheduler.</param>
        /// <param name="timeRegions">The time regions collection.</param>
        internal static void UpdateTimeRegions(TimeZoneInfo schedulerTimeZone, ObservableCollection<SchedulerTimeRegion> timeRegions)
        {
            // Converts StartTime, EndTime and exception dates from each region's TimeZone into the
            // scheduler time zone; drawing and hit testing read only the Actual values set here.
            if (timeRegions == null || timeRegions.Count == 0)
            {
                return;
            }

            foreach (SchedulerTimeRegion timeRegion in timeRegions)
            {
                timeRegion.ActualStartTime = AppointmentHelper.ConvertTimeToAppointmentTimeZone(timeRegion.StartTime, timeRegion.TimeZone, schedulerTimeZone);
                timeRegion.ActualEndTime = AppointmentHelper.ConvertTimeToAppointmentTimeZone(timeRegion.EndTime, timeRegion.TimeZone, schedulerTimeZone);
                // Exception dates are converted only for recurring regions that have some;
                // otherwise ActualRecurrenceExceptionDates keeps whatever value it held.
                if (!string.IsNullOrEmpty(timeRegion.RecurrenceRule) && timeRegion.RecurrenceExceptionDates != null && timeRegion.RecurrenceExceptionDates.Count > 0)
                {
                    timeRegion.ActualRecurrenceExceptionDates = new List<DateTime>();
                    foreach (DateTime exdate in timeRegion.RecurrenceExceptionDates)
                    {
                        timeRegion.ActualRecurrenceExceptionDates.Add(AppointmentHelper.ConvertTimeToAppointmentTimeZone(exdate, timeRegion.TimeZone, schedulerTimeZone));
                    }
                }
            }
        }
        
        /// <summary>
        /// Updates a time regions while add new time region collection instance.
        /// </summary>
        /// <param name="e">Specifies the event args that are raised when the observable collection has been changed.</param>
        /// <param name="timeZone">Specifies the time zone.</param>
        internal static void UpdateTimeRegionCollectionChanged(NotifyCollectionChangedEventArgs e, TimeZoneInfo timeZone)
        {
            // Only the first new item is converted; Remove, Move and Reset changes leave every
            // region as it is.
            if ((e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Replace) && e.NewItems != null && e.NewItems.Count > 0)
            {
                SchedulerTimeRegion? timeRegion = e.NewItems[0] as SchedulerTimeRegion;
                if (timeRegion == null)
                {
                    return;
                }

                timeRegion.ActualStartTime = AppointmentHelper.ConvertTimeToAppointmentTimeZone(timeRegion.StartTime, timeRegion.TimeZone, timeZone);
                timeRegion.ActualEndTime = AppointmentHelper.ConvertTimeToAppointmentTimeZone(timeRegion.EndTime, timeRegion.TimeZone, timeZone);
                if (!string.IsNullOrEmpty(timeRegion.RecurrenceRule) && timeRegion.RecurrenceExceptionDates != null && timeRegion.RecurrenceExceptionDates.Count > 0)
                {
                    timeRegion.ActualRecurrenceExceptionDates = new List<DateTime>();
                    foreach (DateTime exdate in timeRegion.RecurrenceExceptionDates)
                    {
                        timeRegion.ActualRecurrenceExceptionDates.Add(AppointmentHelper.ConvertTimeToAppointmentTimeZone(exdate, timeRegion.TimeZone, timeZone));
                    }
                }
            }
        }

        /// <summary>
        /// Draw the invalid time interval in time slot and month cell views.
        /// </summary>
        /// <param name="visibleRegions">Indicates the visible time regions collection.</param>
        /// <param name="timeSlotSettings">Indicates the time slot view settings.</param>
        /// <param name="visibleDates">Indicates the visible dates collection.</param>
        /// <param name="canvas">Indicates the canvas.</param>
        /// <param name="timeSlotHeight">Indicates the time slot height.</param>
        /// <param name="timeSlotWidth">Indicates the time slot width.</param>
        /// <param name="isTimelineView">Indicates whether timeline view or not.</param>
        /// <param name="isRTL">Indicates the is right to left or not.</param>
        /// <param name="timeRulerSize">Indicates the time ruler size.</param>
        /// <param name="resourceViewInfo">Indicates the resource view info.</param>
        /// <param name="scrollOffset">Indicates the scroll offset.</param>
        internal static void DrawTimeRegions(
            List<SchedulerTimeRegion> visibleRegions,
            SchedulerTimeSlotView timeSlotSettings,
            List<DateTime> visibleDates,
            ICanvas canvas,
            float timeSlotHeight,
            float timeSlotWidth,
            bool isTimelineView,
            bool isRTL,
            float timeRulerSize,
            ISchedulerViewInfo resourceViewInfo,
            float scrollOffset = 0f)
        {
            if (visibleRegions == null || visibleRegions.Count == 0)
            {
                return;
            }

            foreach (SchedulerTimeRegion visibleRegion in visibleRegions)
            {
                if (isTimelineView)
                {
                    if (ResourceViewHelper.CanShowResourceView(resourceViewInfo))
                    {
                        // In a resource timeline a region without resource ids is not drawn;
                        // otherwise it is drawn once for each of its ids found among the
                        // resources.
                        if (visibleRegion.ResourceIds == null || visibleRegion.ResourceIds.Count == 0)
                        {
                            continue;
                        }

                        foreach (object resourceId in visibleRegion.ResourceIds)
                        {
                            int index = ResourceViewHelper.GetResourceIndex(resourceViewInfo.SchedulerResources, resourceId);
                            if (index == -1)
                            {
                                continue;
                            }

                            DrawTimelineTimeRegion(timeSlotSettings, visibleDates, canvas, timeSlotHeight, timeSlotWidth, isRTL, visibleRegion, resourceViewInfo, index, scrollOffset);
                        }
                    }
                    else
                    {
                        DrawTimelineTimeRegion(timeSlotSettings, visibleDates, canvas, timeSlotHeight, timeSlotWidth, isRTL, visibleRegion, resourceViewInfo, -1, scrollOffset);
                    }
                }
                else
                {
                    // Matches on the start date only; a day view region that spans dates arrives
                    // here already split into one piece per day by GetVisbleTimeRegions.
                    int dateIndex = visibleDates.FindIndex(date => date.Date == visibleRegion.ActualStartTime.Date);
                    if (dateIndex == -1)
                    {
                        // if the date is not there it is not visible and not need to draw, so continue to other date
                        continue;
                    }

                    float startPosition;
                    float endPosition;
                    
                    // Check if we're in horizontal resource view mode - show time region for each resource
                    if (SchedulerViewHelper.IsHorizontalResourceViewDesktop(resourceViewInfo))
                    {
                        if (visibleRegion.ResourceIds == null || visibleRegion.ResourceIds.Count == 0)
                        {
                            continue;
                        }

                        int totalColumnIndex = visibleDates.Count;
                        int resourceCount = resourceViewInfo.SchedulerResources?.Count ?? 0;
                        // Columns are counted per date per resource, so 3 dates and 4 resources
                        // give 12 columns.
                        int totalColumns = totalColumnIndex * resourceCount;
                        
                        foreach (object resourceId in visibleRegion.ResourceIds)
                        {
                            int resourceIndex = ResourceViewHelper.GetResourceIndex(resourceViewInfo.SchedulerResources, resourceId);
                            if (resourceIndex == -1)
                            {
                                continue;
                            }

                            // Calculate the x position for this resource column
                            int dayPosition = SchedulerViewHelper.GetHorizontalResourceDateIndex(
                                resourceViewInfo, dateIndex, totalColumnIndex, resourceCount, resourceIndex);

                            DrawDayTimeRegion(timeSlotSettings, visibleDates, canvas, timeSlotHeight, timeSlotWidth, isRTL, timeRulerSize, resourceViewInfo, visibleRegion, out startPosition, out endPosition, dayPosition, totalColumns, scrollOffset);
                        }
                    }
                    else
                    {
                        // Non-horizontal resource view - draw once per time region
                        int dayPosition = dateIndex;
                        int totalColumnIndex = visibleDates.Count;

                        // No scroll offset is passed here, so the default of zero applies.
                        DrawDayTimeRegion(timeSlotSettings, visibleDates, canvas, timeSlotHeight, timeSlotWidth, isRTL, timeRulerSize, resourceViewInfo, visibleRegion, out startPosition, out endPosition, dayPosition, totalColumnIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the start & end x position for day view time region.
        /// </summary>
        /// <param name="timeSlotSettings">Indicates the time slot settings.</param>
        /// <param name="timeSlotHeight">Indicates the time slot height.</param>
        /// <param name="timeSlotWidth">Indicates the time slot widht.</param>
        /// <param name="isRTL">Indicates the is right to left or not.</param>
        /// <param name="timeRulerSize">Indicates the time ruler size.</param>
        /// <param name="visibleRegion">Indicates the visible visibleRegion time region.</param>
        /// <param name="startPosition">Indicates the start Y position.</param>
        /// <param name="endPosition">Indicates the ended Y position.</param>
        /// <param name="dayPosition">Indiates the day position.</param>
        /// <param name="totalColumnIndex">Indicates the total column index.</param>
        /// <param name="startXPosition">Indicates the start x position.</param>
        internal static void GetDayTimeRegionStartXPosition(
            SchedulerTimeSlotView timeSlotSettings,
            float timeSlotHeight,
            float timeSlotWidth,
            bool isRTL,
            float timeRulerSize,
            SchedulerTimeRegion visibleRegion,
            out float startPosition,
            out float endPosition,
            int dayPosition,
            int totalColumnIndex,
            out float startXPosition)
        {
            GetTimeRegionVerticalPosition(timeSlotSettings, timeSlotHeight, visibleRegion, out startPosition, out endPosition);
            if (isRTL)
            {
                // In RTL the columns are counted from the right and the time ruler width is not
                // added, and a single column always starts at 0. Example: 7 columns, day 2 and
                // width 100 give 400 in RTL, and 250 in LTR with a 50-wide ruler.
                startXPosition = totalColumnIndex == 1 ?  0 : (totalColumnIndex - 1 - dayPosition) * timeSlotWidth;
            }
            else
            {
                startXPosition = timeRulerSize + (dayPosition * timeSlotWidth);
            }
        }

        /// <summary>
        /// Gets the visible special time regions calculates while on initialization.
        /// </summary>
        /// <param name="timeSlotViewSettings">Specifies the time slot view settings.</param>
        /// <param name="visibleDates">Specifies the visible dates collection.</param>
        /// <param name="firstDayOfWeek">Specifies the first day of week.</param>
        /// <param name="isTimelineView">Specifies whether the timeline view or not.</param>
        internal static List<SchedulerTimeRegion>? GetVisbleTimeRegions(SchedulerTimeSlotView timeSlotViewSettings, List<DateTime> visibleDates, DayOfWeek firstDayOfWeek, bool isTimelineView)
        {
            var timeRegions = timeSlotViewSettings.TimeRegions;
            if (timeRegions == null || timeRegions.Count == 0 || visibleDates == null || visibleDates.Count == 0)
            {
                // Returns null rather than an empty list when there are no regions or no dates;
                // when regions exist but none are visible, the result is an empty list.
                return null;
            }

            List<SchedulerTimeRegion> visibleTimeRegions = new List<SchedulerTimeRegion>();
            var visibleStartDate = visibleDates.First();
            var visibleEndDate = visibleDates.Last();

            foreach (SchedulerTimeRegion timeRegion in timeRegions)
            {
                // A recurring region is always expanded through its occurrences in the visible
                // range, whatever its own dates are.
                if (!string.IsNullOrEmpty(timeRegion.RecurrenceRule))
                {
                    GetRecurringVisibleTimeRegions(visibleDates, isTimelineView, visibleTimeRegions, timeRegion, firstDayOfWeek);
                }
                else if (IsTimeRegionWithInVisibleDates(visibleStartDate, visibleEndDate, timeRegion))
                {
                    // In day views, split time regions that span multiple days.
                    // In timeline view, split time regions that extend beyond the visible dates.
                    bool isSpanningTimeRegion = isTimelineView
                        ? (timeRegion.ActualStartTime.Date < visibleStartDate.Date || timeRegion.ActualEndTime.Date > visibleEndDate.Date)
                        : timeRegion.ActualStartTime.Date != timeRegion.ActualEndTime.Date;

                    // Each piece of a split region is checked against the visible dates on its
                    // own, so only pieces on visible days are kept.
                    if (isSpanningTimeRegion)
                    {
                        List<SchedulerTimeRegion> spanningTimeRegions = GetSpanningTimeRegions(timeRegion);
                        foreach (SchedulerTimeRegion spanningTimeRegion in spanningTimeRegions)
                        {
                            if (IsTimeRegionWithInVisibleDates(visibleStartDate, visibleEndDate, spanningTimeRegion))
                            {
                                visibleTimeRegions.Add(spanningTimeRegion);
                            }
                        }
                    }
                    else
                    {
                        visibleTimeRegions.Add(timeRegion);
                    }
                }
            }

            if (visibleTimeRegions.Count > 0)
            {
                // Runs after splitting, so each piece is judged by its own times against StartHour
                // and EndHour.
                RemoveInvalidSpecialTimeRegions(visibleTimeRegions, timeSlotViewSettings);
            }
            
            return visibleTimeRegions;
        }

        /// <summary>
        /// Check whether the interaction is within time region or not.
        /// </summary>
        /// <param name="visibleTimeRegions">Visible time regions collection.</param>
        /// <param name="cellStartTime">Indicates the touched cell start time.</param>
        /// <param name="cellEndTime">Indicates the touched cell end time.</param>
        /// <param name="selectedResource">Indicates the selected resource.</param>
        /// <returns>Returns whether the interaction is within a time region.</returns>
        internal static bool IsInteractionWithinTimeRegion(List<SchedulerTimeRegion>? visibleTimeRegions, DateTime cellStartTime, DateTime cellEndTime, SchedulerResource? selectedResource = null)
        {
            if (visibleTimeRegions == null || visibleTimeRegions.Count == 0)
            {
                return false;
            }

            foreach (SchedulerTimeRegion visibleRegion in visibleTimeRegions)
            {
                DateTime regionStartTime = visibleRegion.ActualStartTime;
                DateTime regionEndTime = visibleRegion.ActualEndTime;

                // Only regions that turn off pointer interaction block a cell, and regions with
                // zero or negative length never do. A cell that only touches a boundary, ending at
                // the region start or starting at its end, is not inside. With a selected resource
                // only regions listing that resource id count; with none, every region counts.
                if (!visibleRegion.EnablePointerInteraction && regionEndTime > regionStartTime && 
                    ((cellStartTime > regionStartTime && cellStartTime < regionEndTime) ||
                    (cellEndTime > regionStartTime && cellEndTime < regionEndTime) ||
                    (cellStartTime < regionStartTime && cellEndTime >= regionEndTime) ||
                    (cellStartTime < regionEndTime && cellEndTime > regionEndTime) ||
                    (cellStartTime == regionStartTime && cellEndTime == regionEndTime)) &&
                    (selectedResource == null || (visibleRegion.ResourceIds != null && visibleRegion.ResourceIds.Contains(selectedResource.Id))))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the start and end y position of the time regions.
        /// </summary>
        /// <param name="timeSlotSettings">Indicates the time slot settings.</param>
        /// <param name="timeSlotHeight">Indicates the time slot height.</param>
        /// <param name="timeRegion">Indicates the time region.</param>
        /// <param name="startYPosition">Indicates the start y position.</param>
        /// <param name="endYPosition">Indicates the end y position.</param>
        internal static void GetTimeRegionVerticalPosition(SchedulerTimeSlotView timeSlotSettings, float timeSlotHeight, SchedulerTimeRegion timeRegion, out float startYPosition, out float endYPosition)
        {
            double startHour = timeSlotSettings.StartHour;
            double endHour = timeSlotSettings.EndHour;
            // The region is clipped to the visible hours: its start is no earlier than StartHour
            // and its end no later than EndHour on its own date.
            DateTime startTime = timeRegion.ActualStartTime.TimeOfDay < TimeSpan.FromHours(startHour) ? timeRegion.ActualStartTime.Date.Add(TimeSpan.FromHours(startHour)) : timeRegion.ActualStartTime;
            DateTime endTime = timeRegion.ActualEndTime.TimeOfDay > TimeSpan.FromHours(endHour) ? timeRegion.ActualEndTime.Date.Add(TimeSpan.FromHours(endHour)) : timeRegion.ActualEndTime;
            // Y is measured in slots from StartHour. Example: StartHour 9, a 30-minute interval
            // and 50-high slots put a 10:15 to 11:00 region at (75 / 30) * 50 = 125 to (120 / 30)
            // * 50 = 200.
            double nonWorkingHoursDifference = (startTime.TimeOfDay - TimeSpan.FromHours(timeSlotSettings.StartHour)).TotalMinutes;
            double minuteInterval = SchedulerViewHelper.GetTimeInterval(timeSlotSettings);
            double hourDifference = nonWorkingHoursDifference / minuteInterval;

            startYPosition = (float)(hourDifference * timeSlotHeight);
            nonWorkingHoursDifference = (endTime.TimeOfDay - TimeSpan.FromHours(timeSlotSettings.StartHour)).TotalMinutes;
            hourDifference = nonWorkingHoursDifference / minuteInterval;
            endYPosition = (float)(hourDifference * timeSlotHeight);
        }

        /// <summary>
        /// Gets the start and end x position of the time regions.
        /// </summary>
        /// <param name="timeSlotViewSettings">Indicates the time slot view settings.</param>
        /// <param name="visibleDates">Indicates the visible dates collection.</param>
        /// <param name="timeSlotWidth">Indicates the time slot width.</param>
        /// <param name="timeRegion">Indicates the time region.</param>
        /// <param name="isRTL">Indicates the is right to left or not.</param>
        /// <param name="timeSlotHeight">Indicates the time slot height.</param>
        /// <param name="resourceViewInfo">Indicates the resource view info.</param>
        /// <param name="resourceIndex">Indicates the resource index.</param>
        /// <param name="scrollOffset">Indicates the scroll offset.</param>
        /// <returns>Returns the horizontal position.</returns>
        internal static Rect GetTimeRegionHorizontalPosition(SchedulerTimeSlotView timeSlotViewSettings, List<DateTime> visibleDates, float timeSlotWidth, SchedulerTimeRegion timeRegion, bool isRTL, double timeSlotHeight, IResourceViewInfo resourceViewInfo, int resourceIndex = -1, double scrollOffset = 0)
        {
            double startHour = timeSlotViewSettings.StartHour;
            double endHour = timeSlotViewSettings.EndHour;
            DateTime startTime = timeRegion.ActualStartTime.TimeOfDay < TimeSpan.FromHours(startHour) ? timeRegion.ActualStartTime.Date.Add(TimeSpan.FromHours(startHour)) : timeRegion.ActualStartTime;
            DateTime endTime = timeRegion.ActualEndTime.TimeOfDay > TimeSpan.FromHours(endHour) ? timeRegion.ActualEndTime.Date.Add(TimeSpan.FromHours(endHour)) : timeRegion.ActualEndTime;

            // UnitWidth, StartWidthOffset and EndWidthOffset code go here
            double minuteInterval = SchedulerViewHelper.GetTimeInterval(timeSlotViewSettings);
            // Despite its name this is the width of one hour: 60 divided by the minute interval
            // gives the slots per hour. With a 30-minute interval and 100-wide slots it is 200 per
            // hour.
            double minutelyWidth = (60 / minuteInterval) * timeSlotWidth;
            double startWidthOffset = startHour * minutelyWidth;
            // This is the width of one visible day column, covering StartHour to EndHour. With
            // hours 9 to 17 at 200 per hour it is 1600, and a day index is multiplied by it to
            // reach that day's column.
            double endWidthOffset = ((endHour - startHour) * minutelyWidth);
            DateTime startTimeWithDate = startTime;
            int startDatePosition = -1;
            int visibleDatesCount = visibleDates.Count;
            // Finds the column where the region starts. A start date that is not among the visible
            // dates, such as one before the first date or on a skipped date, moves to the next
            // visible date at midnight. If the start is after every visible date, the position
            // stays -1.
            for (int i = 0; i < visibleDatesCount; i++)
            {
                DateTime date = visibleDates[i];
                if (date.Date == startTimeWithDate.Date)
                {
                    startDatePosition = i;
                    break;
                }

                if (startTimeWithDate.Date < date.Date)
                {
                    startDatePosition = i;
                    startTimeWithDate = date.Date;
                    break;
                }
            }

            DateTime endTimeWithDate = endTime;
            int endDatePosition = -1;
            // Finds the column where the region ends. An end date that is not among the visible
            // dates moves back to the previous visible date at 23:59:59; if there is no previous
            // date the position stays -1.
            for (int i = 0; i < visibleDatesCount; i++)
            {
                DateTime date = visibleDates[i];
                DateTime datet = visibleDates[i];
                if (date.Date == endTimeWithDate.Date)
                {
                    endDatePosition = i;
                    break;
                }

                if (endTimeWithDate.Date < date.Date)
                {
                    endDatePosition = i - 1;
                    if (endDatePosition != -1)
                    {
                        datet = visibleDates[endDatePosition];
                        endTimeWithDate = new DateTime(datet.Year, datet.Month, datet.Day, 23, 59, 59);
                    }

                    break;
                }
            }

            DateTime visibleLastDate = visibleDates[visibleDatesCount - 1];
            // An end after the last visible date is clamped to the last second of that date.
            if (endDatePosition == -1 && endTimeWithDate.Date > visibleLastDate.Date)
            {
                endDatePosition = visibleDatesCount - 1;
                endTimeWithDate = new DateTime(visibleLastDate.Year, visibleLastDate.Month, visibleLastDate.Day, 23, 59, 59);
            }

            double hour = startTimeWithDate.Hour;
            double minute = startTimeWithDate.Minute;
            // Only hour and minute are read, so seconds drop out and 23:59:59 counts as 23:59; the
            // offset is then clamped to the day column. Example: 10:30 with StartHour 9 at 200 per
            // hour gives 2100 - 1800 = 300, so on day index 2 of 1600-wide days x is 3500.
            double difference = ((hour + (minute / 60)) * minutelyWidth) - startWidthOffset;
            if (difference < 0)
            {
                difference = 0;
            }

            if (difference > endWidthOffset)
            {
                difference = endWidthOffset;
            }
            
            float startXValue = (float)((startDatePosition * endWidthOffset) + difference);
            hour = endTimeWithDate.Hour;
            minute = endTimeWithDate.Minute;
            difference = ((hour + (minute / 60)) * minutelyWidth) - startWidthOffset;
            if (difference < 0)
            {
                difference = 0;
            }

            if (difference > endWidthOffset)
            {
                difference = endWidthOffset;
            }
            
            float endXValue = (float)((endDatePosition * endWidthOffset) + difference);
            
            // Calculate vertical position for resource view
            double yPosition = 0;
            // Index -1 leaves the rect at y 0. Otherwise the resource row gives the y position,
            // and since the height is passed by ref, the rect uses whatever height the call leaves
            // in it.
            if (resourceIndex != -1)
            {
                // Calculate yPosition for timeline views considering resource index
                yPosition = ResourceViewHelper.GetTimelineResourceStartYPosition(resourceViewInfo, resourceIndex, ref timeSlotHeight);
            }
            
            Rect rect = new Rect(startXValue, yPosition, endXValue - startXValue, timeSlotHeight);
            if (isRTL)
            {
                // Mirrors the rect across the full width of all day columns, so its right edge
                // becomes its left edge.
                rect = new Rect((visibleDates.Count * endWidthOffset) - (rect.Left + rect.Width), rect.Top, rect.Width, rect.Height);
            }

            // The scroll offset is applied after mirroring, so RTL and LTR rects shift the same
            // way.
            rect.X -= scrollOffset;
            return rect;
        }
        
        /// <summary>
        /// Gets the time regions based on the resource ids, while RTL flow timeline view.
        /// </summary>
        /// <param name="visibleTimeRegions">Indicates the visible time region collection.</param>
        /// <param name="isHorizontalResourceView">Indicates if horizontal resource view is active.</param>
        /// <param name="schedulerResources">The scheduler resources collection.</param>
        /// <returns>Returns the template resource time regions.</returns>
        internal static List<SchedulerTimeRegion>? GetTemplateResourceTimeRegions(List<SchedulerTimeRegion>? visibleTimeRegions, bool isHorizontalResourceView = false, List<SchedulerResource>? schedulerResources = null)
        {
            if (visibleTimeRegions == null || visibleTimeRegions.Count == 0)
            {
                // A null or empty input is returned as it is; otherwise a new list is built, and
                // regions without resource ids are left out of it.
                return visibleTimeRegions;
            }

            List<SchedulerTimeRegion> timeRegions = new List<SchedulerTimeRegion>();
            foreach (SchedulerTimeRegion visibleTimeRegion in visibleTimeRegions)
            {
                if (visibleTimeRegion.ResourceIds == null || visibleTimeRegion.ResourceIds.Count == 0)
                {
                    continue;
                }

                // If has one resource, clone one time region only
                // But if has more than one resource, clone more than one time region instance.
                foreach (object resourceId in visibleTimeRegion.ResourceIds)
                {
                    // Every id gives its own clone holding only that id, so a region with three
                    // resources becomes three regions.
                    if (isHorizontalResourceView)
                    {
                        // Check the resource in schedulerResources
                        if (schedulerResources == null)
                        {
                            continue;
                        }

                        // In horizontal resource view an id yields one clone for each resource
                        // with an equal Id, and none when the resources list is null.
                        foreach (SchedulerResource? schedulerResource in schedulerResources)
                        {
                            // If the resource is a scheduler resource, clone the time region
                            if (schedulerResource != null && Equals(schedulerResource.Id, resourceId))
                            {
                                timeRegions.Add(CloneTimeRegion(visibleTimeRegion, visibleTimeRegion.ActualStartTime, visibleTimeRegion.ActualEndTime, resourceId));
                            }
                        }
                    }
                    else
                    {
                        timeRegions.Add(CloneTimeRegion(visibleTimeRegion, visibleTimeRegion.ActualStartTime, visibleTimeRegion.ActualEndTime, resourceId));
                    }
                }
            }

            return timeRegions;
        }

        /// <summary>
        /// Checks whether the passed dropping cell is inside the time regions.
        /// </summary>
        /// <param name="timeRegions">Indicates the visible dates collection.</param>
        /// <param name="dropStartTime">Indicates the drop start time.</param>
        /// <param name="dropEndTime">Indicates the drop end time.</param>
        /// <returns>Returns whether the passed dropping cell is inside the time regions.</returns>
        internal static bool IsDroppingInsideTimeRegion(List<SchedulerTimeRegion> timeRegions, DateTime dropStartTime, DateTime dropEndTime)
        {
            if (timeRegions == null || timeRegions.Count == 0)
            {
                return false;
            }

            // A drop whose start and end fall on different dates is never reported as inside a
            // region.
            if (dropStartTime.Date != dropEndTime.Date || dropStartTime.Year != dropEndTime.Year || dropStartTime.Month != dropEndTime.Month)
            {
                return false;
            }

            // No resource is passed, so a region of any resource can block the drop.
            if (IsInteractionWithinTimeRegion(timeRegions, dropStartTime, dropEndTime))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Draws the invalid background in time slot and month cell views for day time region.
        /// </summary>
        /// <param name="timeSlotSettings">Indicates the time slot settings.</param>
        /// <param name="visibleDates">Indicates the visible dates.</param>
        /// <param name="canvas">Indicates the canvas.</param>
        /// <param name="timeSlotHeight">Indicates the time slot height.</param>
        /// <param name="timeSlotWidth">Indicates the time slot width.</param>
        /// <param name="isRTL">Indicates the RTL or not.</param>
        /// <param name="timeRulerSize">Indicates the time ruler size.</param>
        /// <param name="resourceViewInfo">Indicates the resource view information.</param>
        /// <param name="visibleRegion">Indicates the visible time region.</param>
        /// <param name="startPosition">Indicates the day time region timeSlotWidth.</param>
        /// <param name="endPosition">Indicates the day time region end position.</param>
        /// <param name="dayPosition">Indicates the day index.</param>
        /// <param name="totalColumnIndex">Indicates the total column index.</param>
        /// <param name="scrollOffset">Indicates the scroll offset.</param>
        static void DrawDayTimeRegion(
            SchedulerTimeSlotView timeSlotSettings,
            List<DateTime> visibleDates,
            ICanvas canvas,
            float timeSlotHeight,
            float timeSlotWidth,
            bool isRTL,
            float timeRulerSize,
            ISchedulerViewInfo resourceViewInfo,
            SchedulerTimeRegion visibleRegion,
            out float startPosition,
            out float endPosition,
            int dayPosition,
            int totalColumnIndex,
            float scrollOffset = 0f)
        {
            // The fill color is set before every rectangle because each region can have its own
            // background.
            canvas.FillColor = SchedulerViewHelper.BrushToColorConverter(visibleRegion.Background);
            GetDayTimeRegionStartXPosition(
                timeSlotSettings,
                timeSlotHeight,
                timeSlotWidth,
                isRTL,
                timeRulerSize,
                visibleRegion,
                out startPosition,
                out endPosition,
                dayPosition,
                totalColumnIndex,
                out float startXPosition);

            startXPosition -= scrollOffset;
            // Each day region is exactly one slot wide, and its text is centered in the same rect.
            canvas.FillRectangle(startXPosition, startPosition, timeSlotWidth, endPosition - startPosition);
            SchedulerViewHelper.DrawText(
                canvas,
                visibleRegion.Text,
                visibleRegion.TextStyle,
                new Rect(startXPosition, startPosition, timeSlotWidth, endPosition - startPosition),
                HorizontalAlignment.Center,
                VerticalAlignment.Center);
        }
        
        /// <summary>
        /// Draws the invalid background in time slot and month cell views for timeline time region.
        /// </summary>
        /// <param name="timeSlotSettings">Indicates the time slot settings.</param>
        /// <param name="visibleDates">Indicates the visible dates.</param>
        /// <param name="canvas">Indicates the canvas.</param>
        /// <param name="timeSlotHeight">Indicates the time slot height.</param>
        /// <param name="timeSlotWidth">Indicates the time slot width.</param>
        /// <param name="isRTL">Indicates the RTL or not.</param>
        /// <param name="visibleRegion">Indicates the visible time region.</param>
        /// <param name="resourceViewInfo">Indicates the resource information.</param>
        /// <param name="resIndex">Indicates the resource index.</param>
        /// <param name="scrollOffset">Indicates the scroll offset.</param>
        static void DrawTimelineTimeRegion(
            SchedulerTimeSlotView timeSlotSettings,
            List<DateTime> visibleDates,
            ICanvas canvas,
            float timeSlotHeight,
            float timeSlotWidth,
            bool isRTL,
            SchedulerTimeRegion visibleRegion,
            IResourceViewInfo resourceViewInfo,
            int resIndex = -1,
            double scrollOffset = 0)
        {
            canvas.FillColor = SchedulerViewHelper.BrushToColorConverter(visibleRegion.Background);
            // The rect already includes RTL mirroring and the scroll offset, so it is filled and
            // labelled as returned.
            Rect timeRegionRect = GetTimeRegionHorizontalPosition(timeSlotSettings, visibleDates, timeSlotWidth, visibleRegion, isRTL, timeSlotHeight, resourceViewInfo, resIndex, scrollOffset);
            canvas.FillRectangle(timeRegionRect);
            SchedulerViewHelper.DrawText(canvas, visibleRegion.Text, visibleRegion.TextStyle, timeRegionRect, HorizontalAlignment.Center, VerticalAlignment.Center);
        }

        static void GetRecurringVisibleTimeRegions(List<DateTime> visibleDates, bool isTimelineView, List<SchedulerTimeRegion> visibleTimeRegion, SchedulerTimeRegion timeRegion, DayOfWeek firstDayOfWeek)
        {
            string recurrenceRule = timeRegion.RecurrenceRule;
            DateTime timeRegionStartDate = timeRegion.ActualStartTime;
            DateTime? visibleStartDate = visibleDates.First();
            DateTime? visibleEndDate = visibleDates.Last().Date.AddHours(23).AddMinutes(59); // To get the entire day
            List<DateTime>? dateTimeOccurrences = SchedulerRecurrenceManager.GetDateTimeOccurrences(recurrenceRule, timeRegionStartDate, visibleStartDate, visibleEndDate, timeRegion.ActualEndTime, firstDayOfWeek);
            if (dateTimeOccurrences != null && dateTimeOccurrences.Count() > 0)
            {
                DateTime visibleDateStart = visibleDates.First();
                DateTime visibleDateEnd = visibleDates.Last();
                // In day views a recurring region that spans dates is split into day pieces first,
                // and each piece then gets its own occurrences.
                if (!isTimelineView && timeRegion.ActualStartTime.Date != timeRegion.ActualEndTime.Date)
                {
                    List<SchedulerTimeRegion> spanningTimeRegions = GetRecurrenceSpanningTimeRegions(timeRegion, visibleDates, firstDayOfWeek);
                    foreach (SchedulerTimeRegion spanning in spanningTimeRegions)
                    {
                        if (IsTimeRegionWithInVisibleDates(visibleDateStart, visibleDateEnd, spanning))
                        {
                            visibleTimeRegion.Add(spanning);
                        }
                    }
                }
                else if (isTimelineView && timeRegion.ActualStartTime.Date != timeRegion.ActualEndTime.Date)
                {
                    // Timeline view with recurring spanning time region
                    TimeSpan duration = timeRegion.ActualEndTime - timeRegion.ActualStartTime;
                    
                    foreach (DateTime occurrence in dateTimeOccurrences)
                    {
                        // An exception is matched against the occurrence date at midnight, so a
                        // converted exception date that keeps a time part matches nothing.
                        if (timeRegion.ActualRecurrenceExceptionDates != null && timeRegion.ActualRecurrenceExceptionDates.Contains(occurrence.Date))
                        {
                            continue;
                        }
                        
                        // Calculate the end time for this occurrence
                        DateTime occurrenceEndTime = occurrence.Add(duration);
                        
                        // An occurrence wholly within the visible dates is kept whole; one that
                        // runs past either end is split into day pieces, and only the visible
                        // pieces are kept.
                        if (occurrence.Date >= visibleDateStart.Date && occurrenceEndTime.Date <= visibleDateEnd.Date)
                        {
                            // The time region occurrence is completely within visible range
                            visibleTimeRegion.Add(CloneTimeRegion(timeRegion, occurrence, occurrence + (timeRegion.ActualEndTime - timeRegion.ActualStartTime)));
                        }
                        else
                        {
                            // Create a clone with the specific occurrence dates
                            SchedulerTimeRegion occurrenceTimeRegion = CloneTimeRegion(timeRegion, occurrence, occurrenceEndTime);
                            
                            // Get spanning time regions for this specific occurrence
                            List<SchedulerTimeRegion> occurrenceSpanningRegions = GetSpanningTimeRegions(occurrenceTimeRegion);
                            
                            foreach (SchedulerTimeRegion spanning in occurrenceSpanningRegions)
                            {
                                if (IsTimeRegionWithInVisibleDates(visibleDateStart, visibleDateEnd, spanning))
                                {
                                    visibleTimeRegion.Add(spanning);
                                }
                            }
                        }
                    }
                }
                else
                {
                    foreach (DateTime occurrence in dateTimeOccurrences)
                    {
                        if (timeRegion.ActualRecurrenceExceptionDates != null && timeRegion.ActualRecurrenceExceptionDates.Contains(occurrence.Date))
                        {
                            continue;
                        }

                        visibleTimeRegion.Add(CloneTimeRegion(timeRegion, occurrence, occurrence + (timeRegion.ActualEndTime - timeRegion.ActualStartTime)));
                    }
                }
            }
        }

        static List<SchedulerTimeRegion> GetRecurrenceSpanningTimeRegions(SchedulerTimeRegion timeRegion, List<DateTime> visibleDates, DayOfWeek firstDayOfWeek)
        {
            // clone the spanning time region based on the visible dates, recurrence occurrences
            List<SchedulerTimeRegion> recurrenceTimeRegion = new List<SchedulerTimeRegion>();
            List<SchedulerTimeRegion> spanningTimeRegions = GetSpanningTimeRegions(timeRegion);
            // Each day piece keeps the recurrence rule and its own start, so occurrences are
            // generated per piece, and each occurrence keeps that piece's length.
            foreach (SchedulerTimeRegion spanning in spanningTimeRegions)
            {
                string recurrenceRule = spanning.RecurrenceRule;
                DateTime timeRegionStartDate = spanning.ActualStartTime;
                DateTime? visibleStartDate = visibleDates.First();
                DateTime? visibleEndDate = visibleDates.Last().Date.AddHours(23).AddMinutes(59); // To get the entire day
                List<DateTime>? dateTimeOccurrences = SchedulerRecurrenceManager.GetDateTimeOccurrences(recurrenceRule, timeRegionStartDate, visibleStartDate, visibleEndDate, default, firstDayOfWeek);
                foreach (DateTime occurrence in dateTimeOccurrences)
                {
                    recurrenceTimeRegion.Add(CloneTimeRegion(spanning, occurrence, occurrence + (spanning.ActualEndTime - spanning.ActualStartTime)));
                }
            }

            return recurrenceTimeRegion;
        }

        static List<SchedulerTimeRegion> GetSpanningTimeRegions(SchedulerTimeRegion timeRegion)
        {
            List<SchedulerTimeRegion> spanningRegions = new List<SchedulerTimeRegion>();
            // The first and last day pieces are added before the middle days, so the list is not
            // in date order. Example: Mon 22:00 to Wed 02:00 gives Mon 22:00 to 23:59:59, Wed
            // 00:00 to 02:00, then all of Tuesday. An end at exactly midnight yields a zero-length
            // last piece, which RemoveInvalidSpecialTimeRegions drops.
            spanningRegions.Add(CloneTimeRegion(timeRegion, timeRegion.ActualStartTime, timeRegion.ActualStartTime.Date.AddHours(23).AddMinutes(59).AddSeconds(59)));
            spanningRegions.Add(CloneTimeRegion(timeRegion, timeRegion.ActualEndTime.Date, timeRegion.ActualEndTime));
            // Counts whole days between the start and end dates; every day strictly between them
            // is added as a full-day piece.
            double totalDays = (timeRegion.ActualEndTime.Date - timeRegion.ActualStartTime.Date).TotalDays;
            for (int i = 1; i < totalDays; i++)
            {
                DateTime date = timeRegion.ActualStartTime.Date.AddDays(i);
                spanningRegions.Add(CloneTimeRegion(timeRegion, date, date.AddHours(23).AddMinutes(59).AddSeconds(59)));
            }

            return spanningRegions;
        }
        
        static bool IsTimeRegionWithInVisibleDates(DateTime visibleStartDate, DateTime visibleEndDate, SchedulerTimeRegion timeRegion)
        {
            // True when the start date or end date falls in the range. The last clause covers a
            // single-date range that the region runs across from an earlier to a later date; for a
            // longer range the region must start or end inside it.
            return (timeRegion.ActualStartTime.Date >= visibleStartDate.Date &&
                   timeRegion.ActualStartTime.Date <= visibleEndDate.Date) ||
                  (timeRegion.ActualEndTime.Date >= visibleStartDate.Date &&
                   timeRegion.ActualEndTime.Date <= visibleEndDate.Date) ||
                   (visibleStartDate.Date == visibleEndDate.Date && timeRegion.ActualStartTime.Date <= visibleEndDate.Date && timeRegion.ActualEndTime.Date >= visibleStartDate.Date);
        }
        
        /// <summary>
        /// Only ActualStartTime and ActualEndTime take the new times; StartTime and EndTime keep
        /// the source values. Passing a resource id gives the clone a one-item ResourceIds
        /// collection holding that id; otherwise the source's ResourceIds is assigned.
        /// </summary>
        static SchedulerTimeRegion CloneTimeRegion(SchedulerTimeRegion timeRegion, DateTime startTime, DateTime endTime, object? resourceId = null)
        {
            return new SchedulerTimeRegion
            {
                StartTime = timeRegion.StartTime,
                EndTime = timeRegion.EndTime,
                ActualStartTime = startTime,
                ActualEndTime = endTime,
                Text = timeRegion.Text,
                Background = timeRegion.Background,
                TextStyle = timeRegion.TextStyle,
                RecurrenceRule = timeRegion.RecurrenceRule,
                RecurrenceExceptionDates = timeRegion.RecurrenceExceptionDates,
                ActualRecurrenceExceptionDates = timeRegion.ActualRecurrenceExceptionDates,
                ResourceIds = resourceId != null ? new ObservableCollection<object> { resourceId } : timeRegion.ResourceIds,
                EnablePointerInteraction = timeRegion.EnablePointerInteraction,
            };
        }
        
        static void RemoveInvalidSpecialTimeRegions(List<SchedulerTimeRegion> timeRegions, SchedulerTimeSlotView timeSlotViewSettings)
        {
            TimeSpan startHour = TimeSpan.FromHours(timeSlotViewSettings.StartHour);
            TimeSpan endHour = TimeSpan.FromHours(timeSlotViewSettings.EndHour);
            // Removes zero-length and reversed regions, regions that end by StartHour, regions
            // that start and end at or after EndHour, and pieces that cross midnight from after
            // EndHour to before the next StartHour. The hour checks compare time of day only, not
            // dates.
            timeRegions.RemoveAll(timeRegion => timeRegion.ActualStartTime.Equals(timeRegion.ActualEndTime)
                || (timeRegion.ActualStartTime.TimeOfDay < startHour && timeRegion.ActualEndTime.TimeOfDay <= startHour)
                || (timeRegion.ActualStartTime.TimeOfDay >= endHour && timeRegion.ActualEndTime.TimeOfDay >= endHour)
                || (timeRegion.ActualStartTime.Date != timeRegion.ActualEndTime.Date && (timeRegion.ActualStartTime.TimeOfDay >= endHour && timeRegion.ActualEndTime.TimeOfDay <= startHour)) 
                || timeRegion.ActualStartTime > timeRegion.ActualEndTime);
        }
    }
}
