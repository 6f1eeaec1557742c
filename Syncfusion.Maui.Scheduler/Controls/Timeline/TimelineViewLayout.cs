using Microsoft.Maui.Layouts;
using Syncfusion.Maui.Core.Internals;
using PointerEventArgs = Syncfusion.Maui.Core.Internals.PointerEventArgs;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// The scrolled body of the timeline views: the time slots, the appointments in rows along the time axis (overlapping ones stacked, each resource's in its row),
    /// the selection, the mouse hover and the current time. Taps, double taps and long presses select slots and appointments, a held appointment is dragged,
    /// and keys go to the scheduler. The slots, the selection and the current time are three view ports wide, placed about the scroll offset.
    /// </summary>
    internal class TimelineViewLayout : SchedulerLayout, ITapGestureListener, IGestureListener, ILongPressGestureListener, IDoubleTapGestureListener, ITouchListener, IKeyboardListener
    {
        #region Fields

        /// <summary>
        /// The scheduler's view information.
        /// </summary>
        private readonly ISchedulerViewInfo schedulerViewInfo;

        /// <summary>
        /// Brings a rectangle of the time slots into view.
        /// </summary>
        private readonly ITimelineScrollTo scrollTo;

        /// <summary>
        /// The time slots.
        /// </summary>
        private readonly TimelineView timelineView;

        /// <summary>
        /// The appointments (the day views' appointment view, which lays them out in rows in the timeline views).
        /// </summary>
        private readonly DayAppointmentsView appointmentsView;

        /// <summary>
        /// The selection of a slot or an appointment.
        /// </summary>
        private readonly SelectionView selectionView;

        /// <summary>
        /// The mouse hover of a slot or an appointment.
        /// </summary>
        private readonly SchedulerMouseHoverView hoverView;

        /// <summary>
        /// The line of the current time.
        /// </summary>
        private readonly CurrentTimeIndicatorView currentTimeIndicatorView;

        /// <summary>
        /// The visible dates.
        /// </summary>
        private List<DateTime> visibleDates;

        /// <summary>
        /// The disabled dates.
        /// </summary>
        private List<DateTime> disabledDates;

        /// <summary>
        /// The visible appointments.
        /// </summary>
        private List<SchedulerAppointment> appointments;

        /// <summary>
        /// The visible special time regions (none in TimelineMonth).
        /// </summary>
        private List<SchedulerTimeRegion>? visibleTimeRegions;

        /// <summary>
        /// The number of time slots of a day.
        /// </summary>
        private int timeSlotCount;

        /// <summary>
        /// The width of the view port.
        /// </summary>
        private double viewPortWidth;

        /// <summary>
        /// The height of the view port.
        /// </summary>
        private double viewPortHeight;

        /// <summary>
        /// The horizontal scroll offset.
        /// </summary>
        private double scrollXOffset;

        /// <summary>
        /// The time of the last press, after which a held mouse drags an appointment.
        /// </summary>
        private DateTime? firstTouchTime;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TimelineViewLayout"/> class.
        /// </summary>
        /// <param name="schedulerViewInfo">The scheduler's view information.</param>
        /// <param name="visibleDates">The visible dates.</param>
        /// <param name="disabledDates">The disabled dates.</param>
        /// <param name="appointments">The visible appointments.</param>
        /// <param name="selectedDate">The selected date and time.</param>
        /// <param name="scrollTo">Brings a rectangle of the time slots into view.</param>
        internal TimelineViewLayout(ISchedulerViewInfo schedulerViewInfo, List<DateTime> visibleDates, List<DateTime> disabledDates, List<SchedulerAppointment> appointments, DateTime? selectedDate, ITimelineScrollTo scrollTo)
        {
            this.schedulerViewInfo = schedulerViewInfo;
            this.visibleDates = visibleDates;
            this.disabledDates = disabledDates;
            this.appointments = appointments;
            this.scrollTo = scrollTo;
            this.timeSlotCount = SchedulerViewHelper.GetHorizontalLinesCount(schedulerViewInfo.TimelineView, schedulerViewInfo.View);
            this.timelineView = new TimelineView(visibleDates, disabledDates, schedulerViewInfo, this.timeSlotCount);
            // The semantics callbacks scroll a node into view and act on it as a tap. The point is
            // taken one unit inside the node's top left corner, so the hit test lands inside its
            // bounds rather than on its edge.
            this.appointmentsView = new DayAppointmentsView(visibleDates, appointments, schedulerViewInfo, this.timeSlotCount, node => scrollTo.ScrollTo(node.Bounds), (node, isSlot) => this.OnInteractionEvent(new Point(node.Bounds.Left + 1, node.Bounds.Top + 1), true), this.timelineView.GetSemanticsNodes);
            // A selected date that is disabled or outside the minimum and maximum dates isn't
            // shown as selected.
            if (selectedDate != null && !SelectionHelper.CanSelectTimeSlot(selectedDate.Value, disabledDates, schedulerViewInfo.MinimumDateTime, schedulerViewInfo.MaximumDateTime, schedulerViewInfo.View, schedulerViewInfo.TimelineView))
            {
                selectedDate = null;
            }

            // The overlays don't take input, so taps and pointer moves reach this layout's
            // listeners.
            this.selectionView = new SelectionView(schedulerViewInfo, visibleDates, selectedDate, this.timeSlotCount) { InputTransparent = true };
            this.hoverView = new SchedulerMouseHoverView(schedulerViewInfo, visibleDates, this.timeSlotCount, false) { InputTransparent = true };
            this.currentTimeIndicatorView = new CurrentTimeIndicatorView(schedulerViewInfo, visibleDates, this.timeSlotCount) { InputTransparent = true };
            // Children are added in drawing order: the selection, hover and current time are drawn
            // over the slots and the appointments.
            this.Add(this.timelineView);
            this.Add(this.appointmentsView);
            this.Add(this.selectionView);
            this.Add(this.hoverView);
            this.Add(this.currentTimeIndicatorView);
            this.AddKeyboardListener(this);
            this.AddTouchListener(this);
            this.AddGestureListener(this);
            // This has to come after the time slots view exists, since the regions are handed to
            // it.
            this.UpdateVisibleTimeRegions();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the width of all time slots.
        /// </summary>
        internal double TotalTimelineWidth { get; private set; }

        /// <summary>
        /// Gets the width of a time slot (of a day in TimelineMonth).
        /// </summary>
        internal double SlotWidth => SchedulerViewHelper.GetTimeIntervalSize(this.schedulerViewInfo.TimelineView.TimeIntervalWidth, this.schedulerViewInfo.View, this.viewPortWidth, this.visibleDates.Count * this.timeSlotCount);

        /// <summary>
        /// Gets the number of time slots of a day.
        /// </summary>
        internal int TimeSlotCount => this.timeSlotCount;

        /// <inheritdoc/>
        bool IGestureListener.IsRequiredSingleTapGestureRecognizerToFail => false;

        /// <inheritdoc/>
        bool ITouchListener.IsTouchHandled => AppointmentsViewHelper.IsAppointmentDragging(this.schedulerViewInfo.DragAndDropController);

        #endregion

        #region Interface Implementation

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

        /// <summary>
        /// Acts on a long press: the event, and the drag of a pressed appointment.
        /// </summary>
        void ILongPressGestureListener.OnLongPress(LongPressEventArgs e)
        {
            // A long press raises the event without selecting anything, then lets the pressed
            // appointment be dragged.
            this.OnInteractionEvent(e.TouchPoint, false, 1);
            this.appointmentsView.EnableAppointmentDragging();
        }

        /// <summary>
        /// Drags a pressed appointment, and highlights the slot or appointment under the mouse.
        /// </summary>
        void ITouchListener.OnTouch(PointerEventArgs e)
        {
            // The drag is handled before the hover, so the check below sees whether a drag is
            // running.
            this.HandleDragDropOperation(e);
            // While dragging, or once the pointer leaves, the hover is cleared.
            if (AppointmentsViewHelper.IsAppointmentDragging(this.schedulerViewInfo.DragAndDropController) || e.Action == PointerActions.Exited)
            {
                this.hoverView.UpdateMouseHover();
            }
            else if (e.Action == PointerActions.Moved)
            {
                List<Rect>? rects = this.appointmentsView.GetSelectedAppointmentViewRect(e.TouchPoint, out SchedulerAppointment appointment, -1);
                SchedulerResource? resource = ResourceViewHelper.GetTimelineResource(this.schedulerViewInfo, e.TouchPoint.Y);
                DateTime? date = this.GetSelectedDateTime(e.TouchPoint, resource);
                // There is no hover over empty space or over a slot that can't be selected.
                if (rects == null && (date == null || !this.CanSelectTimeSlot(date.Value)))
                {
                    this.hoverView.UpdateMouseHover();
                }
                else
                {
                    this.hoverView.UpdateMouseHover(date, rects, false, appointment, resource?.Id);
                }
            }
        }

        /// <inheritdoc/>
        void IKeyboardListener.OnKeyDown(KeyEventArgs args)
        {
            this.schedulerViewInfo.ProcessKeyDown(args);
        }

        /// <inheritdoc/>
        void IKeyboardListener.OnKeyUp(KeyEventArgs args)
        {
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Gets the appointments in their rows: each one's extent along the time axis (left to right; whole days in TimelineMonth) and its row among those it overlaps,
        /// in each resource's row when the scheduler shows resources (resource -1 when not).
        /// </summary>
        internal static List<(SchedulerAppointment Appointment, int ResourceIndex, double Start, double End, int Row)> GetAppointmentRows(ISchedulerViewInfo schedulerViewInfo, List<DateTime> visibleDates, int timeSlotCount, List<SchedulerAppointment> appointments, double totalWidth)
        {
            var rows = new List<(SchedulerAppointment Appointment, int ResourceIndex, double Start, double End, int Row)>();
            bool isResourceView = ResourceViewHelper.CanShowResourceView(schedulerViewInfo);
            double timeInterval = SchedulerViewHelper.GetTimeInterval(schedulerViewInfo.TimelineView);
            // Without resources this runs once with index -1 and takes every appointment. With
            // resources it runs once for each resource, and rows are counted separately in each
            // one.
            for (int resourceIndex = isResourceView ? 0 : -1; resourceIndex < (isResourceView ? schedulerViewInfo.SchedulerResources.Count : 0); resourceIndex++)
            {
                object? resourceId = resourceIndex < 0 ? null : schedulerViewInfo.SchedulerResources[resourceIndex].Id;
                var segments = new List<(SchedulerAppointment Appointment, double Start, double End)>();
                foreach (SchedulerAppointment appointment in appointments)
                {
                    if (resourceIndex >= 0 && !ResourceViewHelper.IsResourceAppointment(appointment, resourceId))
                    {
                        continue;
                    }

                    DateTime start = appointment.ActualStartTime;
                    // An appointment with no length (or an end before its start) gets half a time
                    // interval, so it still has width and a row: with a 60 minute interval it
                    // spans 30 minutes.
                    DateTime end = appointment.ActualEndTime > start ? appointment.ActualEndTime : start.AddMinutes(timeInterval / 2);
                    if (schedulerViewInfo.View == SchedulerView.TimelineMonth)
                    {
                        start = start.Date;
                        // In TimelineMonth an appointment covers whole days: the start goes back
                        // to midnight and the end up to the next midnight, unless it already falls
                        // on one. An end at exactly midnight stays, so the appointment doesn't
                        // take the following day.
                        end = end == end.Date ? end : end.Date.AddDays(1);
                    }

                    double startPosition = TimelineView.GetTimePosition(schedulerViewInfo, visibleDates, timeSlotCount, totalWidth, start);
                    double endPosition = TimelineView.GetTimePosition(schedulerViewInfo, visibleDates, timeSlotCount, totalWidth, end);
                    // Segments of no width are dropped, so they take no row and add no height.
                    if (endPosition > startPosition)
                    {
                        segments.Add((appointment, startPosition, endPosition));
                    }
                }

                // Sort by start, and on equal starts put the longer one first, so it takes the
                // lower row and the shorter ones stack above it rather than beneath.
                segments.Sort((first, second) => first.Start != second.Start ? first.Start.CompareTo(second.Start) : second.End.CompareTo(first.End));
                var rowEnds = new List<double>();
                foreach ((SchedulerAppointment appointment, double start, double end) in segments)
                {
                    // A row is free for this appointment when its last end is at or before this
                    // start, so touching appointments share a row: 0–100 and 100–200 both go in
                    // row 0, while 0–100 and 50–150 take rows 0 and 1.
                    int row = AppointmentsViewHelper.PlaceInRow(rowEnds, end, rowEnd => rowEnd <= start);
                    rows.Add((appointment, resourceIndex, start, end, row));
                }
            }

            return rows;
        }

        /// <summary>
        /// Gets the rectangles of the appointments, a row of the timeline appointment height for each row they stack in (within their resources' rows); mirrored right to left.
        /// </summary>
        internal static List<(SchedulerAppointment Appointment, Rect Rect, SchedulerResource? Resource)> GetAppointmentRects(ISchedulerViewInfo schedulerViewInfo, List<DateTime> visibleDates, int timeSlotCount, List<SchedulerAppointment> appointments, double totalWidth)
        {
            double appointmentHeight = schedulerViewInfo.TimelineAppointmentHeight;
            double padding = SchedulerViewHelper.GetCellPadding(schedulerViewInfo.View);
            var rects = new List<(SchedulerAppointment Appointment, Rect Rect, SchedulerResource? Resource)>();
            foreach ((SchedulerAppointment appointment, int resourceIndex, double start, double end, int row) in GetAppointmentRows(schedulerViewInfo, visibleDates, timeSlotCount, appointments, totalWidth))
            {
                double rowHeight = 0;
                // The row's offset is added to the top of the appointment's resource row. Without
                // resources it is added to 0.
                double top = (row * appointmentHeight) + (resourceIndex < 0 ? 0 : ResourceViewHelper.GetTimelineResourceStartYPosition(schedulerViewInfo, resourceIndex, ref rowHeight));
                // Right to left mirrors the extent across the whole width. With a total of 1000,
                // an appointment at 100–300 starts at 700.
                double left = schedulerViewInfo.IsRTLLayout ? totalWidth - end : start;
                // Padding is taken off the width and the height, leaving a gap between
                // neighbouring and stacked appointments. The width is kept at 0 or more, so a
                // segment narrower than the padding doesn't get a negative width.
                rects.Add((appointment, new Rect(left, top, Math.Max(0, end - start - padding), appointmentHeight - padding), resourceIndex < 0 ? null : schedulerViewInfo.SchedulerResources[resourceIndex]));
            }

            return rects;
        }

        /// <summary>
        /// Updates the size of the view port.
        /// </summary>
        internal void UpdateViewPortSize(double width, double height)
        {
            this.viewPortWidth = width;
            this.viewPortHeight = height;
        }

        /// <summary>
        /// Updates the horizontal scroll offset and places the slots, the selection and the current time about it again.
        /// </summary>
        internal void UpdateScrollOffset(double scrollOffset)
        {
            // The offset is stored before arranging, since LayoutArrangeChildren places three
            // children about it.
            this.scrollXOffset = scrollOffset;
            this.timelineView.UpdateScrollOffset(scrollOffset);
            this.appointmentsView.UpdateScrollOffset(scrollOffset);
            this.selectionView.UpdateScrollOffset(scrollOffset);
            this.currentTimeIndicatorView.UpdateScrollOffset(scrollOffset);
            // Before the first layout there is no size to arrange in.
            if (this.Width > 0)
            {
                this.LayoutArrangeChildren(new Rect(0, 0, this.Width, this.Height));
                this.InvalidateDrawView();
            }
        }

        /// <summary>
        /// Updates the visible dates.
        /// </summary>
        internal void UpdateVisibleDatesChange(List<DateTime> visibleDates)
        {
            this.visibleDates = visibleDates;
            this.timelineView.UpdateVisibleDatesChange(visibleDates);
            this.appointmentsView.UpdateVisibleDatesChange(visibleDates);
            this.selectionView.UpdateVisibleDates(visibleDates);
            this.hoverView.UpdateVisibleDates(visibleDates);
            this.currentTimeIndicatorView.UpdateVisibleDates(visibleDates);
            this.UpdateVisibleTimeRegions();
            this.InvalidateMeasure();
        }

        /// <summary>
        /// Updates the disabled dates.
        /// </summary>
        internal void UpdateDisabledDatesChange(List<DateTime> disabledDates)
        {
            this.disabledDates = disabledDates;
            this.timelineView.UpdateDisabledDatesChange(disabledDates);
        }

        /// <summary>
        /// Updates the appointments, which may stack in other rows.
        /// </summary>
        internal void UpdateVisibleAppointments(List<SchedulerAppointment> appointments)
        {
            this.appointments = appointments;
            // The appointment selection is cleared, since its rectangles may no longer match the
            // new rows.
            this.selectionView.ClearAppointmentSelection();
            this.appointmentsView.UpdateVisibleAppointments(appointments);
            this.InvalidateMeasure();
        }

        /// <summary>
        /// Updates the number of time slots of a day after the hours or the interval changed.
        /// </summary>
        internal void UpdateTimeSlotCount()
        {
            // Every child draws by the slot count, so each one gets the new value.
            // InvalidateLayout then works out the time regions and the heights again.
            this.timeSlotCount = SchedulerViewHelper.GetHorizontalLinesCount(this.schedulerViewInfo.TimelineView, this.schedulerViewInfo.View);
            this.timelineView.UpdateTimeSlotCount(this.timeSlotCount);
            this.appointmentsView.UpdateTimeSlotCount(this.timeSlotCount);
            this.selectionView.UpdateTimeSlotCount(this.timeSlotCount);
            this.hoverView.UpdateTimeSlotCount(this.timeSlotCount);
            this.currentTimeIndicatorView.UpdateTimeSlotCount(this.timeSlotCount);
            this.InvalidateLayout();
        }

        /// <summary>
        /// Selects a slot, unless it can't be selected.
        /// </summary>
        internal void UpdateSelection(DateTime? selectedDate)
        {
            // A date that can't be selected clears the selection rather than keeping the old one.
            this.selectionView.UpdateSelection(selectedDate != null && this.CanSelectTimeSlot(selectedDate.Value) ? selectedDate : null);
        }

        /// <summary>
        /// Selects an appointment from code and brings it into view, when it shows.
        /// </summary>
        internal bool UpdateAppointmentSelection(SchedulerAppointment appointment, SchedulerResource? selectedResource)
        {
            if (!this.appointmentsView.CanSelectAppointment(appointment, out List<Rect>? rects, selectedResource))
            {
                return false;
            }

            // Selection from code raises the event as neither a tap nor a long press, with a tap
            // count of 0.
            this.schedulerViewInfo.TriggerSchedulerInteractionEvent(false, 0, null, SchedulerElement.Appointment, new List<object> { appointment }, selectedResource: selectedResource);
            this.ShowAppointmentSelection(appointment, rects!);
            // CanSelectAppointment returned true, so the rectangles are there. The first one is
            // brought into view.
            this.scrollTo.ScrollTo(rects![0]);
            return true;
        }

        /// <summary>
        /// Draws the current time again.
        /// </summary>
        internal void UpdateCurrentTimeIndicator()
        {
            this.currentTimeIndicatorView.UpdateCurrentTimeIndicator();
        }

        /// <summary>
        /// Works out the visible time regions again and draws them.
        /// </summary>
        internal void UpdateTimeRegions()
        {
            this.UpdateVisibleTimeRegions();
        }

        /// <summary>
        /// Gets the visible time regions.
        /// </summary>
        internal List<SchedulerTimeRegion>? GetVisibleTimeRegions()
        {
            return this.visibleTimeRegions;
        }

        /// <summary>
        /// Gets the time slot at a point (none in a blocked time region), in the resource's row.
        /// </summary>
        internal DateTime? GetSelectedDateTime(Point point, SchedulerResource? resource)
        {
            return SelectionHelper.GetTimelineSelectedDateTime(point.X, point.Y, this.schedulerViewInfo.TimelineView, this.timeSlotCount, this.visibleDates, this.SlotWidth, this.schedulerViewInfo.IsRTLLayout, this.visibleTimeRegions, resource);
        }

        /// <summary>
        /// Draws the appointments again.
        /// </summary>
        internal void InvalidateAppointmentsDraw()
        {
            this.appointmentsView.InvalidateViewMeasure();
        }

        /// <summary>
        /// Draws the slots, the selection and the current time again.
        /// </summary>
        internal void InvalidateDrawView()
        {
            this.timelineView.InvalidateDrawable();
            this.selectionView.InvalidateDrawable();
            this.hoverView.InvalidateDrawable();
            this.currentTimeIndicatorView.InvalidateDrawable();
        }

        /// <summary>
        /// Works out the time regions again and measures the layout again.
        /// </summary>
        internal void InvalidateLayout()
        {
            this.UpdateVisibleTimeRegions();
            this.appointmentsView.InvalidateViewMeasure();
            this.InvalidateMeasure();
        }

        /// <summary>
        /// Takes input, or not while the scheduler is busy.
        /// </summary>
        internal void UpdateLayoutInteraction(bool showBusyIndicator)
        {
            // No taps, presses or keys are taken while the scheduler is busy.
            this.IsEnabled = !showBusyIndicator;
        }

        /// <summary>
        /// Selects the slot or appointment at a point and raises the tap, double tap or long press: a slot that can't be selected does nothing.
        /// </summary>
        internal void OnInteractionEvent(Point interactionPoint, bool isTapped, int tapCount = 1)
        {
            // An appointment under the point wins over the slot beneath it.
            List<Rect>? rects = this.appointmentsView.GetSelectedAppointmentViewRect(interactionPoint, out SchedulerAppointment appointment, -1);
            SchedulerResource? resource = ResourceViewHelper.GetTimelineResource(this.schedulerViewInfo, interactionPoint.Y);
            DateTime? selectedDate = this.GetSelectedDateTime(interactionPoint, resource);
            if (rects != null)
            {
                this.schedulerViewInfo.TriggerSchedulerInteractionEvent(isTapped, tapCount, selectedDate, SchedulerElement.Appointment, new List<object> { appointment }, selectedResource: resource);
                // Only a tap or a double tap selects; a long press just raises the event.
                if (isTapped)
                {
                    this.ShowAppointmentSelection(appointment, rects);
                }

                return;
            }

            // A slot that can't be selected, or a slot during a drag, raises nothing.
            if (selectedDate == null || !this.CanSelectTimeSlot(selectedDate.Value) || AppointmentsViewHelper.IsAppointmentDragging(this.schedulerViewInfo.DragAndDropController))
            {
                return;
            }

            this.schedulerViewInfo.TriggerSchedulerInteractionEvent(isTapped, tapCount, selectedDate, SchedulerElement.SchedulerCell, selectedResource: resource);
            if (isTapped)
            {
                this.UpdateSelection(selectedDate);
            }
        }

        /// <summary>
        /// Releases the keyboard and the appointments' template views.
        /// </summary>
        internal void RemoveHandler()
        {
            // The appointment template views are removed along with the keyboard listener.
            this.RemoveKeyboardListener(this);
            this.appointmentsView.RemoveTemplateViews();
        }

        /// <inheritdoc/>
        internal override Size LayoutMeasure(double widthConstraint, double heightConstraint)
        {
            // Worked out before the resource heights, which place the appointments along this
            // width. For example, 7 dates of 24 slots, each 50 wide, give 8400.
            this.TotalTimelineWidth = this.visibleDates.Count * this.timeSlotCount * this.SlotWidth;
            // The height is the stacked appointment rows of each resource, so it changes whenever
            // the appointments, dates or slot width change.
            double height = this.UpdateResourceHeights();
            this.timelineView.UpdateTotalTimelineWidth(this.TotalTimelineWidth);
            this.selectionView.UpdateTotalTimelineWidth(this.TotalTimelineWidth);
            this.currentTimeIndicatorView.UpdateTotalDayViewWidth(this.TotalTimelineWidth);
            foreach (IView child in this.Children)
            {
                // The slots, the selection and the current time are measured at the view port
                // width. The appointments and the hover span the whole timeline.
                bool isPlacedAboutViewPort = child == this.timelineView || child == this.selectionView || child == this.currentTimeIndicatorView;
                child.Measure(isPlacedAboutViewPort ? SchedulerViewHelper.GetViewPortWidth(this.viewPortWidth) : this.TotalTimelineWidth, height);
            }

            return new Size(this.TotalTimelineWidth, height);
        }

        /// <inheritdoc/>
        internal override Size LayoutArrangeChildren(Rect bounds)
        {
            double childWidth = SchedulerViewHelper.GetViewPortWidth(this.viewPortWidth);
            // The three view port children start about the scroll offset, so they cover the
            // visible part of the timeline while scrolling.
            double startX = SchedulerViewHelper.GetViewPortStart(this.scrollXOffset, childWidth);
            foreach (IView child in this.Children)
            {
                bool isPlacedAboutViewPort = child == this.timelineView || child == this.selectionView || child == this.currentTimeIndicatorView;
                child.Arrange(isPlacedAboutViewPort ? new Rect(startX, 0, childWidth, bounds.Height) : new Rect(0, 0, this.TotalTimelineWidth, bounds.Height));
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
        /// Gets a value indicating whether a slot can be selected: not on a disabled date, and within the minimum and maximum dates.
        /// </summary>
        private bool CanSelectTimeSlot(DateTime date)
        {
            return SelectionHelper.CanSelectTimeSlot(date, this.disabledDates, this.schedulerViewInfo.MinimumDateTime, this.schedulerViewInfo.MaximumDateTime, this.schedulerViewInfo.View, this.schedulerViewInfo.TimelineView);
        }

        /// <summary>
        /// Draws the selection border around an appointment, in the selected appointment background or a darker shade of the appointment's own.
        /// </summary>
        private void ShowAppointmentSelection(SchedulerAppointment appointment, List<Rect> rects)
        {
            this.selectionView.UpdateSelection(null, rects, AppointmentsViewHelper.GetSelectionColor(this.schedulerViewInfo, appointment));
        }

        /// <summary>
        /// Works out the height of each resource's row (the rows its appointments stack in, at least the minimum row height or the view port's share of a visible resource)
        /// and hands them to the scheduler; without resources the rows of all appointments.
        /// </summary>
        /// <returns>The height of the time slots, at least the view port's.</returns>
        private double UpdateResourceHeights()
        {
            var rows = GetAppointmentRows(this.schedulerViewInfo, this.visibleDates, this.timeSlotCount, this.appointments, this.TotalTimelineWidth);
            double appointmentHeight = this.schedulerViewInfo.TimelineAppointmentHeight;
            if (!ResourceViewHelper.CanShowResourceView(this.schedulerViewInfo))
            {
                // Without resources the height is the number of stacked rows times the appointment
                // height, but never less than the view port. For example, a highest row of 2 at 50
                // gives 150. DefaultIfEmpty gives 0 when there are no appointments, so Max doesn't
                // throw.
                return Math.Max(this.viewPortHeight, rows.Select(row => (row.Row + 1) * appointmentHeight).DefaultIfEmpty(0).Max());
            }

            List<SchedulerResource> resources = this.schedulerViewInfo.SchedulerResources;
            SchedulerResourceView resourceView = this.schedulerViewInfo.ResourceView;
            // A VisibleResourceCount above 0 is capped at the number of resources. Otherwise every
            // resource shares the view port.
            int visibleCount = resourceView.VisibleResourceCount > 0 ? Math.Min(resourceView.VisibleResourceCount, resources.Count) : resources.Count;
            // Without a minimum row height, each visible resource gets an even share of the view
            // port: 600 high with 3 visible gives 200 each.
            double minimumHeight = resourceView.MinimumRowHeight > 0 ? resourceView.MinimumRowHeight : this.viewPortHeight / visibleCount;
            var heights = new Dictionary<object, double>();
            var counts = new Dictionary<object, int>();
            for (int index = 0; index < resources.Count; index++)
            {
                // The lambda reads the loop index, but Max runs at once, so each resource counts
                // only its own rows. A resource with no appointments counts 0 and still gets the
                // minimum height.
                counts[resources[index].Id] = rows.Where(row => row.ResourceIndex == index).Select(row => row.Row + 1).DefaultIfEmpty(0).Max();
                heights[resources[index].Id] = Math.Max(minimumHeight, counts[resources[index].Id] * appointmentHeight);
            }

            this.schedulerViewInfo.UpdateResourceHeightInfo(heights, counts, false);
            // The returned height is the sum of the resource rows, at least the view port's.
            return Math.Max(this.viewPortHeight, heights.Values.Sum());
        }

        /// <summary>
        /// Works out the visible time regions of the timeline settings (none in TimelineMonth) and hands them to the slots.
        /// </summary>
        private void UpdateVisibleTimeRegions()
        {
            // TimelineMonth has no time regions; slots there are whole days.
            this.visibleTimeRegions = this.schedulerViewInfo.View == SchedulerView.TimelineMonth ? null : TimeRegionHelper.GetVisbleTimeRegions(this.schedulerViewInfo.TimelineView, this.visibleDates, this.schedulerViewInfo.FirstDayOfWeek, true);
            this.timelineView.UpdateVisibleTimeRegions(this.visibleTimeRegions);
        }

        /// <summary>
        /// Hands the pointer to the appointments: a press notes the appointment under it, a move drags it once held (a touch after a long press, a mouse after the hold time),
        /// a release drops it.
        /// </summary>
        private void HandleDragDropOperation(PointerEventArgs e)
        {
            switch (e.Action)
            {
                case PointerActions.Pressed:
                    // The press time starts the hold a mouse needs before it drags.
                    this.firstTouchTime = DateTime.Now;
                    this.appointmentsView.OnTouch(e.TouchPoint, Point.Zero, GestureStatus.Started);
                    break;
                case PointerActions.Moved:
                    // A touch drags at once, because a long press has already enabled dragging. A
                    // mouse drags only after the hold time since its press. A mouse move with no
                    // press has no press time and never drags.
                    if (e.PointerDeviceType == PointerDeviceType.Touch || (this.firstTouchTime.HasValue && (DateTime.Now - this.firstTouchTime.Value).TotalMilliseconds > SchedulerDateTimeHelper.GetDragDropHoldTimeMilliseconds()))
                    {
                        this.appointmentsView.OnTouch(e.TouchPoint, e.TouchPoint, GestureStatus.Running);
                    }

                    break;
                case PointerActions.Released:
                    // The press time is cleared, so later mouse moves without a press only hover
                    // and don't drag.
                    this.firstTouchTime = null;
                    this.appointmentsView.OnTouch(e.TouchPoint, e.TouchPoint, GestureStatus.Completed);
                    break;
            }
        }

        #endregion
    }
}
