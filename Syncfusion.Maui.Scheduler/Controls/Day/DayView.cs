using Syncfusion.Maui.Core;
using Syncfusion.Maui.Graphics.Internals;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Draws the time slots of the day views: the time ruler, the slot and day lines, the disabled dates and the special time regions (or hosts the regions' templates).
    /// </summary>
    internal class DayView : SfView
    {
        #region Fields

        /// <summary>
        /// The scheduler's view information.
        /// </summary>
        private readonly ISchedulerViewInfo schedulerViewInfo;

        /// <summary>
        /// The template views of the visible time regions.
        /// </summary>
        private readonly Dictionary<View, SchedulerTimeRegion> timeRegionViews = new Dictionary<View, SchedulerTimeRegion>();

        /// <summary>
        /// The visible dates.
        /// </summary>
        private List<DateTime>? visibleDates;

        /// <summary>
        /// The disabled dates.
        /// </summary>
        private List<DateTime>? disabledDates;

        /// <summary>
        /// The visible special time regions.
        /// </summary>
        private List<SchedulerTimeRegion>? visibleTimeRegions;

        /// <summary>
        /// The number of time slots of a day.
        /// </summary>
        private int timeSlotCount;

        /// <summary>
        /// The horizontal scroll offset, while the columns are wider than the view port.
        /// </summary>
        private double scrollOffset;

        /// <summary>
        /// The width of all columns, while they are wider than the view port.
        /// </summary>
        private double totalDayViewWidth;

        /// <summary>
        /// Brings a semantics node into view.
        /// </summary>
        private readonly Action<SemanticsNode> scrollTo;

        /// <summary>
        /// Acts on a click of a time slot's semantics node.
        /// </summary>
        private readonly Action<SemanticsNode> onSemanticsNodeClick;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DayView"/> class.
        /// </summary>
        /// <param name="visibleDates">The visible dates.</param>
        /// <param name="disabledDates">The disabled dates.</param>
        /// <param name="schedulerViewInfo">The scheduler's view information.</param>
        /// <param name="timeSlotCount">The number of time slots of a day.</param>
        /// <param name="scrollTo">Brings a semantics node into view.</param>
        /// <param name="onSemanticsNodeClick">Acts on a click of a semantics node.</param>
        internal DayView(List<DateTime>? visibleDates, List<DateTime>? disabledDates, ISchedulerViewInfo schedulerViewInfo, int timeSlotCount, Action<SemanticsNode> scrollTo, Action<SemanticsNode> onSemanticsNodeClick)
        {
            this.visibleDates = visibleDates;
            this.disabledDates = disabledDates;
            this.schedulerViewInfo = schedulerViewInfo;
            this.timeSlotCount = timeSlotCount;
            this.scrollTo = scrollTo;
            this.onSemanticsNodeClick = onSemanticsNodeClick;
            this.DrawingOrder = DrawingOrder.BelowContent;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Updates the disabled dates.
        /// </summary>
        internal void UpdateDisabledDatesChange(List<DateTime>? disabledDates)
        {
            this.disabledDates = disabledDates;
            this.InvalidateDrawable();
        }

        /// <summary>
        /// Updates the visible dates.
        /// </summary>
        internal void UpdateVisibleDatesChange(List<DateTime>? visibleDates, bool isCurrentView)
        {
            this.visibleDates = visibleDates;
            this.InvalidateDrawable();
        }

        /// <summary>
        /// Updates the visible special time regions, and their template views when there is a template (while the resource columns are wider than the view port,
        /// the <see cref="SpecialTimeRegionTemplateView"/> over them hosts those).
        /// </summary>
        internal void UpdateVisibleTimeRegions(List<SchedulerTimeRegion>? visibleTimeRegions)
        {
            this.visibleTimeRegions = visibleTimeRegions;
            // Old template views are removed first, so repeated updates never leave duplicates in
            // the dictionary or the children.
            this.RemoveTimeRegionTemplateViews();
            DataTemplate? template = this.schedulerViewInfo.DaysView.TimeRegionTemplate;
            // With virtualization no template views are created here. Without a template the
            // regions are only drawn.
            if (template != null && visibleTimeRegions != null && !this.schedulerViewInfo.IsVirtualizationNeeded)
            {
                // In the horizontal resource layout the regions are expanded per resource before
                // views are made.
                foreach (SchedulerTimeRegion timeRegion in SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.schedulerViewInfo) ? TimeRegionHelper.GetTemplateResourceTimeRegions(visibleTimeRegions, true, this.schedulerViewInfo.SchedulerResources)! : visibleTimeRegions)
                {
                    View view = SchedulerViewHelper.CreateTemplateView(template, timeRegion, this.schedulerViewInfo.IsRTLLayout);
                    this.timeRegionViews[view] = timeRegion;
                    this.Add(view);
                }
            }

            this.InvalidateDrawable();
        }

        /// <summary>
        /// Updates the number of time slots of a day.
        /// </summary>
        internal void UpdateTimeSlotCount(int timeSlotCount)
        {
            this.timeSlotCount = timeSlotCount;
            // The slot count changes the slot height, and with it the template rectangles, so
            // measuring is needed as well as redrawing.
            this.InvalidateMeasure();
            this.InvalidateDrawable();
        }

        /// <summary>
        /// Updates the horizontal scroll offset.
        /// </summary>
        internal void UpdateScrollOffset(double scrollOffset)
        {
            this.scrollOffset = scrollOffset;
        }

        /// <summary>
        /// Updates the width of all columns.
        /// </summary>
        internal void UpdateTotalDayViewWidth(double width)
        {
            this.totalDayViewWidth = width;
        }

        /// <summary>
        /// Measures and places the time region templates again.
        /// </summary>
        internal void InvalidateTemplateMeasure()
        {
            this.InvalidateMeasure();
        }

        /// <summary>
        /// Removes the template views of the time regions.
        /// </summary>
        internal void RemoveTimeRegionTemplateViews()
        {
            foreach (View view in this.timeRegionViews.Keys)
            {
                this.Remove(view);
            }

            // The dictionary is cleared after the loop because clearing it while enumerating its
            // keys would throw.
            this.timeRegionViews.Clear();
        }

        #endregion

        #region Protected Methods

        /// <inheritdoc/>
        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            foreach (KeyValuePair<View, SchedulerTimeRegion> pair in this.timeRegionViews)
            {
                Rect rect = this.GetTimeRegionRect(pair.Value, widthConstraint, heightConstraint);
                pair.Key.Measure(rect.Width, rect.Height);
            }

            // The view always takes the whole space it is offered.
            return new Size(widthConstraint, heightConstraint);
        }

        /// <inheritdoc/>
        protected override Size ArrangeContent(Rect bounds)
        {
            foreach (KeyValuePair<View, SchedulerTimeRegion> pair in this.timeRegionViews)
            {
                pair.Key.Arrange(this.GetTimeRegionRect(pair.Value, bounds.Width, bounds.Height));
            }

            return bounds.Size;
        }

        /// <inheritdoc/>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            if (this.visibleDates == null || this.visibleDates.Count == 0)
            {
                return;
            }

            SchedulerDaysView daysView = this.schedulerViewInfo.DaysView;
            bool isRTL = this.schedulerViewInfo.IsRTLLayout;
            bool isResourceView = SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.schedulerViewInfo);
            // In the horizontal resource layout the grid has no ruler column. A negative ruler
            // width is treated as zero.
            float rulerWidth = isResourceView ? 0 : (float)Math.Max(0, daysView.TimeRulerWidth);
            // When the columns are wider than the view port, drawing uses the full column width.
            // The translation below then shifts it so that only the visible part lands in the
            // view.
            float width = (float)(this.schedulerViewInfo.IsVirtualizationNeeded ? this.totalDayViewWidth : this.Width);
            float height = (float)this.Height;
            float slotHeight = SchedulerViewHelper.GetTimeIntervalSize(daysView.TimeIntervalHeight, this.schedulerViewInfo.View, height, this.timeSlotCount);
            int resourceCount = isResourceView ? this.schedulerViewInfo.SchedulerResources.Count : 1;
            int columnCount = this.visibleDates.Count * resourceCount;
            // For example, a width of 700, a ruler of 50 and 5 columns give a cellWidth of 130.
            float cellWidth = (width - rulerWidth) / columnCount;
            // In RTL the ruler is on the right, so the grid starts at 0.
            float gridX = isRTL ? 0 : rulerWidth;
            // The view port start is derived from the horizontal scroll offset, and is 0 without
            // virtualization.
            float startX = this.schedulerViewInfo.IsVirtualizationNeeded ? (float)SchedulerViewHelper.GetViewPortStart(this.scrollOffset, this.Width) : 0;

            canvas.SaveState();
            canvas.Translate(-startX, 0);
            if (this.disabledDates != null && this.disabledDates.Count > 0)
            {
                canvas.FillColor = SchedulerViewHelper.BrushToColorConverter(this.schedulerViewInfo.DisabledDateBackground);
                for (int column = 0; column < columnCount; column++)
                {
                    // Each column maps to its date through the resource helper, so a disabled date
                    // shades every resource column of that date.
                    int dateIndex = ResourceViewHelper.GetColumnDateAndResourceIndex(this.schedulerViewInfo, column, this.visibleDates.Count).DateIndex;
                    if (this.disabledDates.Contains(this.visibleDates[dateIndex].Date))
                    {
                        canvas.FillRectangle(gridX + ((isRTL ? columnCount - 1 - column : column) * cellWidth), 0, cellWidth, height);
                    }
                }
            }

            // Regions are drawn here only when there is no template. With a template, the child
            // views added in UpdateVisibleTimeRegions show them instead.
            if (daysView.TimeRegionTemplate == null && this.visibleTimeRegions != null)
            {
                TimeRegionHelper.DrawTimeRegions(this.visibleTimeRegions, daysView, this.visibleDates, canvas, slotHeight, cellWidth, false, isRTL, rulerWidth, this.schedulerViewInfo);
            }

            canvas.StrokeColor = SchedulerViewHelper.BrushToColorConverter(this.schedulerViewInfo.CellBorderBrush);
            canvas.StrokeSize = 1;
            // Starting at 1 skips the top edge, so a day of n slots gets n - 1 horizontal lines.
            for (int slot = 1; slot < this.timeSlotCount; slot++)
            {
                canvas.DrawLine(gridX, slot * slotHeight, gridX + (width - rulerWidth), slot * slotHeight);
            }

            // The bound is inclusive so that both outer edges are drawn: columnCount + 1 vertical
            // lines.
            for (int column = 0; column <= columnCount; column++)
            {
                float x = gridX + (column * cellWidth);
                canvas.DrawLine(x, 0, x, height);
            }

            if (rulerWidth > 0)
            {
                // The ruler is drawn last so it sits above the grid. In RTL it occupies the
                // rightmost rulerWidth.
                SchedulerViewHelper.DrawTimeRuler(canvas, daysView, isRTL ? width - rulerWidth : 0, rulerWidth, slotHeight, this.timeSlotCount);
            }

            canvas.RestoreState();
        }

        /// <summary>
        /// Gets a semantics node for each time slot of each column, read as its date, time and resource; a click selects the slot.
        /// </summary>
        protected override List<SemanticsNode>? GetSemanticsNodesCore(double width, double height)
        {
            var nodes = new List<SemanticsNode>();
            if (this.visibleDates == null || this.visibleDates.Count == 0)
            {
                return nodes;
            }

            SchedulerDaysView daysView = this.schedulerViewInfo.DaysView;
            bool isRTL = this.schedulerViewInfo.IsRTLLayout;
            bool isResourceView = SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.schedulerViewInfo);
            // The ruler width here comes straight from the days view, without the zero clamp used
            // in OnDraw.
            double rulerWidth = isResourceView ? 0 : daysView.TimeRulerWidth;
            int columnCount = this.visibleDates.Count * (isResourceView ? this.schedulerViewInfo.SchedulerResources.Count : 1);
            double cellWidth = (width - rulerWidth) / columnCount;
            float slotHeight = SchedulerViewHelper.GetTimeIntervalSize(daysView.TimeIntervalHeight, this.schedulerViewInfo.View, height, this.timeSlotCount);
            double timeInterval = SchedulerViewHelper.GetTimeInterval(daysView);
            System.Globalization.CultureInfo culture = SchedulerViewHelper.GetCurrentUICultureInfo(this.schedulerViewInfo.CalendarType);
            for (int column = 0; column < columnCount; column++)
            {
                (int dateIndex, int resourceIndex) = ResourceViewHelper.GetColumnDateAndResourceIndex(this.schedulerViewInfo, column, this.visibleDates.Count);
                double x = (isRTL ? 0 : rulerWidth) + ((isRTL ? columnCount - 1 - column : column) * cellWidth);
                string resourceName = resourceIndex < 0 ? string.Empty : ", " + this.schedulerViewInfo.SchedulerResources[resourceIndex].Name;
                for (int slot = 0; slot < this.timeSlotCount; slot++)
                {
                    // For example, StartHour 9 with a 30-minute interval gives slot 3 a time of
                    // 10:30.
                    DateTime time = this.visibleDates[dateIndex].Date.AddHours(daysView.StartHour).AddMinutes(slot * timeInterval);
                    // Ids take the running node count, so they stay unique across all columns.
                    nodes.Add(new SemanticsNode { Id = nodes.Count, Bounds = new Rect(x, slot * slotHeight, cellWidth, slotHeight), Text = time.ToString("f", culture) + resourceName, OnClick = this.onSemanticsNodeClick });
                }
            }

            return nodes;
        }

        /// <inheritdoc/>
        protected override void ScrollToCore(SemanticsNode node)
        {
            this.scrollTo(node);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Gets the rectangle of a time region in a view of the given size.
        /// </summary>
        private Rect GetTimeRegionRect(SchedulerTimeRegion timeRegion, double width, double height)
        {
            if (this.visibleDates == null || this.visibleDates.Count == 0)
            {
                return Rect.Zero;
            }

            // FindIndex returns -1 when the region's start date is not visible. Math.Max below
            // then falls back to the first column.
            int dateIndex = this.visibleDates.FindIndex(date => date.Date == timeRegion.ActualStartTime.Date);
            bool isResourceView = SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.schedulerViewInfo);
            int resourceCount = isResourceView ? this.schedulerViewInfo.SchedulerResources.Count : 1;
            int columnCount = this.visibleDates.Count * resourceCount;
            // In the horizontal resource layout the region must carry at least one resource id,
            // and the first id picks its column.
            int columnIndex = isResourceView ? SchedulerViewHelper.GetHorizontalResourceDateIndex(this.schedulerViewInfo, Math.Max(0, dateIndex), this.visibleDates.Count, resourceCount, ResourceViewHelper.GetResourceIndex(this.schedulerViewInfo.SchedulerResources, timeRegion.ResourceIds![0])) : Math.Max(0, dateIndex);
            float rulerWidth = isResourceView ? 0 : (float)this.schedulerViewInfo.DaysView.TimeRulerWidth;
            float cellWidth = (float)((width - rulerWidth) / columnCount);
            float slotHeight = SchedulerViewHelper.GetTimeIntervalSize(this.schedulerViewInfo.DaysView.TimeIntervalHeight, this.schedulerViewInfo.View, height, this.timeSlotCount);
            TimeRegionHelper.GetDayTimeRegionStartXPosition(this.schedulerViewInfo.DaysView, slotHeight, cellWidth, this.schedulerViewInfo.IsRTLLayout, rulerWidth, timeRegion, out float top, out float bottom, columnIndex, columnCount, out float left);
            // The height is clamped at zero when the region ends above its start.
            return new Rect(left, top, cellWidth, Math.Max(0, bottom - top));
        }

        #endregion
    }
}
