using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Graphics.Internals;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// The header of the day views when they show a column per resource: the row of resource names, the view header and the all-day row of the columns,
    /// over the whole width of the columns (it scrolls with them). Grouped by resource, the names stand above the dates; grouped by date, below them.
    /// </summary>
    internal class ResourceHeaderLayout : SfView, ITapGestureListener, ILongPressGestureListener
    {
        #region Fields

        /// <summary>
        /// The scheduler's view information.
        /// </summary>
        private readonly ISchedulerViewInfo schedulerViewInfo;

        /// <summary>
        /// The dates and dates' days of the columns.
        /// </summary>
        private DayHeaderView? viewHeader;

        /// <summary>
        /// The all-day appointments of the columns.
        /// </summary>
        private AllDayAppointmentsLayout? allDayAppointmentsLayout;

        /// <summary>
        /// The width of the view port of the time slots.
        /// </summary>
        private double viewPortWidth;

        /// <summary>
        /// The height of the all-day row.
        /// </summary>
        private double allDayHeight;

        /// <summary>
        /// The height of the whole header.
        /// </summary>
        private double totalHeight;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceHeaderLayout"/> class.
        /// </summary>
        /// <param name="schedulerViewInfo">The scheduler's view information.</param>
        /// <param name="daysViewInteraction">The day view that the header belongs to.</param>
        internal ResourceHeaderLayout(ISchedulerViewInfo schedulerViewInfo, IDaysViewInteraction daysViewInteraction)
        {
            this.schedulerViewInfo = schedulerViewInfo;
            this.DrawingOrder = DrawingOrder.BelowContent;
            // The header listens to its own taps and long presses through the interface methods
            // below.
            this.AddGestureListener(this);
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Gets the height of the all-day row.
        /// </summary>
        internal double GetAllDayLayoutHeight(double viewHeaderHeight)
        {
            return this.allDayAppointmentsLayout?.GetAllDayLayoutHeight(viewHeaderHeight) ?? 0;
        }

        /// <summary>
        /// Gets the height of the view header of one day: the header's own, as each column has its date.
        /// </summary>
        internal double GetSingleDayViewHeaderHeight(double viewHeaderHeight)
        {
            // Each column carries one date, so a single day's header is exactly the given height.
            return viewHeaderHeight;
        }

        /// <summary>
        /// Gets a value indicating whether the all-day row shows all appointments.
        /// </summary>
        internal bool IsExpaned()
        {
            return this.allDayAppointmentsLayout?.IsExpaned() ?? false;
        }

        /// <summary>
        /// Gets a value indicating whether more all-day appointments stand than show.
        /// </summary>
        internal bool IsExpandable()
        {
            return this.allDayAppointmentsLayout?.IsExpandable() ?? false;
        }

        /// <summary>
        /// Selects an all-day appointment from code.
        /// </summary>
        internal bool UpdateAppointmentSelection(SchedulerAppointment appointment, SchedulerResource? selectedResource)
        {
            return this.allDayAppointmentsLayout?.UpdateAppointmentSelection(appointment, selectedResource) ?? false;
        }

        /// <summary>
        /// Gets the cells of the row of resource names: a cell per resource over its dates (grouped by resource), or per column (grouped by date).
        /// </summary>
        internal List<(SchedulerResource Resource, Rect Rect)> GetResourceCells()
        {
            List<SchedulerResource> resources = this.schedulerViewInfo.SchedulerResources;
            bool isResourceType = SchedulerViewHelper.IsResourceType(this.schedulerViewInfo);
            // Grouped by resource, there is one cell per resource spanning all its dates. Grouped
            // by date, there is one cell per column. With 3 resources and 2 dates, that gives 3
            // cells or 6 cells.
            int columnCount = isResourceType ? resources.Count : resources.Count * this.schedulerViewInfo.VisibleDates.Count;
            // Math.Max keeps the division defined when there are no resources. In that case the
            // loop adds no cells, so the modulo below never runs on zero.
            double cellWidth = this.Width / Math.Max(1, columnCount);
            // Grouped by resource, the names sit above the dates. Grouped by date, they sit below
            // the view header.
            double top = isResourceType ? 0 : this.GetViewHeaderHeight();
            var cells = new List<(SchedulerResource Resource, Rect Rect)>();
            for (int column = 0; column < columnCount; column++)
            {
                // In right-to-left layout the order is mirrored. With 4 columns, column 0 lands at
                // x = 3 × cellWidth.
                double x = (this.schedulerViewInfo.IsRTLLayout ? columnCount - 1 - column : column) * cellWidth;
                // Grouped by date, the resources repeat for each date: with 2 resources and 3
                // dates the cells read A, B, A, B, A, B. Grouped by resource, column is always
                // below the count, so the index is the column itself.
                cells.Add((resources[column % resources.Count], new Rect(x, top, cellWidth, ResourceViewHelper.GetTimelineResourceTotalHeight(this.schedulerViewInfo))));
            }

            return cells;
        }

        /// <summary>
        /// Creates the row of resource names; the header draws it.
        /// </summary>
        internal void CreateResourceView(ISchedulerViewInfo schedulerViewInfo, IDaysViewInteraction daysViewInteraction, Action<SemanticsNode, bool> onSemanticsNodeClick, List<DateTime> visibleDates)
        {
            this.InvalidateDrawable();
        }

        /// <summary>
        /// Creates the view header of the columns.
        /// </summary>
        internal void CreateViewHeader(ISchedulerViewInfo schedulerViewInfo, List<DateTime> visibleDates, List<DateTime> disabledDates, Action<SemanticsNode> onSemanticsNodeClick)
        {
            // The view header is built only once. Later calls, whatever their arguments, change
            // nothing; new dates must come through the Update methods.
            if (this.viewHeader == null)
            {
                this.viewHeader = new DayHeaderView(schedulerViewInfo, visibleDates, disabledDates, onSemanticsNodeClick);
                // Adding it as a child lets MeasureContent and ArrangeContent size and place it.
                this.Add(this.viewHeader);
            }
        }

        /// <summary>
        /// Creates the all-day row of the columns (its expander stands in the time ruler's column).
        /// </summary>
        internal void CreateAllDayAppointmentLayout(List<SchedulerAppointment>? appointments, List<DateTime> visibleDates, double viewHeaderWidth, IDaysViewInteraction daysViewInteraction, List<DateTime> disabledDates, Action<SemanticsNode, bool> onSemanticsNodeClick)
        {
            // As with the view header, the all-day row is built once, and later calls are ignored.
            if (this.allDayAppointmentsLayout == null)
            {
                this.allDayAppointmentsLayout = new AllDayAppointmentsLayout(appointments, visibleDates, this.schedulerViewInfo, 0, daysViewInteraction, disabledDates, onSemanticsNodeClick);
                this.Add(this.allDayAppointmentsLayout);
            }
        }

        /// <summary>
        /// Notes that the all-day row was expanded or collapsed; the row keeps its own state.
        /// </summary>
        internal void UpdateIsExpanded()
        {
            this.allDayAppointmentsLayout?.InvalidateAllDayAppointmentsDraw();
        }

        /// <summary>
        /// Sets the height of the all-day row at a step of the expand or collapse animation.
        /// </summary>
        internal void UpdateAllDayLayoutHeight(double animationValue, bool isExpand)
        {
            this.allDayAppointmentsLayout?.UpdateAllDayLayoutHeight(animationValue, isExpand);
        }

        /// <summary>
        /// Removes the selection of the all-day row.
        /// </summary>
        internal void ClearAppointmentSelection()
        {
            this.allDayAppointmentsLayout?.ClearAppointmentSelection();
        }

        /// <summary>
        /// Receives the all-day appointments.
        /// </summary>
        internal void UpdateVisibleAppointments(List<SchedulerAppointment> appointments)
        {
            this.allDayAppointmentsLayout?.UpdateVisibleAppointments(appointments);
        }

        /// <summary>
        /// Receives the visible dates of the all-day row.
        /// </summary>
        internal void UpdateVisibleDatesChange(List<DateTime> visibleDates)
        {
            this.allDayAppointmentsLayout?.UpdateVisibleDatesChange(visibleDates);
            // The header redraws too, since grouped by date its resource cells depend on the
            // number of dates.
            this.InvalidateDrawable();
        }

        /// <summary>
        /// Receives the visible dates of the view header.
        /// </summary>
        internal void UpdateViewHeaderVisiblesDates(List<DateTime> visibleDates)
        {
            this.viewHeader?.UpdateVisibleDates(visibleDates);
        }

        /// <summary>
        /// Receives the visible dates of the hover; the header's hover is drawn by the time slots' own hover view, so nothing is kept.
        /// </summary>
        internal void UpdateHoverViewVisiblesDates(List<DateTime> visibleDates)
        {
        }

        /// <summary>
        /// Receives the disabled dates.
        /// </summary>
        internal void UpdateDisabledDatesChange(List<DateTime> disabledDates)
        {
            this.viewHeader?.UpdateDisabledDatesChange(disabledDates);
            this.allDayAppointmentsLayout?.UpdateDisabledDatesChange(disabledDates);
        }

        /// <summary>
        /// Draws the view header again when the day may have changed.
        /// </summary>
        internal void UpdateTodayTimer()
        {
            this.viewHeader?.UpdateTodayTimer();
        }

        /// <summary>
        /// Measures the header again after the view header's height changed.
        /// </summary>
        internal void UpdateViewHeaderHeight()
        {
            this.InvalidateMeasure();
        }

        /// <summary>
        /// Measures the view header again.
        /// </summary>
        internal void UpdateViewHeaderLayout()
        {
            this.viewHeader?.InvalidateTemplateMeasure();
        }

        /// <summary>
        /// Draws the view header again.
        /// </summary>
        internal void UpdateViewHeaderDrawableView()
        {
            this.viewHeader?.InvalidateDrawable();
        }

        /// <summary>
        /// Measures and draws the row of resource names again.
        /// </summary>
        internal void UpdateResourceHeaderLayout()
        {
            this.InvalidateMeasure();
            this.InvalidateDrawable();
        }

        /// <summary>
        /// Receives the heights of the all-day row and of the whole header.
        /// </summary>
        internal void UpdateResourceViewGridHeight(double allDayHeight, double top, double resourceViewHeight, double totalHeight)
        {
            // No remeasure is requested here; MeasureContent reads these heights on the next
            // measure.
            this.allDayHeight = allDayHeight;
            this.totalHeight = totalHeight;
        }

        /// <summary>
        /// Receives the width of the view port, of which the columns take a share for each resource shown at once.
        /// </summary>
        internal void UpdateViewPortWidth(double width)
        {
            this.viewPortWidth = width;
            // The measured width is derived from the view port width, so a new width needs a new
            // measure.
            this.InvalidateMeasure();
        }

        /// <summary>
        /// Receives the horizontal scroll offset; the header draws all its columns, so nothing changes.
        /// </summary>
        internal void UpdateScrollOffset(double scrollOffset)
        {
        }

        /// <summary>
        /// Receives the scroll offsets of the time slots; the header stays while they scroll vertically, and hands them on to its all-day row, whose drops into the slots read them.
        /// </summary>
        internal void SetScrollOffset(double verticalOffset, double horizontalOffset)
        {
            this.allDayAppointmentsLayout?.SetScrollOffset(verticalOffset, horizontalOffset);
        }

        /// <summary>
        /// Measures and draws the header again.
        /// </summary>
        internal void InvalidateLayoutMeasure(bool isCollectionChanged)
        {
            this.InvalidateMeasure();
            this.InvalidateLayoutDrawable();
        }

        /// <summary>
        /// Measures the row of resource names again.
        /// </summary>
        internal void InvalidateResourceHeaderLayout()
        {
            this.InvalidateMeasure();
        }

        /// <summary>
        /// Draws the all-day appointments again.
        /// </summary>
        internal void InvalidateAllDayAppointmentsDraw()
        {
            this.allDayAppointmentsLayout?.InvalidateAllDayAppointmentsDraw();
        }

        /// <summary>
        /// Draws the row of resource names again.
        /// </summary>
        internal void InvalidateDrawView()
        {
            this.InvalidateDrawable();
        }

        /// <summary>
        /// Arranges the rows again at the header's size.
        /// </summary>
        internal void InvalidateArrange()
        {
            // This calls ArrangeContent directly at the current size, without waiting for a layout
            // pass.
            this.ArrangeContent(new Rect(0, 0, this.Width, this.Height));
        }

        /// <summary>
        /// Draws the rows again.
        /// </summary>
        internal void InvalidateLayoutDrawable()
        {
            this.InvalidateDrawable();
            this.viewHeader?.InvalidateDrawable();
            this.allDayAppointmentsLayout?.InvalidateAllDayAppointmentsDraw();
        }

        /// <summary>
        /// Acts on a click of an all-day cell's semantics node as on a tap of the cell.
        /// </summary>
        internal void OnSlotSemanticsNodeClick(Point point, bool isRTL)
        {
            this.allDayAppointmentsLayout?.OnSlotSemanticsNodeClick(point, isRTL);
        }

        /// <summary>
        /// Removes the view header.
        /// </summary>
        internal void RemoveViewHeaderHandler()
        {
            if (this.viewHeader != null)
            {
                this.Remove(this.viewHeader);
                // Clearing the field lets CreateViewHeader build a fresh header afterwards.
                this.viewHeader = null;
            }
        }

        /// <summary>
        /// Releases the handlers of the all-day row.
        /// </summary>
        internal void RemoveHandler()
        {
            this.allDayAppointmentsLayout?.RemoveHandlers();
        }

        #endregion

        #region Interface Implementation

        /// <summary>
        /// Acts on a tap: a resource name raises a tap of the resource header, a date a tap of the view header with its column's resource, the all-day row a tap of its cell or appointment.
        /// </summary>
        void ITapGestureListener.OnTap(TapEventArgs e)
        {
            Point point = e.TapPoint;
            // The all-day row sits below both the view header and the resource row, whichever
            // order those two are in. The point is shifted into the row's own coordinates: with a
            // 50 view header and a 40 resource row, a tap at Y 100 reaches the row as Y 10.
            double allDayTop = this.GetViewHeaderHeight() + ResourceViewHelper.GetTimelineResourceTotalHeight(this.schedulerViewInfo);
            if (point.Y >= allDayTop)
            {
                this.allDayAppointmentsLayout?.OnTapGestureAction(new Point(point.X, point.Y - allDayTop), true, e.TapCount, this.schedulerViewInfo.IsRTLLayout);
                return;
            }

            // Resource cells are tested before the view header. Each cell is only the resource
            // row's height, so it does not overlap the dates.
            foreach ((SchedulerResource resource, Rect rect) in this.GetResourceCells())
            {
                if (rect.Contains(point))
                {
                    this.schedulerViewInfo.TriggerSchedulerInteractionEvent(true, e.TapCount, null, SchedulerElement.ResourceHeader, selectedResource: resource);
                    return;
                }
            }

            // A tap above the all-day row that hits neither a resource cell nor the view header
            // does nothing.
            if (this.viewHeader == null || point.Y < this.viewHeader.Y || point.Y >= this.viewHeader.Y + this.viewHeader.Height)
            {
                return;
            }

            int datesCount = this.schedulerViewInfo.VisibleDates.Count;
            int columnCount = datesCount * this.schedulerViewInfo.SchedulerResources.Count;
            double cellWidth = this.Width / columnCount;
            // In right-to-left layout the column is counted from the right edge. With Width 600
            // and 6 columns, a tap at X 150 gives column 1, or column 4 in right-to-left. The
            // clamp keeps a tap exactly on the far edge inside the last column.
            int column = Math.Clamp((int)((this.schedulerViewInfo.IsRTLLayout ? this.Width - point.X : point.X) / cellWidth), 0, columnCount - 1);
            (int dateIndex, int resourceIndex) = ResourceViewHelper.GetColumnDateAndResourceIndex(this.schedulerViewInfo, column, datesCount);
            DateTime date = this.schedulerViewInfo.VisibleDates[dateIndex];
            // Only a date that can be selected raises the view header tap; a tap on any other date
            // is ignored.
            if (SelectionHelper.CanSelectViewHeader(date, this.schedulerViewInfo.GetDisabledDates(), this.schedulerViewInfo.MinimumDateTime, this.schedulerViewInfo.MaximumDateTime, this.schedulerViewInfo.View))
            {
                this.schedulerViewInfo.TriggerSchedulerInteractionEvent(true, e.TapCount, date, SchedulerElement.ViewHeader, selectedResource: this.schedulerViewInfo.SchedulerResources[resourceIndex]);
            }
        }

        /// <summary>
        /// Acts on a long press: an all-day appointment pressed in the all-day row is dragged.
        /// </summary>
        void ILongPressGestureListener.OnLongPress(LongPressEventArgs e)
        {
            this.allDayAppointmentsLayout?.EnableAppointmentDragging();
        }

        #endregion

        #region Protected Methods

        /// <inheritdoc/>
        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            double width = SchedulerViewHelper.HorizontalResourceViewDesktopViewPortWidth(this.schedulerViewInfo, this.viewPortWidth);
            this.viewHeader?.Measure(width, this.GetViewHeaderHeight());
            // Both rows are measured at the header's full width, so their columns line up with the
            // resource cells.
            this.allDayAppointmentsLayout?.Measure(width, this.allDayHeight);
            // The height is the one last passed to UpdateResourceViewGridHeight, not one taken
            // from the rows.
            return new Size(width, this.totalHeight);
        }

        /// <inheritdoc/>
        protected override Size ArrangeContent(Rect bounds)
        {
            double viewHeaderHeight = this.GetViewHeaderHeight();
            double resourceHeight = ResourceViewHelper.GetTimelineResourceTotalHeight(this.schedulerViewInfo);
            // Grouped by resource, the view header sits under the resource row. Otherwise it sits
            // at the top, and GetResourceCells places the names under it.
            this.viewHeader?.Arrange(new Rect(0, SchedulerViewHelper.IsResourceType(this.schedulerViewInfo) ? resourceHeight : 0, bounds.Width, viewHeaderHeight));
            // The all-day row always starts below both upper rows.
            this.allDayAppointmentsLayout?.Arrange(new Rect(0, viewHeaderHeight + resourceHeight, bounds.Width, this.allDayHeight));
            return bounds.Size;
        }

        /// <inheritdoc/>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            SchedulerResourceView resourceView = this.schedulerViewInfo.ResourceView;
            canvas.SaveState();
            // The stroke settings are made after SaveState, so RestoreState undoes them.
            canvas.StrokeColor = SchedulerViewHelper.BrushToColorConverter(this.schedulerViewInfo.CellBorderBrush);
            canvas.StrokeSize = 1;
            foreach ((SchedulerResource resource, Rect rect) in this.GetResourceCells())
            {
                ResourceViewHelper.DrawResourceHeader(canvas, resourceView, resource, rect);
                // Each cell gets a divider on its right edge.
                canvas.DrawLine((float)rect.Right, (float)rect.Top, (float)rect.Right, (float)rect.Bottom);
            }

            canvas.RestoreState();
        }

        /// <inheritdoc/>
        protected override List<SemanticsNode>? GetSemanticsNodesCore(double width, double height)
        {
            // One semantics node is made per resource cell. Ids follow the cell list order, which
            // in right-to-left layout is the reverse of the on-screen order.
            return this.GetResourceCells().Select((cell, index) => new SemanticsNode { Id = index, Bounds = cell.Rect, Text = cell.Resource.Name }).ToList();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Gets the height of the view header.
        /// </summary>
        private double GetViewHeaderHeight()
        {
            return SchedulerViewHelper.GetViewHeaderHeight(this.schedulerViewInfo.View, this.schedulerViewInfo.DaysView.ViewHeaderSettings.Height);
        }

        #endregion
    }
}
