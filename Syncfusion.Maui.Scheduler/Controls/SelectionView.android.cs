/*
 * Paints the scheduler's cell and appointment selection highlight beneath its content, or, when a
 * CellSelectionView template is set, hosts a template view placed over the selected cell.
 * UpdateSelection stores the selected date, appointment rects, color and all-day flags, rebuilds
 * the template through UpdateTemplateSelection, then requests a redraw. OnDraw passes that state
 * to SelectionHelper, while MeasureContent and ArrangeContent size the template child from
 * GetSelectionRect. The owner must keep visible dates, slot count, scroll offset and content
 * widths current through the Update methods, since none of those methods redraws.
 */
using Microsoft.Maui.Controls.Internals;
using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents the selection view in scheduler view header.
    /// </summary>
    internal class SelectionView : SfView
    {
        #region Fields

        /// <summary>
        /// Instance of <see cref="ISchedulerViewInfo"/>.
        /// </summary>
        private readonly ISchedulerViewInfo schedulerViewInfo;

        /// <summary>
        /// To store the visible dates.
        /// </summary>
        private List<DateTime> visibleDates;

        /// <summary>
        /// Value that represents whether the date is selected or not with the currently selected date.
        /// </summary>
        private DateTime? selectedDate;

        private Microsoft.Maui.Graphics.Color appointmentSelectionColor;

        /// <summary>
        /// Null when no appointment is selected; ClearAppointmentSelection and OnDraw both branch
        /// on that null.
        /// </summary>
        private List<Rect> selectedAppointmentRects;

        /// <summary>
        /// Slots per visible day; GetSelectionRect multiplies it by the visible date count for
        /// timeline cell sizing and uses it as the divisor for vertical cell height.
        /// </summary>
        private int timeSlotCount;

        private bool isAllDayAppointmentSelection = false;

        private bool isAlldayCellSelection = false;

        private View? selectionTemplateView;

        /// <summary>
        /// Passed to SelectionHelper as the width argument in timeline views, whether or not
        /// virtualization is on.
        /// </summary>
        private double totalTimelineWidth;

        /// <summary>
        /// Horizontal scroll offset; OnDraw starts drawing a third of the dirty width before it.
        /// </summary>
        private double scrollOffset;

        /// <summary>
        /// Passed as the width to SelectionHelper, and used as the total width for horizontal
        /// resource layouts, only when virtualization is needed.
        /// </summary>
        private double totalDayViewWidth;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionView"/> class.
        /// </summary>
        internal SelectionView(ISchedulerViewInfo schedulerViewInfo, List<DateTime> visibleDates, DateTime? selectedDate, int timeSlotCount = 0)
        {
            this.schedulerViewInfo = schedulerViewInfo;
            this.visibleDates = visibleDates;
                        
            // UpdateSelection runs before timeSlotCount is stored, so template layout done during
            // construction sees zero slots; it also leaves selectedAppointmentRects null.
            this.UpdateSelection(selectedDate, null, null, false, false);
            this.timeSlotCount = timeSlotCount;
            // Highlights paint beneath child content by default; UpdateDrawingOrder may switch
            // this to ReplaceContent later.
            DrawingOrder = DrawingOrder.BelowContent;
        }

        #endregion

        #region Internal Methods

        internal void UpdateDrawingOrder()
        {
            // ReplaceContent is used only when virtualization is on and a selection template
            // exists; every other case gets BelowContent. Each branch compares first, so a
            // repeated call leaves an unchanged order untouched.
            if(schedulerViewInfo.IsVirtualizationNeeded && schedulerViewInfo.CellSelectionView.Template != null) 
            {
                if (DrawingOrder != DrawingOrder.ReplaceContent)
                {
                    DrawingOrder = DrawingOrder.ReplaceContent;
                }
            }
            else
            {
                if (DrawingOrder != DrawingOrder.BelowContent)
                {
                    DrawingOrder = DrawingOrder.BelowContent;
                }
            }
        }

        /// <summary>
        /// To set and update the selection value.
        /// </summary>
        /// <param name="dateTime">Accepts dateTime</param>
        /// <param name="selectedAppointmentRects">Accepts appointment rect</param>
        /// <param name="appointmentSelectionColor">Accepts appointment color</param>
        internal void UpdateSelection(DateTime? dateTime = null, List<Rect>? selectedAppointmentRects = null, Microsoft.Maui.Graphics.Color? appointmentSelectionColor = null, bool isAllDayAppointmentSelection = false, bool isAlldayCellSelection = false)
        {
            // Every parameter has a default, so a call with no arguments resets date, rects, color
            // and both all-day flags; ClearAppointmentSelection relies on this.
            this.isAlldayCellSelection = isAlldayCellSelection;
            this.isAllDayAppointmentSelection = isAllDayAppointmentSelection;
            this.selectedDate = dateTime;
            // The null-forgiving operators let null be stored for rects and color, which is how
            // "no appointment selected" is represented.
            this.selectedAppointmentRects = selectedAppointmentRects!;
            this.appointmentSelectionColor = appointmentSelectionColor!;

            // Must follow the field stores because template creation and GetSelectionRect read
            // selectedDate.
            UpdateTemplateSelection(dateTime);
            InvalidateDrawable();
        }

        /// <summary>
        /// To update header visible dates.
        /// </summary>
        /// <param name="visibleDates">The visible dates</param>
        internal void UpdateVisibleDates(List<DateTime> visibleDates)
        {
            // Only stores the list; no redraw or template update follows, so the new dates take
            // effect at the next draw or UpdateSelection.
            this.visibleDates = visibleDates;
        }

        /// <summary>
        /// Update time slot count.
        /// </summary>
        internal void UpdateTimeSlotCount(int timeSlotCount)
        {
            this.timeSlotCount = timeSlotCount;
        }

        /// <summary>
        /// To clear the appointment selection.
        /// </summary>
        internal void ClearAppointmentSelection()
        {
            // Resets only when appointment rects exist, and that reset also clears the selected
            // date and both all-day flags.
            if (selectedAppointmentRects != null)
            {
                UpdateSelection();
            }
        }

        internal List<Rect>? GetSelectedAppointmentRects()
        {
            // Returns the stored list itself, or null when no appointment is selected.
            return selectedAppointmentRects;
        }

        internal void UpdateTotalTimelineWidth(double width)
        {
            totalTimelineWidth = width;
        }

        internal void UpdateScrollOffset(double hOffset)
        {
            // Stored without invalidating; a caller wanting the highlight moved must also trigger
            // a redraw.
            scrollOffset = hOffset;
        }

        internal void UpdateTotalDayViewWidth(double width)
        {
            totalDayViewWidth = width;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Measures the content of the view.
        /// </summary>
        /// <param name="widthConstraint">Represents the width constraint to measure.</param>
        /// <param name="heightConstraint">Represents the height constraint to measure.</param>
        /// <returns>Returns the measured size.</returns>
        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            // Without a template child the base layout applies unchanged.
            if (selectionTemplateView is null)
            {
                return base.MeasureContent(widthConstraint, heightConstraint);
            }

            // The template child is measured to the selected cell's size, every other child to the
            // full constraints, and the view reports the full constraints as its size.
            foreach (IView child in Children)
            {
                if (child == selectionTemplateView)
                {
                    var selectionRect = GetSelectionRect();

                    child.Measure(selectionRect.Width, selectionRect.Height);
                }
                else
                {
                    child.Measure(widthConstraint, heightConstraint);
                }
            }

            return new Size(widthConstraint, heightConstraint);
        }

        /// <summary>
        /// Arranges the content of the view.
        /// </summary>
        /// <param name="bounds">Represents the view bounds.</param>
        /// <returns>Returns the arranged size.</returns>
        protected override Size ArrangeContent(Rect bounds)
        {
            // Mirrors MeasureContent: the template child goes to the selected cell rect, every
            // other child fills the bounds.
            if (selectionTemplateView is null)
            {
                return base.ArrangeContent(bounds);
            }

            foreach (IView child in Children)
            {
                if (child == selectionTemplateView)
                {
                    var selectionRect = GetSelectionRect();

                    child.Arrange(selectionRect);
                }
                else
                {
                    child.Arrange(bounds);
                }
            }

            return bounds.Size;
        }

        /// <summary>
        /// To draw an element.
        /// </summary>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            // A visible template already shows the cell selection, so painting is skipped unless
            // appointment rects also need highlighting; a hidden template does not block painting.
            if (selectionTemplateView != null && selectionTemplateView.IsVisible && selectedAppointmentRects == null)
            {
                return;
            }

            float startXPosition = 0;
            float cellWidth = 0;
            // Example: a dirty width of 900 gives an extent of 300; a scroll offset of 1000 starts
            // at 700, while an offset of 200 clamps to 0.
            float extent = dirtyRect.Width / 3;

            // Without virtualization both width and start stay 0 for the all-day and non-timeline
            // paths.
            cellWidth = schedulerViewInfo.IsVirtualizationNeeded ? (float)totalDayViewWidth : 0;
            startXPosition = schedulerViewInfo.IsVirtualizationNeeded ? (scrollOffset - extent) < 0 ? 0 : (float)scrollOffset - extent : 0;

            if (isAlldayCellSelection && selectedDate.HasValue)
            {
                SelectionHelper.DrawAlldayCellHighlight(canvas, dirtyRect, selectedDate,
                    schedulerViewInfo, visibleDates, isAlldayCellSelection, schedulerViewInfo.ResourceView?.SelectedResourceId,
                    cellWidth, startXPosition);
            }
            else
            {
                var isTimelineView = SchedulerViewHelper.IsTimelineView(schedulerViewInfo.View);

                // Timeline views recompute the start from the scroll offset even without
                // virtualization, and pass the full timeline width instead of the day view width.
                if(isTimelineView) 
                {
                    extent = dirtyRect.Width / 3;
                    startXPosition = (scrollOffset - extent) < 0 ? 0 : (float)scrollOffset - extent;
                    SelectionHelper.DrawSelectionView(canvas, dirtyRect, selectedDate,
                        appointmentSelectionColor, selectedAppointmentRects, visibleDates,
                        schedulerViewInfo, timeSlotCount, isAllDayAppointmentSelection, true,
                        schedulerViewInfo.ResourceView?.SelectedResourceId, startXPosition, totalTimelineWidth);
                }
                else
                {
                    SelectionHelper.DrawSelectionView(canvas, dirtyRect, selectedDate,
                    appointmentSelectionColor, selectedAppointmentRects, visibleDates,
                    schedulerViewInfo, timeSlotCount, isAllDayAppointmentSelection, true,
                    schedulerViewInfo.ResourceView?.SelectedResourceId, startXPosition, cellWidth);
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// A DataTemplateSelector is first resolved against the selected date; a null date reaches
        /// the template as DateTime's default value. The view becomes a child and is remembered
        /// only when creation returns non-null.
        /// </summary>
        private void CreateSelectionTemplateView()
        {
            var template = schedulerViewInfo.CellSelectionView.Template;
            View? templateView = null;

            if (template is DataTemplateSelector dataTemplateSelector)
            {
                var dataTemplate = dataTemplateSelector.SelectTemplate(selectedDate, schedulerViewInfo.CellSelectionView);
                templateView = SchedulerViewHelper.CreateTemplateView(dataTemplate, selectedDate.GetValueOrDefault(), schedulerViewInfo.IsRTLLayout);
            }
            else
            {
                templateView = SchedulerViewHelper.CreateTemplateView(template, selectedDate.GetValueOrDefault(), schedulerViewInfo.IsRTLLayout);
            }

            if (templateView != null)
            {
                Add(templateView);
                selectionTemplateView = templateView;
            }
        }

        /// <summary>
        /// Computes the selected cell's bounds in this view's coordinates, returning an empty Rect
        /// when there is no selected date.
        /// </summary>
        private Rect GetSelectionRect()
        {
            float cellWidth = 0;
            float cellHeight = 0;
            var isRTL = schedulerViewInfo.IsRTLLayout;
            float cellStartXPosition = 0;
            float cellStartYPosition = 0;

            if (SchedulerViewHelper.IsTimelineView(schedulerViewInfo.View))
            {
                if (selectedDate != null) //to perform selection when updating the selecteddate as datetime.now from the sfscheduler
                {
                    // Width of one slot, sized against the total slot count across all visible
                    // dates.
                    cellWidth = SchedulerViewHelper.GetTimeIntervalSize(schedulerViewInfo.TimelineView.TimeIntervalWidth, schedulerViewInfo.View, Width, visibleDates.Count * timeSlotCount);
                    // FindIndex yields -1 when the date isn't among the visible dates.
                    var weekDateIndex = visibleDates.FindIndex(date => date.Date == selectedDate.Value.Date);
                    cellStartYPosition = (float)Y;
                    cellHeight = (float)Height;

                    if (schedulerViewInfo.View == SchedulerView.TimelineMonth)
                    {
                        // Timeline month has one cell per day: index 3 with a cell width of 50
                        // starts at x 150.
                        cellStartXPosition = (float)(weekDateIndex * cellWidth);
                    }
                    else
                    {
                        double totalMinutes = selectedDate.Value.TimeOfDay.TotalMinutes - TimeSpan.FromHours(schedulerViewInfo.TimelineView.StartHour).TotalMinutes;
                        int value = (int)(totalMinutes / SchedulerViewHelper.GetTimeInterval(schedulerViewInfo.TimelineView));
                        // Example: start hour 9, selection 10:30 and a 30-minute interval give 90
                        // minutes, so slot 3; with 24 slots per day, day index 1 and a cell width
                        // of 40, x = 24*1*40 + 3*40 = 1080.
                        cellStartXPosition = (float)((timeSlotCount * weekDateIndex * cellWidth) + value * cellWidth);
                    }                  

                    // RTL mirrors within the view: width 1000, x 150 and cell width 50 become 800.
                    cellStartXPosition = isRTL ? (float)Width - cellStartXPosition - cellWidth : cellStartXPosition;

                    return new Rect(cellStartXPosition, cellStartYPosition, cellWidth, cellHeight);
                }
            }
            else if (SchedulerViewHelper.IsVerticalTimeSlotView(schedulerViewInfo.View))
            {
                if (selectedDate == null)
                {
                    return new Rect();
                }

                cellHeight = SchedulerViewHelper.GetTimeIntervalSize(schedulerViewInfo.DaysView.TimeIntervalHeight, schedulerViewInfo.View, Height, timeSlotCount);
                cellWidth = (float)(Width / visibleDates.Count);
                var weekDateIndex = visibleDates.FindIndex(date => date.Date == selectedDate.Value.Date);

                if (SchedulerViewHelper.IsHorizontalResourceViewDesktop(schedulerViewInfo))
                {
                    float totalWidth = (float)(schedulerViewInfo.IsVirtualizationNeeded ? totalDayViewWidth : Width);
                    cellWidth /= (visibleDates.Count * (schedulerViewInfo.SchedulerResources?.Count) ?? 1);
                    // Supplies both the cell width and start X through out parameters, measured
                    // against the whole day view width when virtualized.
                    SelectionHelper.CellSelectionStartXPosition(new Rect(0, 0, Width, Height),  schedulerViewInfo, visibleDates, selectedDate, schedulerViewInfo.ResourceView?.SelectedResourceId, out cellWidth, out cellStartXPosition, isRTL, timeRulerSize: 0, totalViewWidth: totalWidth);
                }
                else
                {
                    // RTL reverses the column: with 7 dates, index 1 lands in column 5.
                    cellStartXPosition = (isRTL && visibleDates.Count > 1 ? visibleDates.Count - 1 - weekDateIndex : weekDateIndex) * cellWidth;
                }
              
                var totalMinutes = selectedDate.Value.TimeOfDay.TotalMinutes - TimeSpan.FromHours(schedulerViewInfo.DaysView.StartHour).TotalMinutes;
                int count = (int)(totalMinutes / SchedulerViewHelper.GetTimeInterval(schedulerViewInfo.DaysView));
                // Example: start hour 0, selection 2:15 and a 60-minute interval give 2.25,
                // truncated to slot 2, so with a cell height of 50 y is 100.
                cellStartYPosition = (float)(count * cellHeight);

                return new Rect(cellStartXPosition, cellStartYPosition, cellWidth, cellHeight);
            }
            else
            {
                // Month layout always uses seven columns.
                int dayCount = 7;
                cellWidth = (float)(Width / dayCount);
                int numberOfVisibleWeeks = SchedulerViewHelper.GetNumberOfVisibleWeeks(schedulerViewInfo.MonthView);

                if (selectedDate == null)
                {
                    return new Rect();
                }

                cellHeight = (float)(Height / numberOfVisibleWeeks);

                // Despite its name this is the day offset from the first visible date; column is
                // offset mod 7 and row is offset divided by 7.
                var rectRow = (int)(selectedDate.Value.Date - visibleDates.First().Date).TotalDays;

                // Example: offset 9 gives column 2, row 1; in RTL the column becomes 7 - 1 - 2 =
                // 4.
                cellStartXPosition = (isRTL ? (dayCount - 1 - (rectRow % dayCount)) : rectRow % dayCount) * cellWidth;
                cellStartYPosition = rectRow / dayCount * cellHeight;

                return new Rect(cellStartXPosition, cellStartYPosition, cellWidth, cellHeight);
            }

            // Reached only by a timeline view with no selected date.
            return new Rect();
        }

        /// <summary>
        /// With no template nothing happens. A selected date inside the visible dates always gets a
        /// freshly created template view, with the old one removed first, so the template is built
        /// for the new date. Otherwise an existing view is only hidden, which lets OnDraw paint
        /// again.
        /// </summary>
        void UpdateTemplateSelection(DateTime? dateTime)
        {
            if (schedulerViewInfo.CellSelectionView.Template is null)
            {
                return;
            }
            if (dateTime.HasValue && visibleDates.Any(d => d.Date == dateTime.Value.Date))
            {
                if (selectionTemplateView == null)
                {
                    CreateSelectionTemplateView();
                }
                else
                {
                    Remove(selectionTemplateView);
                    selectionTemplateView = null;
                    CreateSelectionTemplateView();
                }
            }
            else if (selectionTemplateView is not null)
            {
                selectionTemplateView.IsVisible = false;
            }

            // Measure and arrange run immediately with the current Width and Height so the
            // template is placed without waiting for a layout pass.
            InvalidateMeasure();
            MeasureContent(Width, Height);
            ArrangeContent(new Rect(0, 0, Width, Height));
        }

        #endregion
    }
}
