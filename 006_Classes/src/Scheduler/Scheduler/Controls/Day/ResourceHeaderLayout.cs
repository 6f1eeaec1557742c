using Syncfusion.Maui.Graphics.Internals;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// The header of the day views when they show a column per resource: the resource names, the view header and the all-day row of each resource.
    /// The resource columns come with the resource view; until then the layout holds no views and no all-day rows.
    /// </summary>
    internal class ResourceHeaderLayout : SchedulerLayout
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceHeaderLayout"/> class.
        /// </summary>
        /// <param name="schedulerViewInfo">The scheduler's view information.</param>
        /// <param name="daysViewInteraction">The day view that the header belongs to.</param>
        internal ResourceHeaderLayout(ISchedulerViewInfo schedulerViewInfo, IDaysViewInteraction daysViewInteraction)
        {
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Gets the height of the all-day rows; the layout has none.
        /// </summary>
        internal double GetAllDayLayoutHeight(double viewHeaderHeight)
        {
            return 0;
        }

        /// <summary>
        /// Gets the height of the view header of one day.
        /// </summary>
        internal double GetSingleDayViewHeaderHeight(double viewHeaderHeight)
        {
            return viewHeaderHeight;
        }

        /// <summary>
        /// Gets a value indicating whether the all-day rows show all appointments; the layout has none.
        /// </summary>
        internal bool IsExpaned()
        {
            return false;
        }

        /// <summary>
        /// Gets a value indicating whether more all-day appointments stand than show; the layout has none.
        /// </summary>
        internal bool IsExpandable()
        {
            return false;
        }

        /// <summary>
        /// Selects an all-day appointment from code; the layout shows none.
        /// </summary>
        internal bool UpdateAppointmentSelection(SchedulerAppointment appointment, SchedulerResource? selectedResource)
        {
            return false;
        }

        /// <summary>
        /// Measures the children.
        /// </summary>
        internal override Size LayoutMeasure(double widthConstraint, double heightConstraint)
        {
            return new Size(double.IsFinite(widthConstraint) ? widthConstraint : 0, double.IsFinite(heightConstraint) ? heightConstraint : 0);
        }

        /// <summary>
        /// Arranges the children.
        /// </summary>
        internal override Size LayoutArrangeChildren(Rect bounds)
        {
            return bounds.Size;
        }

        /// <summary>
        /// Creates the row of resource names.
        /// </summary>
        internal void CreateResourceView(ISchedulerViewInfo schedulerViewInfo, IDaysViewInteraction daysViewInteraction, Action<SemanticsNode, bool> onSemanticsNodeClick, List<DateTime> visibleDates)
        {
        }

        /// <summary>
        /// Creates the view header of each resource.
        /// </summary>
        internal void CreateViewHeader(ISchedulerViewInfo schedulerViewInfo, List<DateTime> visibleDates, List<DateTime> disabledDates, Action<SemanticsNode> onSemanticsNodeClick)
        {
        }

        /// <summary>
        /// Creates the all-day row of each resource.
        /// </summary>
        internal void CreateAllDayAppointmentLayout(List<SchedulerAppointment>? appointments, List<DateTime> visibleDates, double viewHeaderWidth, IDaysViewInteraction daysViewInteraction, List<DateTime> disabledDates, Action<SemanticsNode, bool> onSemanticsNodeClick)
        {
        }

        /// <summary>
        /// Notes that the all-day rows were expanded or collapsed.
        /// </summary>
        internal void UpdateIsExpanded()
        {
        }

        /// <summary>
        /// Sets the height of the all-day rows at a step of the expand or collapse animation.
        /// </summary>
        internal void UpdateAllDayLayoutHeight(double animationValue, bool isExpand)
        {
        }

        /// <summary>
        /// Removes the selection of the all-day rows.
        /// </summary>
        internal void ClearAppointmentSelection()
        {
        }

        /// <summary>
        /// Receives the all-day appointments.
        /// </summary>
        internal void UpdateVisibleAppointments(List<SchedulerAppointment> appointments)
        {
        }

        /// <summary>
        /// Receives the visible dates.
        /// </summary>
        internal void UpdateVisibleDatesChange(List<DateTime> visibleDates)
        {
        }

        /// <summary>
        /// Receives the visible dates of the view headers.
        /// </summary>
        internal void UpdateViewHeaderVisiblesDates(List<DateTime> visibleDates)
        {
        }

        /// <summary>
        /// Receives the visible dates of the hover views.
        /// </summary>
        internal void UpdateHoverViewVisiblesDates(List<DateTime> visibleDates)
        {
        }

        /// <summary>
        /// Receives the disabled dates.
        /// </summary>
        internal void UpdateDisabledDatesChange(List<DateTime> disabledDates)
        {
        }

        /// <summary>
        /// Draws the view headers again when the day may have changed.
        /// </summary>
        internal void UpdateTodayTimer()
        {
        }

        /// <summary>
        /// Measures the layout again after the view header's height changed.
        /// </summary>
        internal void UpdateViewHeaderHeight()
        {
        }

        /// <summary>
        /// Measures the view headers again.
        /// </summary>
        internal void UpdateViewHeaderLayout()
        {
        }

        /// <summary>
        /// Draws the view headers again.
        /// </summary>
        internal void UpdateViewHeaderDrawableView()
        {
        }

        /// <summary>
        /// Measures the row of resource names again.
        /// </summary>
        internal void UpdateResourceHeaderLayout()
        {
        }

        /// <summary>
        /// Receives the heights of the rows.
        /// </summary>
        internal void UpdateResourceViewGridHeight(double allDayHeight, double top, double resourceViewHeight, double totalHeight)
        {
        }

        /// <summary>
        /// Receives the width of the view port.
        /// </summary>
        internal void UpdateViewPortWidth(double width)
        {
        }

        /// <summary>
        /// Receives the horizontal scroll offset.
        /// </summary>
        internal void UpdateScrollOffset(double scrollOffset)
        {
        }

        /// <summary>
        /// Receives the scroll offsets of the time slots.
        /// </summary>
        internal void SetScrollOffset(double verticalOffset, double horizontalOffset)
        {
        }

        /// <summary>
        /// Measures the layout again.
        /// </summary>
        internal void InvalidateLayoutMeasure(bool isCollectionChanged)
        {
        }

        /// <summary>
        /// Measures the row of resource names again.
        /// </summary>
        internal void InvalidateResourceHeaderLayout()
        {
        }

        /// <summary>
        /// Draws the all-day appointments again.
        /// </summary>
        internal void InvalidateAllDayAppointmentsDraw()
        {
        }

        /// <summary>
        /// Draws the views again.
        /// </summary>
        internal void InvalidateDrawView()
        {
        }

        /// <summary>
        /// Arranges the views again.
        /// </summary>
        internal void InvalidateArrange()
        {
        }

        /// <summary>
        /// Draws the views again.
        /// </summary>
        internal void InvalidateLayoutDrawable()
        {
        }

        /// <summary>
        /// Acts on a click of an all-day cell's semantics node.
        /// </summary>
        internal void OnSlotSemanticsNodeClick(Point point, bool isRTL)
        {
        }

        /// <summary>
        /// Releases the handlers of the view headers.
        /// </summary>
        internal void RemoveViewHeaderHandler()
        {
        }

        /// <summary>
        /// Releases the handlers of the views.
        /// </summary>
        internal void RemoveHandler()
        {
        }

        #endregion

        #region Protected Methods

        /// <inheritdoc/>
        protected override Microsoft.Maui.Layouts.ILayoutManager CreateLayoutManager()
        {
            return new SchedulerLayoutManager(this);
        }

        #endregion
    }
}
