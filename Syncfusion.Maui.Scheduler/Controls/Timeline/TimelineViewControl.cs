using Microsoft.Maui.Layouts;
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// The TimelineDay, TimelineWeek, TimelineWorkWeek and TimelineMonth views: the header of dates and the time ruler across the top, the resource header
    /// at the left when the scheduler shows resources (at the right, right to left), and the time slots with their appointments, scrolled horizontally along the time axis
    /// and vertically through the rows; the header and the resource header scroll with them. It selects by tap and key, scrolls to the display date and drags appointments.
    /// </summary>
    internal class TimelineViewControl : SchedulerLayout, INotifySchedulerLayout, ISchedulerView, INotifyTimeSlotLayout, ITimelineScrollTo, ITapGestureListener, IGestureListener, IDoubleTapGestureListener, ILongPressGestureListener
    {
        #region Fields

        /// <summary>
        /// The width of the resource header.
        /// </summary>
        private const double ResourceHeaderWidth = 100;

        /// <summary>
        /// The header of dates and the time ruler.
        /// </summary>
        private readonly TimelineHeaderView headerView;

        /// <summary>
        /// The scroll view of the header, which follows the time slots horizontally.
        /// </summary>
        private readonly ScrollViewExt headerScrollView;

        /// <summary>
        /// The resource header.
        /// </summary>
        private readonly TimelineResourceHeaderView resourceHeaderView;

        /// <summary>
        /// The scroll view of the resource header, which follows the time slots vertically.
        /// </summary>
        private readonly ScrollViewExt resourceScrollView;

        /// <summary>
        /// The scroll view of the time slots.
        /// </summary>
        private readonly ScrollViewExt scrollView;

        /// <summary>
        /// The time slots with their appointments.
        /// </summary>
        private readonly TimelineViewLayout timelineViewLayout;

        /// <summary>
        /// The date and time to scroll to at the next arrange.
        /// </summary>
        private DateTime? scrollDate;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TimelineViewControl"/> class.
        /// </summary>
        /// <param name="schedulerViewInfo">The scheduler's view information.</param>
        /// <param name="visibleDates">The visible dates.</param>
        /// <param name="disabledDates">The disabled dates.</param>
        /// <param name="visibleAppointments">The visible appointments.</param>
        /// <param name="selectedDate">The selected date and time.</param>
        internal TimelineViewControl(ISchedulerViewInfo schedulerViewInfo, List<DateTime> visibleDates, List<DateTime> disabledDates, List<SchedulerAppointment> visibleAppointments, DateTime? selectedDate)
        {
            this.SchedulerViewInfo = schedulerViewInfo;
            this.VisibleDates = visibleDates;
            this.DisabledDates = disabledDates;
            this.timelineViewLayout = new TimelineViewLayout(schedulerViewInfo, visibleDates, disabledDates, visibleAppointments, selectedDate, this);
            this.headerView = new TimelineHeaderView(schedulerViewInfo, visibleDates, disabledDates, this.timelineViewLayout.TimeSlotCount);
            this.resourceHeaderView = new TimelineResourceHeaderView(schedulerViewInfo);
            // The three scroll views point at each other through HoriozontalScrollView and
            // VerticalScrollView. Each one's Scrolled handler moves the others, so the header and
            // resource header stay aligned with the time slots whichever of them is dragged.
            this.scrollView = new ScrollViewExt { SchedulerInfo = schedulerViewInfo, Orientation = ScrollOrientation.Both, Content = this.timelineViewLayout };
            this.headerScrollView = new ScrollViewExt { SchedulerInfo = schedulerViewInfo, Orientation = ScrollOrientation.Horizontal, HorizontalScrollBarVisibility = ScrollBarVisibility.Never, Content = this.headerView, HoriozontalScrollView = this.scrollView };
            this.resourceScrollView = new ScrollViewExt { SchedulerInfo = schedulerViewInfo, Orientation = ScrollOrientation.Vertical, VerticalScrollBarVisibility = ScrollBarVisibility.Never, Content = this.resourceHeaderView, VerticalScrollView = this.scrollView };
            this.scrollView.HoriozontalScrollView = this.headerScrollView;
            this.scrollView.VerticalScrollView = this.resourceScrollView;
            this.scrollView.Scrolled += this.OnScrollViewScrolled;
            this.headerScrollView.Scrolled += this.OnHeaderScrolled;
            this.resourceScrollView.Scrolled += this.OnResourceHeaderScrolled;
            this.Add(this.headerScrollView);
            this.Add(this.resourceScrollView);
            this.Add(this.scrollView);
            this.AddGestureListener(this);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the visible dates.
        /// </summary>
        public List<DateTime> VisibleDates { get; set; }

        /// <summary>
        /// Gets or sets the disabled dates.
        /// </summary>
        public List<DateTime> DisabledDates { get; set; }

        /// <summary>
        /// Gets or sets the scheduler's view information.
        /// </summary>
        public ISchedulerViewInfo SchedulerViewInfo { get; set; }

        /// <inheritdoc/>
        bool IGestureListener.IsRequiredSingleTapGestureRecognizerToFail => false;

        #endregion

        #region Interface Implementation

        /// <inheritdoc/>
        public void UpdateVisibleDatesChange(List<DateTime> visibleDates, bool isCurrentView = false)
        {
            // The same list instance means no change; a new list with the same dates is still
            // applied.
            if (this.VisibleDates == visibleDates)
            {
                return;
            }

            this.VisibleDates = visibleDates;
            this.headerView.UpdateVisibleDates(visibleDates);
            this.timelineViewLayout.UpdateVisibleDatesChange(visibleDates);
            // The header and the time slots take the new dates before measuring, since the
            // timeline's width depends on them.
            this.InvalidateMeasure();
        }

        /// <inheritdoc/>
        public void UpdateDisabledDatesChange(List<DateTime> disabledDates)
        {
            this.DisabledDates = disabledDates;
            this.headerView.UpdateDisabledDatesChange(disabledDates);
            this.timelineViewLayout.UpdateDisabledDatesChange(disabledDates);
        }

        /// <inheritdoc/>
        public void UpdateVisibleAppointments(List<SchedulerAppointment> appointments, bool isCurrentView = false)
        {
            this.timelineViewLayout.UpdateVisibleAppointments(appointments);
            this.InvalidateMeasure();
        }

        /// <summary>
        /// Selects a slot, or an appointment (returning whether it shows).
        /// </summary>
        bool INotifySchedulerLayout.UpdateSelection(DateTime? selectedDate, SchedulerAppointment? appointment, SchedulerResource? selectedResource)
        {
            if (appointment == null)
            {
                // Selecting a slot always returns false.
                this.timelineViewLayout.UpdateSelection(selectedDate);
                return false;
            }

            return this.timelineViewLayout.UpdateAppointmentSelection(appointment, selectedResource);
        }

        /// <summary>
        /// Selects the slot or appointment at a point of the time slots.
        /// </summary>
        void INotifySchedulerLayout.UpdateSelection(Point tapPoint, bool isTapped, int tapCount, bool isAllday)
        {
            this.timelineViewLayout.OnInteractionEvent(tapPoint, isTapped, tapCount);
        }

        /// <summary>
        /// Draws today and the current time again.
        /// </summary>
        void INotifySchedulerLayout.UpdateTodayTimer()
        {
            this.headerView.InvalidateDrawable();
            this.timelineViewLayout.UpdateCurrentTimeIndicator();
        }

        /// <summary>
        /// Measures the header again after its height changed, else draws it again.
        /// </summary>
        void INotifySchedulerLayout.UpdateViewHeader(bool isHeightChange)
        {
            if (isHeightChange)
            {
                this.InvalidateMeasure();
            }
            else
            {
                this.headerView.InvalidateDrawable();
            }
        }

        /// <inheritdoc/>
        void INotifySchedulerLayout.InvalidateAppointmentsDraw()
        {
            this.timelineViewLayout.InvalidateAppointmentsDraw();
        }

        /// <summary>
        /// Draws the header, the resource header and the time slots again.
        /// </summary>
        void INotifySchedulerLayout.InvalidateDrawView(string? propertyName)
        {
            this.headerView.InvalidateDrawable();
            this.resourceHeaderView.InvalidateDrawable();
            this.timelineViewLayout.InvalidateDrawView();
        }

        /// <summary>
        /// Lays the view out again: the time regions, the rows and the resource header.
        /// </summary>
        void INotifySchedulerLayout.InvalidateLayout()
        {
            this.timelineViewLayout.InvalidateLayout();
            this.resourceHeaderView.InvalidateMeasure();
            this.InvalidateMeasure();
        }

        /// <inheritdoc/>
        void INotifySchedulerLayout.UpdateTodayStyleChange()
        {
            this.headerView.InvalidateDrawable();
        }

        /// <inheritdoc/>
        void INotifySchedulerLayout.UpdateLayoutInteraction(bool showBusyIndicator)
        {
            // Interaction is turned off while the busy indicator shows.
            this.IsEnabled = !showBusyIndicator;
            this.timelineViewLayout.UpdateLayoutInteraction(showBusyIndicator);
        }

        /// <inheritdoc/>
        public void RemoveHandler()
        {
            // Detaches the scroll handlers added in the constructor, and those of the time slots.
            this.scrollView.Scrolled -= this.OnScrollViewScrolled;
            this.headerScrollView.Scrolled -= this.OnHeaderScrolled;
            this.resourceScrollView.Scrolled -= this.OnResourceHeaderScrolled;
            this.timelineViewLayout.RemoveHandler();
        }

        /// <summary>
        /// Moves the selection a slot along the time axis (a day in TimelineMonth; mirrored right to left) past the slots that can't be selected,
        /// or to the previous or next resource; past the visible dates the scheduler moves to the previous or next dates first.
        /// </summary>
        void INotifySchedulerLayout.OnKeyDown(KeyEventArgs args, DateTime selectedDate, bool isAfterSwipe, SchedulerResource? schedulerResource)
        {
            SchedulerTimelineView timelineView = this.SchedulerViewInfo.TimelineView;
            List<SchedulerResource> resources = this.SchedulerViewInfo.SchedulerResources;
            bool isMonth = this.SchedulerViewInfo.View == SchedulerView.TimelineMonth;
            double timeInterval = SchedulerViewHelper.GetTimeInterval(timelineView);
            int direction = args.Key == KeyboardKey.Right ? 1 : args.Key == KeyboardKey.Left ? -1 : 0;
            // In right to left layouts the time axis runs from the right, so Left and Right swap.
            direction = this.SchedulerViewInfo.IsRTLLayout ? -direction : direction;
            DateTime date = selectedDate;
            if (!isAfterSwipe)
            {
                int resourceIndex = ResourceViewHelper.GetResourceIndex(resources, this.SchedulerViewInfo.ResourceView.SelectedResourceId);
                if (direction == 0)
                {
                    // Down moves to the next resource, any other key to the previous one. Without
                    // a resource view, or past the first or last resource, the key is left
                    // unhandled.
                    resourceIndex += args.Key == KeyboardKey.Down ? 1 : -1;
                    if (!ResourceViewHelper.CanShowResourceView(this.SchedulerViewInfo) || resourceIndex < 0 || resourceIndex >= resources.Count)
                    {
                        return;
                    }
                }

                // A negative index means no resource is selected.
                schedulerResource = resourceIndex < 0 ? null : resources[resourceIndex];
                // Snaps the selected time down to its slot's start, counted from StartHour; times
                // before StartHour go to the first slot. For example, with StartHour 9 and a 30
                // minute interval, 10:45 gives floor(105 / 30) = 3, so the date becomes 10:30. In
                // TimelineMonth the slot is the whole day.
                double slot = isMonth ? 0 : Math.Max(0, Math.Floor(((date.TimeOfDay.TotalHours - timelineView.StartHour) * 60) / timeInterval));
                date = date.Date.AddHours(timelineView.StartHour).AddMinutes(slot * timeInterval);
            }

            // Bounds the search to one pass over every visible slot, so a view with no selectable
            // slot stops instead of looping.
            for (int step = 0; step <= this.VisibleDates.Count * this.timelineViewLayout.TimeSlotCount; step++)
            {
                // On step 0, Up, Down and the call after a swipe test the given slot itself; Left
                // and Right move off the current slot first.
                if (step > 0 || (!isAfterSwipe && direction != 0))
                {
                    date = this.GetNextSlot(date, direction, timeInterval);
                }

                // Past the first or last visible date, the scheduler is asked to show the other
                // dates with this date and resource.
                if (date.Date < this.VisibleDates[0].Date || date.Date > this.VisibleDates[this.VisibleDates.Count - 1].Date)
                {
                    this.SchedulerViewInfo.SwipeOnKeyNavigation(args, date, schedulerResource);
                    return;
                }

                // The visible dates can skip days within their range, so the date must be in the
                // list. The time region test covers the whole slot, from the date to one interval
                // later.
                if (this.VisibleDates.Contains(date.Date) && SelectionHelper.CanSelectTimeSlot(date, this.DisabledDates, this.SchedulerViewInfo.MinimumDateTime, this.SchedulerViewInfo.MaximumDateTime, this.SchedulerViewInfo.View, timelineView)
                    && !TimeRegionHelper.IsInteractionWithinTimeRegion(this.timelineViewLayout.GetVisibleTimeRegions(), date, date.AddMinutes(timeInterval), schedulerResource))
                {
                    args.Handled = true;
                    this.SchedulerViewInfo.TriggerSchedulerInteractionEvent(false, 0, date, SchedulerElement.SchedulerCell, selectedResource: schedulerResource, cellState: true);
                    this.timelineViewLayout.UpdateSelection(date);
                    ((ITimelineScrollTo)this).ScrollTo(TimelineView.GetSlotRect(this.SchedulerViewInfo, this.VisibleDates, this.timelineViewLayout.TimeSlotCount, this.timelineViewLayout.TotalTimelineWidth, date, schedulerResource?.Id, this.timelineViewLayout.Height));
                    return;
                }

                // Up, Down and the call after a swipe test only one slot. If it can't be selected,
                // nothing is selected.
                if (direction == 0)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Scrolls while an appointment is dragged to an edge of the view port, or shows the previous or next dates when it is dragged past the first or last date.
        /// </summary>
        void INotifySchedulerLayout.UpdateScrollOnDrag(AutoScrollPosition autoScrollPosition)
        {
            DragDropSettings settings = this.SchedulerViewInfo.DragDropSettings;
            double x = this.scrollView.ScrollX;
            double y = this.scrollView.ScrollY;
            if (settings.AllowNavigation && (autoScrollPosition == AutoScrollPosition.LeftSwipe || autoScrollPosition == AutoScrollPosition.RightSwipe))
            {
                // In right to left layouts the earlier dates are at the right, so a left swipe
                // moves forward.
                if ((autoScrollPosition == AutoScrollPosition.LeftSwipe) != this.SchedulerViewInfo.IsRTLLayout)
                {
                    this.SchedulerViewInfo.Backward();
                }
                else
                {
                    this.SchedulerViewInfo.Forward();
                }
            }
            else if (settings.AllowScroll && autoScrollPosition != AutoScrollPosition.None)
            {
                // Each call scrolls 10 units toward the edge reached, so a drag held at an edge
                // keeps scrolling.
                x += autoScrollPosition == AutoScrollPosition.Left ? -10 : autoScrollPosition == AutoScrollPosition.Right ? 10 : 0;
                y += autoScrollPosition == AutoScrollPosition.Top ? -10 : autoScrollPosition == AutoScrollPosition.Bottom ? 10 : 0;
                this.scrollView.ScrollToAsync(x, y, false);
            }
        }

        /// <summary>
        /// Gets the time and resource that a dragged appointment is over: its start moved by whole slots (its time within its slot kept) and the resource's row under the pointer.
        /// </summary>
        /// <param name="appViewRect">The appointment's rectangle in the time slots at the start of the drag.</param>
        /// <param name="dragStartPoint">The point of the press, in the time slots.</param>
        /// <param name="draggingPoint">The point of the pointer, in the view port horizontally and in the time slots vertically.</param>
        (DateTime, SchedulerResource?) INotifySchedulerLayout.GetPositionToDateTime(Rect appViewRect, Point dragStartPoint, Point draggingPoint)
        {
            SchedulerAppointment? appointment = this.SchedulerViewInfo.DragAndDropController.DraggingAppointment;
            SchedulerResource? resource = ResourceViewHelper.GetTimelineResource(this.SchedulerViewInfo, draggingPoint.Y);
            double slotWidth = this.timelineViewLayout.SlotWidth;
            double totalWidth = this.timelineViewLayout.TotalTimelineWidth;
            // The pointer is in view port coordinates, so adding ScrollX puts it in the time
            // slots. The move is rounded to whole slots. For example, with 50 wide slots, a 120
            // move gives round(2.4) = 2 slots, or 100.
            double offset = slotWidth > 0 ? Math.Round((draggingPoint.X + this.scrollView.ScrollX - dragStartPoint.X) / slotWidth) * slotWidth : 0;
            // Starts one unit inside the appointment's leading edge, which is the right edge in
            // right to left layouts. This makes the lookup hit the appointment's own slot, not the
            // one before it. The clamp keeps both lookups inside the time slots.
            double start = this.SchedulerViewInfo.IsRTLLayout ? appViewRect.Right - 1 : appViewRect.X + 1;
            DateTime? from = SelectionHelper.GetTimelineSelectedDateTime(Math.Clamp(start, 1, totalWidth - 1), 0, this.SchedulerViewInfo.TimelineView, this.timelineViewLayout.TimeSlotCount, this.VisibleDates, slotWidth, this.SchedulerViewInfo.IsRTLLayout);
            DateTime? to = SelectionHelper.GetTimelineSelectedDateTime(Math.Clamp(start + offset, 1, totalWidth - 1), 0, this.SchedulerViewInfo.TimelineView, this.timelineViewLayout.TimeSlotCount, this.VisibleDates, slotWidth, this.SchedulerViewInfo.IsRTLLayout);
            if (appointment == null || from == null || to == null)
            {
                // Without a dragged appointment or a slot under the points, the start stays as it
                // was, or falls back to the display date.
                return (appointment?.ActualStartTime ?? this.SchedulerViewInfo.DisplayDate, resource);
            }

            // Keeps the appointment's time within its slot. For example, a 10:10 start in the
            // 10:00 slot moved two 30 minute slots becomes 11:00 + 10 minutes = 11:10.
            return (to.Value + (appointment.ActualStartTime - from.Value), resource);
        }

        /// <summary>
        /// Gets the edge that a dragged appointment reaches: past the first or last date (a swipe to other dates), an edge of the view port (a scroll), or none.
        /// </summary>
        AutoScrollPosition INotifySchedulerLayout.GetAutoScrollPosition(AppointmentViewInfo appViewInfo, Point dragStartPoint, Point draggingPoint)
        {
            Rect rect = appViewInfo.AppointmentViewRect;
            double left = rect.Left + draggingPoint.X - dragStartPoint.X;
            double right = rect.Right + draggingPoint.X - dragStartPoint.X;
            double top = rect.Top + draggingPoint.Y - dragStartPoint.Y;
            double scrollX = this.scrollView.ScrollX;
            // The swipes are tested before the view port edges. An appointment dragged past the
            // first or last date changes the dates instead of scrolling. left and right are in the
            // view port, so adding ScrollX gives their place in the time slots.
            if (left + scrollX < 0)
            {
                return AutoScrollPosition.LeftSwipe;
            }
            else if (right + scrollX > this.timelineViewLayout.TotalTimelineWidth)
            {
                return AutoScrollPosition.RightSwipe;
            }
            else if (left < 0)
            {
                return AutoScrollPosition.Left;
            }
            else if (right > this.scrollView.Width)
            {
                return AutoScrollPosition.Right;
            }
            else if (top < this.scrollView.ScrollY)
            {
                return AutoScrollPosition.Top;
            }
            else if (draggingPoint.Y > this.scrollView.ScrollY + this.scrollView.Height)
            {
                return AutoScrollPosition.Bottom;
            }

            return AutoScrollPosition.None;
        }

        /// <inheritdoc/>
        void INotifyTimeSlotLayout.UpdateCurrentTimeIndicator()
        {
            this.timelineViewLayout.UpdateCurrentTimeIndicator();
        }

        /// <summary>
        /// Lays the slots out again after the hours or the interval changed.
        /// </summary>
        void INotifyTimeSlotLayout.UpdateTimeSlotCount(bool isViewChange)
        {
            this.timelineViewLayout.UpdateTimeSlotCount();
            // The header takes the slot count only after the layout has recomputed it.
            this.headerView.UpdateTimeSlotCount(this.timelineViewLayout.TimeSlotCount);
            this.InvalidateMeasure();
        }

        /// <inheritdoc/>
        void INotifyTimeSlotLayout.UpdateTimeRegions()
        {
            this.timelineViewLayout.UpdateTimeRegions();
        }

        /// <summary>
        /// Scrolls the time slots to a date and time (within the minimum and maximum dates) at the next arrange, or to the given offsets.
        /// </summary>
        void INotifyTimeSlotLayout.UpdateScrollPosition(DateTime? displayDate, double? scrollOffset, double? timelineVerticalOffset)
        {
            if (scrollOffset.HasValue || timelineVerticalOffset.HasValue)
            {
                // Given offsets win over a date; a missing one keeps the current offset.
                this.scrollView.ScrollToAsync(scrollOffset ?? this.scrollView.ScrollX, timelineVerticalOffset ?? this.scrollView.ScrollY, false);
                return;
            }

            // Scrolling to the date waits for the next arrange, since the timeline's width is only
            // known after measuring.
            this.scrollDate = SchedulerViewHelper.GetMoveToDateTime(displayDate ?? this.SchedulerViewInfo.DisplayDate, this.SchedulerViewInfo);
            this.InvalidateMeasure();
        }

        /// <summary>
        /// Keeps the time slots scrolling both ways.
        /// </summary>
        void INotifyTimeSlotLayout.UpdateScrollOrientation()
        {
            // The time slots always scroll both ways, whatever else is asked.
            this.scrollView.Orientation = ScrollOrientation.Both;
        }

        /// <summary>
        /// Scrolls the least that brings a rectangle of the time slots into view.
        /// </summary>
        void ITimelineScrollTo.ScrollTo(Rect bounds)
        {
            // Scrolls the least distance that shows the rectangle. For example, with a 300 wide
            // view port at 0 and bounds from 400 to 450, x = min(max(0, 150), 400) = 150. When the
            // rectangle is wider than the view port, its left edge wins.
            double x = Math.Min(Math.Max(this.scrollView.ScrollX, bounds.Right - this.scrollView.Width), bounds.Left);
            double y = Math.Min(Math.Max(this.scrollView.ScrollY, bounds.Bottom - this.scrollView.Height), bounds.Top);
            if (x != this.scrollView.ScrollX || y != this.scrollView.ScrollY)
            {
                this.scrollView.ScrollToAsync(x, y, false);
            }
        }

        /// <summary>
        /// Scrolls the least that brings a range of the rows into view.
        /// </summary>
        void IScrollYPosition.ScrollTo(double yPosition, double nodeHeight)
        {
            ((ITimelineScrollTo)this).ScrollTo(new Rect(this.scrollView.ScrollX, yPosition, 0, nodeHeight));
        }

        /// <inheritdoc/>
        void ITapGestureListener.OnTap(TapEventArgs e)
        {
            this.OnInteractionEvent(e.TapPoint, true, e.TapCount);
        }

        /// <inheritdoc/>
        void IDoubleTapGestureListener.OnDoubleTap(TapEventArgs e)
        {
            this.OnInteractionEvent(e.TapPoint, true, e.TapCount);
        }

        /// <inheritdoc/>
        void ILongPressGestureListener.OnLongPress(LongPressEventArgs e)
        {
            this.OnInteractionEvent(e.TouchPoint, false);
        }

        #endregion

        #region Internal Methods

        /// <inheritdoc/>
        internal override Size LayoutMeasure(double widthConstraint, double heightConstraint)
        {
            // Infinite constraints measure as zero.
            double width = double.IsFinite(widthConstraint) ? widthConstraint : 0;
            double height = double.IsFinite(heightConstraint) ? heightConstraint : 0;
            (double headerHeight, double resourceWidth) = this.GetHeaderSizes();
            // The view port size must reach the layout before measuring. This makes
            // TotalTimelineWidth current when it is passed to the header below.
            this.timelineViewLayout.UpdateViewPortSize(Math.Max(0, width - resourceWidth), Math.Max(0, height - headerHeight));
            this.scrollView.Measure(Math.Max(0, width - resourceWidth), Math.Max(0, height - headerHeight));
            this.headerView.UpdateTotalTimelineWidth(this.timelineViewLayout.TotalTimelineWidth);
            this.headerScrollView.Measure(Math.Max(0, width - resourceWidth), headerHeight);
            this.resourceScrollView.Measure(resourceWidth, Math.Max(0, height - headerHeight));
            return new Size(width, height);
        }

        /// <inheritdoc/>
        internal override Size LayoutArrangeChildren(Rect bounds)
        {
            (double headerHeight, double resourceWidth) = this.GetHeaderSizes();
            // In right to left layouts the resource header sits at the right, so the header and
            // time slots start at 0.
            double slotsX = this.SchedulerViewInfo.IsRTLLayout ? 0 : resourceWidth;
            this.headerScrollView.Arrange(new Rect(slotsX, 0, Math.Max(0, bounds.Width - resourceWidth), headerHeight));
            this.resourceScrollView.Arrange(new Rect(this.SchedulerViewInfo.IsRTLLayout ? bounds.Width - resourceWidth : 0, headerHeight, resourceWidth, Math.Max(0, bounds.Height - headerHeight)));
            this.scrollView.Arrange(new Rect(slotsX, headerHeight, Math.Max(0, bounds.Width - resourceWidth), Math.Max(0, bounds.Height - headerHeight)));
            // The header's visible range is given again because the view port width may have
            // changed.
            this.headerView.UpdateScrollOffset(this.scrollView.ScrollX, this.scrollView.Width);
            // The date is kept until the timeline has a width. In right to left layouts the offset
            // is measured from the right end. For example, with a total of 2000, a position of 500
            // and a 300 wide view port, it scrolls to 1200.
            if (this.scrollDate is DateTime date && this.timelineViewLayout.TotalTimelineWidth > 0)
            {
                this.scrollDate = null;
                double position = TimelineView.GetTimePosition(this.SchedulerViewInfo, this.VisibleDates, this.timelineViewLayout.TimeSlotCount, this.timelineViewLayout.TotalTimelineWidth, date);
                this.scrollView.ScrollToAsync(this.SchedulerViewInfo.IsRTLLayout ? this.timelineViewLayout.TotalTimelineWidth - position - this.scrollView.Width : position, this.scrollView.ScrollY, false);
            }

            return bounds.Size;
        }

        #endregion

        #region Protected Methods

        /// <inheritdoc/>
        protected override ILayoutManager CreateLayoutManager()
        {
            return new SchedulerLayoutManager(this);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Gets the height of the header (the day views' view header height) and the width of the resource header (none without resources).
        /// </summary>
        private (double HeaderHeight, double ResourceWidth) GetHeaderSizes()
        {
            return (SchedulerViewHelper.GetViewHeaderHeight(this.SchedulerViewInfo.View, this.SchedulerViewInfo.DaysView.ViewHeaderSettings.Height), ResourceViewHelper.CanShowResourceView(this.SchedulerViewInfo) ? ResourceHeaderWidth : 0);
        }

        /// <summary>
        /// Gets the start of the slot after (or before) a slot: the next day's first slot after a day's last, the previous day's last before its first; the next or previous day in TimelineMonth.
        /// </summary>
        private DateTime GetNextSlot(DateTime slot, int direction, double timeInterval)
        {
            if (this.SchedulerViewInfo.View == SchedulerView.TimelineMonth)
            {
                return slot.AddDays(direction);
            }

            // For example, with StartHour 9 and 16 slots of 30 minutes, the last slot starts at
            // 16:30. Moving on from it gives 17:00, which wraps to 9:00 the next day. Moving back
            // from 9:00 gives 16:30 the day before.
            DateTime firstSlot = slot.Date.AddHours(this.SchedulerViewInfo.TimelineView.StartHour);
            DateTime lastSlot = firstSlot.AddMinutes((this.timelineViewLayout.TimeSlotCount - 1) * timeInterval);
            DateTime next = slot.AddMinutes(direction * timeInterval);
            return next > lastSlot ? firstSlot.AddDays(1) : next < firstSlot ? lastSlot.AddDays(-1) : next;
        }

        /// <summary>
        /// Raises the tap, double tap or long press of a date in the header.
        /// </summary>
        private void OnInteractionEvent(Point interactionPoint, bool isTapped, int tapCount = 1)
        {
            Rect headerBounds = this.headerScrollView.Bounds;
            // Only points in the header are handled here.
            if (!headerBounds.Contains(interactionPoint))
            {
                return;
            }

            // Converts the point to the header's content: the header's X is removed (nonzero when
            // the resource header is at the left) and its scroll is added. Y is kept because the
            // header sits at the top.
            Point point = new Point(interactionPoint.X - headerBounds.X + this.headerScrollView.ScrollX, interactionPoint.Y);
            DateTime? date = SelectionHelper.GetTimelineSelectedDate(this.SchedulerViewInfo, this.VisibleDates, this.timelineViewLayout.TimeSlotCount, point, this.timelineViewLayout.TotalTimelineWidth);
            if (date != null && SelectionHelper.CanSelectViewHeader(date.Value, this.DisabledDates, this.SchedulerViewInfo.MinimumDateTime, this.SchedulerViewInfo.MaximumDateTime, this.SchedulerViewInfo.View))
            {
                this.SchedulerViewInfo.TriggerSchedulerInteractionEvent(isTapped, tapCount, date, SchedulerElement.ViewHeader);
            }
        }

        /// <summary>
        /// Keeps the header, the resource header and the slots' placement in step with the scroll of the time slots.
        /// </summary>
        private void OnScrollViewScrolled(object? sender, ScrolledEventArgs e)
        {
            this.timelineViewLayout.UpdateScrollOffset(e.ScrollX);
            this.headerView.UpdateScrollOffset(e.ScrollX, this.scrollView.Width);
            // The header scrolls only horizontally and the resource header only vertically.
            this.headerScrollView.ScrollToAsync(e.ScrollX, 0, false);
            this.resourceScrollView.ScrollToAsync(0, e.ScrollY, false);
        }

        /// <summary>
        /// Scrolls the time slots with the header.
        /// </summary>
        private void OnHeaderScrolled(object? sender, ScrolledEventArgs e)
        {
            this.scrollView.ScrollToAsync(e.ScrollX, this.scrollView.ScrollY, false);
        }

        /// <summary>
        /// Scrolls the time slots with the resource header.
        /// </summary>
        private void OnResourceHeaderScrolled(object? sender, ScrolledEventArgs e)
        {
            this.scrollView.ScrollToAsync(this.scrollView.ScrollX, e.ScrollY, false);
        }

        #endregion
    }
}
