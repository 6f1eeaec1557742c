namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Columns, rows and lookups of the resources.
    /// </summary>
    internal static class ResourceViewHelper
    {
        /// <summary>
        /// Gets a value indicating whether the view shows the resources: there are some, and the view has time slots.
        /// </summary>
        internal static bool CanShowResourceView(ISchedulerViewInfo schedulerViewInfo)
        {
            // There is no resource view without resources, or in views that are neither vertical
            // time slot nor timeline views.
            return schedulerViewInfo.SchedulerResources.Count > 0 && (SchedulerViewHelper.IsVerticalTimeSlotView(schedulerViewInfo.View) || SchedulerViewHelper.IsTimelineView(schedulerViewInfo.View));
        }

        /// <summary>
        /// Gets the index of the resource with an id, or -1.
        /// </summary>
        internal static int GetResourceIndex(List<SchedulerResource>? resources, object? id)
        {
            // A null list gives -1. Ids compare with Equals, so boxed ids of equal value match.
            // With duplicate ids, the first wins.
            return resources?.FindIndex(resource => Equals(resource.Id, id)) ?? -1;
        }

        /// <summary>
        /// Gets a value indicating whether an appointment is of the resource with an id.
        /// </summary>
        internal static bool IsResourceAppointment(SchedulerAppointment appointment, object? id)
        {
            // Null ResourceIds means the appointment belongs to no resource.
            return appointment.ResourceIds != null && appointment.ResourceIds.Any(resourceId => Equals(resourceId, id));
        }

        /// <summary>
        /// Gets the resource of the column at a horizontal position, when the day views show a column per resource.
        /// </summary>
        internal static SchedulerResource? GetSelectedHorizontalResourceView(ISchedulerViewInfo schedulerViewInfo, double xPosition, double width)
        {
            List<SchedulerResource> resources = schedulerViewInfo.SchedulerResources;
            int datesCount = schedulerViewInfo.VisibleDates.Count;
            // With no dates or no width there is no column to hit.
            if (!SchedulerViewHelper.IsHorizontalResourceViewDesktop(schedulerViewInfo) || datesCount == 0 || width <= 0)
            {
                return null;
            }

            int columnCount = datesCount * resources.Count;
            // With 3 dates, 2 resources and width 600 there are six columns of 100, and x = 450
            // gives column 4. The clamp keeps points left of 0, or at or past the right edge, in
            // range.
            int column = Math.Clamp((int)(xPosition / (width / columnCount)), 0, columnCount - 1);
            // Right to left, column 0 is on the right, so the index is mirrored before it maps to
            // a resource.
            column = schedulerViewInfo.IsRTLLayout ? columnCount - 1 - column : column;
            // Column 4 gives resource 4 / 3 = 1 when each resource's dates sit side by side, and 4
            // % 2 = 0 otherwise.
            return resources[SchedulerViewHelper.IsResourceType(schedulerViewInfo) ? column / datesCount : column % resources.Count];
        }

        /// <summary>
        /// Gets the top of a resource's row in the timeline views, and its height.
        /// </summary>
        internal static double GetTimelineResourceStartYPosition(IResourceViewInfo resourceViewInfo, int index, ref double height)
        {
            double top = 0;
            for (int position = 0; position < resourceViewInfo.SchedulerResources.Count; position++)
            {
                // Rows without a recorded height use the height passed in.
                double rowHeight = resourceViewInfo.ResourceHeightInfo.TryGetValue(resourceViewInfo.SchedulerResources[position].Id, out double value) ? value : height;
                if (position == index)
                {
                    // On return, height holds this row's height. An index past the last row leaves
                    // height unchanged and gives the sum of all rows.
                    height = rowHeight;
                    break;
                }

                top += rowHeight;
            }

            return top;
        }

        /// <summary>
        /// Gets the resource of the row at a vertical position of the timeline views, or null.
        /// </summary>
        internal static SchedulerResource? GetTimelineResource(ISchedulerViewInfo schedulerViewInfo, double yPosition)
        {
            for (int index = 0; CanShowResourceView(schedulerViewInfo) && index < schedulerViewInfo.SchedulerResources.Count; index++)
            {
                // With a default height of 0, a row without a recorded height is never hit.
                double height = 0;
                double top = GetTimelineResourceStartYPosition(schedulerViewInfo, index, ref height);
                // The interval is half-open, so a point on a boundary belongs to the lower row.
                if (yPosition >= top && yPosition < top + height)
                {
                    return schedulerViewInfo.SchedulerResources[index];
                }
            }

            return null;
        }

        /// <summary>
        /// Draws a resource's header cell: its background and its name in its foreground (or the resource view's text style).
        /// </summary>
        internal static void DrawResourceHeader(ICanvas canvas, SchedulerResourceView resourceView, SchedulerResource resource, Rect rect)
        {
            canvas.FillColor = SchedulerViewHelper.BrushToColorConverter(resource.Background);
            canvas.FillRectangle(rect);
            Color foreground = SchedulerViewHelper.BrushToColorConverter(resource.Foreground);
            // A fully transparent foreground falls back to the resource view's text colour.
            var textStyle = new SchedulerTextStyle { TextColor = foreground.Alpha > 0 ? foreground : resourceView.TextStyle.TextColor, FontSize = SchedulerViewHelper.GetFontSize(resourceView.TextStyle), FontAttributes = resourceView.TextStyle.FontAttributes, FontFamily = resourceView.TextStyle.FontFamily };
            // The name is trimmed to 4 less than the cell width.
            SchedulerViewHelper.DrawText(canvas, SchedulerViewHelper.TrimText(resource.Name, rect.Width - 4, (float)textStyle.FontSize, textStyle), textStyle, rect, HorizontalAlignment.Center, VerticalAlignment.Center);
        }

        /// <summary>
        /// Gets the height of the resource header row of the day views, or of all resource rows of the timeline views.
        /// </summary>
        internal static double GetTimelineResourceTotalHeight(ISchedulerViewInfo schedulerViewInfo)
        {
            if (SchedulerViewHelper.IsHorizontalResourceViewDesktop(schedulerViewInfo))
            {
                double height = schedulerViewInfo.ResourceView.ResourceHeaderHeight;
                // A negative header height gives 50.
                return height >= 0 ? height : 50;
            }

            // Only recorded row heights count; with none, the total is 0.
            return schedulerViewInfo.ResourceHeightInfo.Values.Sum();
        }

        /// <summary>
        /// Gets the date index and resource index of a column of the day views: the date alone (resource -1) without resource columns,
        /// else by the grouping (the dates of each resource side by side, or the resources of each date).
        /// </summary>
        internal static (int DateIndex, int ResourceIndex) GetColumnDateAndResourceIndex(ISchedulerViewInfo schedulerViewInfo, int column, int datesCount)
        {
            if (!SchedulerViewHelper.IsHorizontalResourceViewDesktop(schedulerViewInfo))
            {
                return (column, -1);
            }

            int resourceCount = schedulerViewInfo.SchedulerResources.Count;
            // With 3 dates, 2 resources and column 4, the result is (1, 1) when grouped by
            // resource and (2, 0) otherwise. This matches the lookup in
            // GetSelectedHorizontalResourceView.
            return SchedulerViewHelper.IsResourceType(schedulerViewInfo) ? (column % datesCount, column / datesCount) : (column / resourceCount, column % resourceCount);
        }

        /// <summary>
        /// Gets the width of one column when the day views show a column per resource.
        /// </summary>
        internal static double GetHorizontalResourceCellWidth(double width, double startX, List<DateTime> visibleDates, ISchedulerViewInfo schedulerViewInfo)
        {
            // There is at least one column, so no dates or no resources gives the whole width
            // rather than a division by zero. For width 700, startX 100, 3 dates and 2 resources,
            // the result is 100.
            return (width - startX) / Math.Max(1, visibleDates.Count * schedulerViewInfo.SchedulerResources.Count);
        }
    }
}
