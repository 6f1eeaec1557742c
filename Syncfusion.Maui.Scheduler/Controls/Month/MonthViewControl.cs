using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using PointerEventArgs = Syncfusion.Maui.Core.Internals.PointerEventArgs;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// The Month view: the view header of the days of the week above the weeks of the visible dates, whose cells show their day numbers and appointments,
    /// the selected cell or appointment and the mouse hover. Taps, double taps and long presses on a cell, its day number, its "+N", an appointment or the view header
    /// raise the scheduler's events; swipes and keys move to the next or previous month.
    /// </summary>
    internal class MonthViewControl : SfView, INotifySchedulerLayout, INotifyMonthLayout, ITapGestureListener, IDoubleTapGestureListener, ILongPressGestureListener, ITouchListener, IKeyboardListener
    {
        #region Fields

        /// <summary>
        /// The distance a touch moves along the navigation direction to swipe to the next or previous month.
        /// </summary>
        private const double SwipeDistance = 50;

        /// <summary>
        /// The view header of the days of the week.
        /// </summary>
        private readonly MonthViewHeader viewHeader;

        /// <summary>
        /// The cells.
        /// </summary>
        private readonly MonthView monthView;

        /// <summary>
        /// The appointments in the cells.
        /// </summary>
        private readonly MonthAppointmentsView appointmentsView;

        /// <summary>
        /// Draws the selected cell or appointment.
        /// </summary>
        private readonly SelectionView selectionView;

        /// <summary>
        /// Draws the mouse hover of a cell, its day number or an appointment.
        /// </summary>
        private readonly SchedulerMouseHoverView hoverView;

        /// <summary>
        /// The visible appointments.
        /// </summary>
        private List<SchedulerAppointment> visibleAppointments;

        /// <summary>
        /// Where the touch that may swipe went down, or null.
        /// </summary>
        private Point? swipeStartPoint;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MonthViewControl"/> class.
        /// </summary>
        /// <param name="schedulerViewInfo">The scheduler's view information.</param>
        /// <param name="visibleDates">The visible dates.</param>
        /// <param name="disabledDates">The disabled dates.</param>
        /// <param name="visibleAppointments">The visible appointments.</param>
        /// <param name="selectedDate">The selected date.</param>
        internal MonthViewControl(ISchedulerViewInfo schedulerViewInfo, List<DateTime> visibleDates, List<DateTime> disabledDates, List<SchedulerAppointment> visibleAppointments, DateTime? selectedDate)
        {
            this.SchedulerViewInfo = schedulerViewInfo;
            this.VisibleDates = visibleDates;
            this.DisabledDates = disabledDates;
            this.visibleAppointments = visibleAppointments;
            this.viewHeader = new MonthViewHeader(schedulerViewInfo, visibleDates);
            this.monthView = new MonthView(schedulerViewInfo, visibleDates, disabledDates);
            // The appointment, selection and hover layers take no input, so taps, presses and
            // pointer moves go to this control's listeners and are hit-tested here against the
            // cells.
            this.appointmentsView = new MonthAppointmentsView(schedulerViewInfo, this, visibleDates, visibleAppointments) { InputTransparent = true };
            // Only a date that can be selected starts out selected, and only its date part is
            // kept. A hidden, disabled or out-of-range date starts with no selection.
            this.selectionView = new SelectionView(schedulerViewInfo, visibleDates, this.CanSelect(selectedDate) ? selectedDate!.Value.Date : null) { InputTransparent = true };
            this.hoverView = new SchedulerMouseHoverView(schedulerViewInfo, visibleDates, 0, false) { InputTransparent = true };
            // The order children are added sets the drawing order. The cells draw over the
            // header's row, then the appointments, then the selection, and the hover on top.
            this.Add(this.viewHeader);
            this.Add(this.monthView);
            this.Add(this.appointmentsView);
            this.Add(this.selectionView);
            this.Add(this.hoverView);
            this.AddGestureListener(this);
            this.AddTouchListener(this);
            this.AddKeyboardListener(this);
        }

        #endregion

        #region Properties

        /// <inheritdoc/>
        public List<DateTime> VisibleDates { get; private set; }

        /// <summary>
        /// Gets the disabled dates.
        /// </summary>
        public List<DateTime> DisabledDates { get; private set; }

        /// <inheritdoc/>
        public ISchedulerViewInfo SchedulerViewInfo { get; }

        /// <inheritdoc/>
        bool IGestureListener.IsRequiredSingleTapGestureRecognizerToFail => false;

        #endregion

        #region Interface Implementation

        /// <inheritdoc/>
        public void UpdateVisibleDatesChange(List<DateTime> visibleDates, bool isCurrentView = false)
        {
            this.VisibleDates = visibleDates;
            this.viewHeader.UpdateVisibleDates(visibleDates);
            this.monthView.UpdateVisibleDates(visibleDates);
            this.appointmentsView.UpdateVisibleDates(visibleDates);
            this.hoverView.UpdateVisibleDates(visibleDates);
            this.selectionView.UpdateVisibleDates(visibleDates);
            // New dates can drop the selected date or make it unselectable, so the selection is
            // worked out again; it clears when the date no longer qualifies.
            this.selectionView.UpdateSelection(this.CanSelect(this.SchedulerViewInfo.SelectedDate) ? this.SchedulerViewInfo.SelectedDate!.Value.Date : null);
            this.InvalidateMeasure();
        }

        /// <inheritdoc/>
        public void UpdateDisabledDatesChange(List<DateTime> disabledDates)
        {
            this.DisabledDates = disabledDates;
            this.monthView.UpdateDisabledDatesChange(disabledDates);
        }

        /// <inheritdoc/>
        public void UpdateVisibleAppointments(List<SchedulerAppointment> appointments, bool isCurrentView = false)
        {
            this.visibleAppointments = appointments;
            this.appointmentsView.UpdateVisibleAppointments(appointments);
            // The selected appointment's rectangles belong to the old layout, so its selection is
            // cleared rather than left on stale positions.
            this.selectionView.ClearAppointmentSelection();
        }

        /// <summary>
        /// Selects a date's cell, or an appointment shown as text.
        /// </summary>
        /// <returns>Whether the appointment shows.</returns>
        bool INotifySchedulerLayout.UpdateSelection(DateTime? selectedDate, SchedulerAppointment? appointment, SchedulerResource? selectedResource)
        {
            if (appointment == null)
            {
                this.selectionView.UpdateSelection(this.CanSelect(selectedDate) ? selectedDate!.Value.Date : null);
                return false;
            }

            List<Rect> rects = this.appointmentsView.GetAppointmentRects(appointment);
            // No rectangles means the appointment is not drawn as text, for example in indicator
            // mode or on a hidden date. The current selection then stays as it is.
            if (rects.Count == 0)
            {
                return false;
            }

            this.selectionView.UpdateSelection(null, rects, AppointmentsViewHelper.GetSelectionColor(this.SchedulerViewInfo, appointment));
            return true;
        }

        /// <summary>
        /// Selects nothing for a point: taps reach the Month view through its own listeners.
        /// </summary>
        void INotifySchedulerLayout.UpdateSelection(Point tapPoint, bool isTapped, int tapCount, bool isAllday)
        {
        }

        /// <summary>
        /// Draws the cells again, as the day may have changed.
        /// </summary>
        void INotifySchedulerLayout.UpdateTodayTimer()
        {
            this.monthView.InvalidateDrawable();
        }

        /// <summary>
        /// Lays the view header out again after its height changed, else draws it again.
        /// </summary>
        void INotifySchedulerLayout.UpdateViewHeader(bool isHeightChange)
        {
            if (isHeightChange)
            {
                this.InvalidateMeasure();
            }

            this.viewHeader.InvalidateDrawable();
        }

        /// <inheritdoc/>
        void INotifySchedulerLayout.InvalidateAppointmentsDraw()
        {
            this.appointmentsView.InvalidateDrawable();
        }

        /// <summary>
        /// Draws the view again, with the appointments laid out again (the dates that show may have changed).
        /// </summary>
        public void InvalidateDrawView(string? propertyName = null)
        {
            this.viewHeader.InvalidateDrawable();
            this.monthView.InvalidateDrawable();
            // The appointments are laid out again, not just redrawn, because a changed property
            // can move them between cells.
            this.appointmentsView.UpdateVisibleAppointments(this.visibleAppointments);
            this.selectionView.InvalidateDrawable();
        }

        /// <summary>
        /// Makes the cell template's views again and lays the view out again.
        /// </summary>
        void INotifySchedulerLayout.InvalidateLayout()
        {
            this.monthView.UpdateTemplateViews();
            this.InvalidateMeasure();
        }

        /// <inheritdoc/>
        void INotifySchedulerLayout.UpdateTodayStyleChange()
        {
            this.monthView.InvalidateDrawable();
        }

        /// <inheritdoc/>
        void INotifySchedulerLayout.UpdateLayoutInteraction(bool showBusyIndicator)
        {
            // While the busy indicator shows, the view takes no input.
            this.IsEnabled = !showBusyIndicator;
        }

        /// <summary>
        /// Removes the template views when the view goes.
        /// </summary>
        void INotifySchedulerLayout.RemoveHandler()
        {
            this.viewHeader.RemoveTemplateViews();
            this.monthView.RemoveTemplateViews();
        }

        /// <summary>
        /// Moves the selected cell a day left or right (mirrored right to left) or a week up or down; past the visible dates, to the next or previous month.
        /// </summary>
        void INotifySchedulerLayout.OnKeyDown(KeyEventArgs args, DateTime oldSelectedDate, bool isAfterSwipe, SchedulerResource? schedulerResource)
        {
            // After a swipe, the old date is already the target. Otherwise the key moves a day or
            // a week (7 days = 10080 minutes); null means the key does not navigate.
            DateTime? date = isAfterSwipe ? oldSelectedDate : KeyNavigationHelper.GetDaysKeyNavigationDate(this.SchedulerViewInfo, args, oldSelectedDate.Date, TimeSpan.FromDays(7).TotalMinutes, this.VisibleDates, null).date;
            if (date == null)
            {
                return;
            }

            // A date outside the visible dates goes to the scheduler to navigate; nothing is
            // selected here.
            if (!this.VisibleDates.Contains(date.Value.Date))
            {
                this.SchedulerViewInfo.SwipeOnKeyNavigation(args, date.Value.Date);
                return;
            }

            if (!this.CanSelect(date))
            {
                return;
            }

            // The key is marked handled only when the selection actually moves.
            args.Handled = true;
            // The cell interaction event is raised before the selection is drawn.
            this.SchedulerViewInfo.TriggerSchedulerInteractionEvent(false, 0, date.Value.Date, SchedulerElement.SchedulerCell, cellState: true);
            this.selectionView.UpdateSelection(date.Value.Date);
        }

        /// <summary>
        /// Scrolls nothing: appointments are not dragged in the Month view.
        /// </summary>
        void INotifySchedulerLayout.UpdateScrollOnDrag(AutoScrollPosition autoScrollPosition)
        {
        }

        /// <summary>
        /// Gets the display date: appointments are not dragged in the Month view.
        /// </summary>
        (DateTime, SchedulerResource?) INotifySchedulerLayout.GetPositionToDateTime(Rect appViewRect, Point dragStartPoint, Point draggingPoint)
        {
            return (this.SchedulerViewInfo.DisplayDate, null);
        }

        /// <summary>
        /// Gets no edge: appointments are not dragged in the Month view.
        /// </summary>
        AutoScrollPosition INotifySchedulerLayout.GetAutoScrollPosition(AppointmentViewInfo appViewInfo, Point dragStartPoint, Point draggingPoint)
        {
            return AutoScrollPosition.None;
        }

        /// <summary>
        /// Lays the appointments out again after they changed or after the display mode changed.
        /// </summary>
        void INotifyMonthLayout.UpdateAppointmentChange()
        {
            this.appointmentsView.UpdateVisibleAppointments(this.visibleAppointments);
            this.selectionView.ClearAppointmentSelection();
        }

        /// <inheritdoc/>
        public bool IsAppointmentIndicatorMode()
        {
            return this.SchedulerViewInfo.MonthView.AppointmentDisplayMode == SchedulerMonthAppointmentDisplayMode.Indicator;
        }

        /// <summary>
        /// Draws the indicators again.
        /// </summary>
        void INotifyMonthLayout.OnAppointmentIndicatorCountChanged()
        {
            this.appointmentsView.InvalidateDrawable();
        }

        /// <inheritdoc/>
        void INotifyMonthLayout.RemoveHorizontalViewHeaderTemplate()
        {
            this.viewHeader.RemoveTemplateViews();
        }

        /// <inheritdoc/>
        void INotifyMonthLayout.RemoveMonthCellTemplate()
        {
            this.monthView.RemoveTemplateViews();
        }

        /// <inheritdoc/>
        void INotifyMonthLayout.AddHorizontalViewHeaderTemplate()
        {
            this.viewHeader.AddTemplateViews();
            this.InvalidateMeasure();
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

        /// <summary>
        /// Swipes to the next or previous month when a touch moves far enough along the navigation direction; highlights what the mouse is over.
        /// </summary>
        void ITouchListener.OnTouch(PointerEventArgs e)
        {
            // Touch only swipes; hover applies to mouse-like pointers.
            if (e.PointerDeviceType == PointerDeviceType.Touch)
            {
                this.OnSwipe(e);
                return;
            }

            // The old hover is cleared on every pointer event, so leaving, pressing or moving onto
            // the header leaves no stale highlight.
            this.hoverView.UpdateMouseHover();
            this.hoverView.UpdateViewHeaderHover(-1, null, null, false, 0);
            // The point is made relative to the cells, which start below the header. A negative Y
            // is over the header, where nothing is hovered.
            Point point = new Point(e.TouchPoint.X, e.TouchPoint.Y - this.monthView.Y);
            if (e.Action != PointerActions.Moved || point.Y < 0)
            {
                return;
            }

            // Appointments can be hit only in text mode; indicators have no rectangles to hover.
            if (this.IsAppointmentTextMode() && this.appointmentsView.GetAppointment(point) is (SchedulerAppointment appointment, List<Rect> rects))
            {
                this.hoverView.UpdateMouseHover(null, rects, false, appointment, null);
                return;
            }

            DateTime? date = this.GetDate(point);
            if (!this.CanSelect(date))
            {
                return;
            }

            // The day-number area is highlighted only when SelectionHelper allows it for the
            // current highlight and view-navigation settings. Otherwise the whole cell is.
            if (MonthView.GetCellRect(this.SchedulerViewInfo, this.VisibleDates, date!.Value, this.monthView.Width, this.monthView.Height, true).Contains(point) && SelectionHelper.IsViewHeaderMouseHover(this.SchedulerViewInfo.CanHighlightView, this.SchedulerViewInfo.AllowViewNavigation, this.SchedulerViewInfo.AllowedViews, this.SchedulerViewInfo.View))
            {
                this.hoverView.UpdateViewHeaderHover((int)point.X, date, null, false, 0);
                return;
            }

            this.hoverView.UpdateMouseHover(date, null, false, null, null);
        }

        /// <inheritdoc/>
        void IKeyboardListener.OnKeyDown(KeyEventArgs args)
        {
            this.SchedulerViewInfo.ProcessKeyDown(args);
        }

        /// <inheritdoc/>
        void IKeyboardListener.OnKeyUp(KeyEventArgs args)
        {
        }

        #endregion

        #region Protected Methods

        /// <inheritdoc/>
        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            // Every child gets the full constraints; the real split between header and cells
            // happens in ArrangeContent.
            foreach (View child in this.Children)
            {
                child.Measure(widthConstraint, heightConstraint);
            }

            return new Size(widthConstraint, heightConstraint);
        }

        /// <summary>
        /// Arranges the view header at the top and the cells with their appointments, selection and hover below it.
        /// </summary>
        protected override Size ArrangeContent(Rect bounds)
        {
            // The header height is clamped to the bounds so the cells' height is never negative.
            // For example, bounds 30 high with a 40 header gives a 30 header and 0 for the cells.
            double headerHeight = Math.Min(bounds.Height, SchedulerViewHelper.GetViewHeaderHeight(SchedulerView.Month, this.SchedulerViewInfo.MonthView.ViewHeaderSettings.Height));
            this.viewHeader.Arrange(new Rect(0, 0, bounds.Width, headerHeight));
            Rect cells = new Rect(0, headerHeight, bounds.Width, bounds.Height - headerHeight);
            this.monthView.Arrange(cells);
            // All layers share the cells' rectangle, so one point relative to the month view hits
            // the same place in each of them.
            this.appointmentsView.Arrange(cells);
            this.selectionView.Arrange(cells);
            this.hoverView.Arrange(cells);
            return bounds.Size;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Acts on a tap, double tap or long press: on the view header; or on an appointment, a cell's "+N", its day number or the cell of a date that can be selected.
        /// </summary>
        private void OnInteractionEvent(Point interactionPoint, bool isTapped, int tapCount = 1)
        {
            // After arranging, monthView.Y is the header height, so this moves the point into cell
            // coordinates.
            Point point = new Point(interactionPoint.X, interactionPoint.Y - this.monthView.Y);
            if (point.Y < 0)
            {
                // Above the cells is the view header, which carries no date.
                this.SchedulerViewInfo.TriggerSchedulerInteractionEvent(isTapped, tapCount, null, SchedulerElement.ViewHeader);
                return;
            }

            // The date is taken first so that an appointment's event carries the date of the cell
            // it lies in.
            DateTime? date = this.GetDate(point);
            if (this.IsAppointmentTextMode() && this.appointmentsView.GetAppointment(point) is (SchedulerAppointment appointment, List<Rect> rects))
            {
                this.SchedulerViewInfo.TriggerSchedulerInteractionEvent(isTapped, tapCount, date, SchedulerElement.Appointment, new List<object> { appointment });
                // A long press raises the event but does not select the appointment.
                if (isTapped)
                {
                    this.selectionView.UpdateSelection(null, rects, AppointmentsViewHelper.GetSelectionColor(this.SchedulerViewInfo, appointment));
                }

                return;
            }

            // A hidden, disabled or out-of-range cell raises no event.
            if (!this.CanSelect(date))
            {
                return;
            }

            // The index is the date's position in the visible dates, which is how the appointment
            // layer addresses a cell.
            int index = this.VisibleDates.IndexOf(date!.Value);
            List<SchedulerAppointment> dayAppointments = this.appointmentsView.GetDayAppointments(index);
            // A cell with no appointments passes null, not an empty list.
            List<object>? appointments = dayAppointments.Count == 0 ? null : dayAppointments.Cast<object>().ToList();
            // The day number is checked before the "+N" and the cell, so a point on it raises the
            // view header element with the cell's date.
            if (MonthView.GetCellRect(this.SchedulerViewInfo, this.VisibleDates, date.Value, this.monthView.Width, this.monthView.Height, true).Contains(point))
            {
                this.SchedulerViewInfo.TriggerSchedulerInteractionEvent(isTapped, tapCount, date, SchedulerElement.ViewHeader, appointments);
                return;
            }

            // The "+N" area counts only in text mode and only when some appointments are hidden.
            if (this.IsAppointmentTextMode() && this.appointmentsView.GetMoreCount(index) > 0 && this.appointmentsView.GetMoreRect(index).Contains(point))
            {
                this.SchedulerViewInfo.TriggerSchedulerInteractionEvent(isTapped, tapCount, date, SchedulerElement.MoreAppointmentRegion, appointments);
                return;
            }

            this.SchedulerViewInfo.TriggerSchedulerInteractionEvent(isTapped, tapCount, date, SchedulerElement.SchedulerCell, appointments);
            // Only a tap moves the cell selection; a long press just raises the event.
            if (isTapped)
            {
                this.selectionView.UpdateSelection(date);
            }
        }

        /// <summary>
        /// Moves to the next month on a swipe left (right, right to left) or up, to the previous one on a swipe the other way, along the navigation direction.
        /// </summary>
        private void OnSwipe(PointerEventArgs e)
        {
            if (e.Action == PointerActions.Pressed)
            {
                // A new press always restarts the swipe, replacing any earlier start point.
                this.swipeStartPoint = e.TouchPoint;
                return;
            }

            if (this.swipeStartPoint is not Point start || (e.Action != PointerActions.Released && e.Action != PointerActions.Cancelled))
            {
                return;
            }

            // The start point is cleared before any checks, so a rejected or cancelled touch never
            // carries into the next one.
            this.swipeStartPoint = null;
            bool isVertical = this.SchedulerViewInfo.MonthView.NavigationDirection == SchedulerMonthNavigationDirection.Vertical;
            double distance = isVertical ? e.TouchPoint.Y - start.Y : e.TouchPoint.X - start.X;
            double across = isVertical ? e.TouchPoint.X - start.X : e.TouchPoint.Y - start.Y;
            // A swipe needs at least 50 along the direction and no more movement across it than
            // along it. For example, 60 along and 20 across swipes; 40 along does not; 60 along
            // and 70 across does not.
            if (e.Action == PointerActions.Cancelled || Math.Abs(distance) < SwipeDistance || Math.Abs(across) > Math.Abs(distance))
            {
                return;
            }

            // Moving left or up goes forward, except when horizontal and right to left, where it
            // is mirrored. For example, right to left with +80 along: (false) != (true) is true,
            // so it goes forward.
            if ((distance < 0) != (this.SchedulerViewInfo.IsRTLLayout && !isVertical))
            {
                this.SchedulerViewInfo.Forward();
            }
            else
            {
                this.SchedulerViewInfo.Backward();
            }
        }

        /// <summary>
        /// Gets the date of the cell at a point of the cells (mirrored right to left), or null at a hidden date.
        /// </summary>
        private DateTime? GetDate(Point point)
        {
            // Right to left, x is measured from the right edge so the columns map the same way as
            // left to right.
            double x = this.SchedulerViewInfo.IsRTLLayout ? this.monthView.Width - point.X : point.X;
            // x is clamped to Width - 1 so a point on the right edge still falls in the last
            // column. For example, at width 700, point.X 0 right to left gives x 700, which is
            // clamped to 699.
            return SelectionHelper.GetMonthViewSelectedDate(new Point(Math.Min(x, this.monthView.Width - 1), point.Y), this.SchedulerViewInfo.MonthView, false, this.VisibleDates, this.monthView.Width, this.monthView.Height);
        }

        /// <summary>
        /// Gets a value indicating whether a date's cell can be selected: shown, enabled, and within the minimum and maximum dates.
        /// </summary>
        private bool CanSelect(DateTime? date)
        {
            // A null date is never selectable.
            return date != null && SelectionHelper.CanSelectMonthCell(date.Value, this.VisibleDates, this.DisabledDates, this.SchedulerViewInfo.MinimumDateTime, this.SchedulerViewInfo.MaximumDateTime, this.SchedulerViewInfo.MonthView);
        }

        /// <summary>
        /// Gets a value indicating whether the cells show their appointments as text.
        /// </summary>
        private bool IsAppointmentTextMode()
        {
            return this.SchedulerViewInfo.MonthView.AppointmentDisplayMode == SchedulerMonthAppointmentDisplayMode.Text;
        }

        #endregion
    }
}
