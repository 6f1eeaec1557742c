using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Graphics.Internals;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// The Agenda view: the visible dates (a month) in a vertical list of weeks under the month's header, each with its header and a row of each day that has
    /// appointments (and of the display date, which shows "No events" when it has none). Taps on a row raise the day header's, the card's or the day's tap; the mouse highlights them.
    /// </summary>
    internal class AgendaViewControl : SfView, INotifySchedulerLayout, IAgendaScrollYPosition, ITapGestureListener, ITouchListener
    {
        #region Fields

        /// <summary>
        /// The agenda view information.
        /// </summary>
        private readonly IAgendaViewInfo agendaViewInfo;

        /// <summary>
        /// The scroll view of the weeks.
        /// </summary>
        private readonly ScrollView scrollView;

        /// <summary>
        /// The weeks, one below the other.
        /// </summary>
        private readonly VerticalStackLayout weeksLayout;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="AgendaViewControl"/> class.
        /// </summary>
        /// <param name="schedulerViewInfo">The scheduler's view information.</param>
        /// <param name="agendaViewInfo">The agenda view information.</param>
        /// <param name="visibleDates">The visible dates.</param>
        internal AgendaViewControl(ISchedulerViewInfo schedulerViewInfo, IAgendaViewInfo agendaViewInfo, List<DateTime> visibleDates)
        {
            this.SchedulerViewInfo = schedulerViewInfo;
            this.agendaViewInfo = agendaViewInfo;
            this.VisibleDates = visibleDates;
            // The hover highlight is drawn over the rows, not behind them.
            this.DrawingOrder = DrawingOrder.AboveContent;
            this.weeksLayout = new VerticalStackLayout();
            this.scrollView = new ScrollView { Content = this.weeksLayout };
            this.Add(this.scrollView);
            this.AddGestureListener(this);
            this.AddTouchListener(this);
            this.UpdateWeeks();
        }

        #endregion

        #region Properties

        /// <inheritdoc/>
        public List<DateTime> VisibleDates { get; private set; }

        /// <inheritdoc/>
        public ISchedulerViewInfo SchedulerViewInfo { get; }

        /// <summary>
        /// Gets the weeks shown.
        /// </summary>
        internal List<AgendaWeekViewLayout> Weeks => this.weeksLayout.Children.OfType<AgendaWeekViewLayout>().ToList();

        /// <summary>
        /// Gets the rectangle the mouse highlights (a day header or a card), in this view's coordinates, or null.
        /// </summary>
        internal Rect? HoverRect { get; private set; }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Builds the weeks again from the visible dates and appointments.
        /// </summary>
        internal void InvalidateLayout()
        {
            this.UpdateWeeks();
        }

        #endregion

        #region Interface Implementation

        /// <inheritdoc/>
        public void UpdateVisibleDatesChange(List<DateTime> visibleDates, bool isCurrentView = false)
        {
            this.VisibleDates = visibleDates;
            this.UpdateWeeks();
            // The old offset belongs to the weeks that were just replaced, so the view goes back
            // to the top without animation.
            this.scrollView.ScrollToAsync(0, 0, false);
        }

        /// <inheritdoc/>
        public void UpdateDisabledDatesChange(List<DateTime> disabledDates)
        {
        }

        /// <inheritdoc/>
        public void UpdateVisibleAppointments(List<SchedulerAppointment> appointments, bool isCurrentView = false)
        {
            this.UpdateWeeks();
        }

        /// <summary>
        /// Selects nothing: the agenda view shows no selection.
        /// </summary>
        public bool UpdateSelection(DateTime? selectedDate, SchedulerAppointment? appointment = null, SchedulerResource? selectedResource = null)
        {
            return false;
        }

        /// <summary>
        /// Selects nothing: the agenda view shows no selection.
        /// </summary>
        public void UpdateSelection(Point tapPoint, bool isTapped, int tapCount = 1, bool isAllday = false)
        {
        }

        /// <inheritdoc/>
        public void UpdateTodayTimer()
        {
            this.InvalidateDrawView();
        }

        /// <summary>
        /// Draws the rows again; the agenda view has no view header.
        /// </summary>
        public void UpdateViewHeader(bool isHeightChange)
        {
            this.InvalidateDrawView();
        }

        /// <inheritdoc/>
        public void InvalidateAppointmentsDraw()
        {
            this.InvalidateDrawView();
        }

        /// <inheritdoc/>
        public void InvalidateDrawView(string? propertyName = null)
        {
            // Each row draws itself, so both the weeks and every row are redrawn.
            foreach (AgendaWeekViewLayout week in this.Weeks)
            {
                week.InvalidateDrawable();
                week.DayViews.ForEach(dayView => dayView.InvalidateDrawable());
            }
        }

        /// <inheritdoc/>
        void INotifySchedulerLayout.InvalidateLayout()
        {
            this.UpdateWeeks();
        }

        /// <inheritdoc/>
        public void UpdateTodayStyleChange()
        {
            this.InvalidateDrawView();
        }

        /// <inheritdoc/>
        public void UpdateLayoutInteraction(bool showBusyIndicator)
        {
            // Taps and hovers are blocked while the busy indicator shows.
            this.IsEnabled = !showBusyIndicator;
        }

        /// <inheritdoc/>
        public void RemoveHandler()
        {
            this.weeksLayout.Clear();
        }

        /// <summary>
        /// Moves nothing: the agenda view has no selected slot.
        /// </summary>
        public void OnKeyDown(KeyEventArgs args, DateTime oldSelectedDate, bool isAfterSwipe, SchedulerResource? schedulerResource = null)
        {
        }

        /// <summary>
        /// Scrolls nothing: appointments are not dragged in the agenda view.
        /// </summary>
        public void UpdateScrollOnDrag(AutoScrollPosition autoScrollPosition)
        {
        }

        /// <summary>
        /// Gets the display date: appointments are not dragged in the agenda view.
        /// </summary>
        public (DateTime, SchedulerResource?) GetPositionToDateTime(Rect appViewRect, Point dragStartPoint, Point draggingPoint)
        {
            return (this.agendaViewInfo.DisplayDate, null);
        }

        /// <summary>
        /// Gets no edge: appointments are not dragged in the agenda view.
        /// </summary>
        public AutoScrollPosition GetAutoScrollPosition(AppointmentViewInfo appViewInfo, Point dragStartPoint, Point draggingPoint)
        {
            return AutoScrollPosition.None;
        }

        /// <summary>
        /// Scrolls a position of the weeks into view, unless it shows already.
        /// </summary>
        public void ScrollTo(double yPosition, double nodeHeight)
        {
            // Skips scrolling when the whole node already lies in the viewport. For example, with
            // ScrollY 200 and Height 500, a node at 300 with height 50 ends at 350, which is
            // within 700, so nothing scrolls.
            if (yPosition >= this.scrollView.ScrollY && yPosition + nodeHeight <= this.scrollView.ScrollY + this.scrollView.Height)
            {
                return;
            }

            this.scrollView.ScrollToAsync(0, yPosition, false);
        }

        /// <inheritdoc/>
        public Point GetStartPosition(AgendaWeekViewLayout weekLayout)
        {
            // X and Y are relative to the weeks' stack, the same coordinates that ScrollTo
            // compares with ScrollY.
            return new Point(weekLayout.X, weekLayout.Y);
        }

        /// <summary>
        /// Hands a tap to the row under it.
        /// </summary>
        void ITapGestureListener.OnTap(TapEventArgs e)
        {
            (AgendaAppointmentView dayView, Point point)? row = this.GetRow(e.TapPoint);
            // A tap outside every row is ignored.
            row?.dayView.OnInteractionEvent(row.Value.point, true, e.TapCount);
        }

        /// <summary>
        /// Highlights the day header or the card under the mouse.
        /// </summary>
        void ITouchListener.OnTouch(Syncfusion.Maui.Core.Internals.PointerEventArgs e)
        {
            // Only mouse moves and exits change the highlight; touch, pen and other actions leave
            // it as it is.
            if (e.PointerDeviceType != PointerDeviceType.Mouse || (e.Action != PointerActions.Moved && e.Action != PointerActions.Exited))
            {
                return;
            }

            (AgendaAppointmentView dayView, Point point)? row = e.Action == PointerActions.Moved ? this.GetRow(e.TouchPoint) : null;
            Rect? rect = row?.dayView.GetHoverRect(row.Value.point);
            // GetHoverRect works in the row's coordinates, so the rect is shifted back by the gap
            // between the touch point and the row point. For example, touch Y 100 with row point Y
            // 30 moves the rect down by 70.
            this.HoverRect = rect == null ? null : new Rect(rect.Value.X + e.TouchPoint.X - row!.Value.point.X, rect.Value.Y + e.TouchPoint.Y - row.Value.point.Y, rect.Value.Width, rect.Value.Height);
            this.InvalidateDrawable();
        }

        #endregion

        #region Protected Methods

        /// <inheritdoc/>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            if (this.HoverRect != null)
            {
                canvas.FillColor = this.agendaViewInfo.SchedulerHoverColor;
                canvas.FillRectangle(this.HoverRect.Value);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Makes the weeks of the visible dates: each week (by the first day of week) with the days that have appointments or are the display date; the first week shown opens with the month header.
        /// </summary>
        private void UpdateWeeks()
        {
            // The weeks are rebuilt from scratch every time; without clearing, rows would be
            // duplicated.
            this.weeksLayout.Clear();
            DateTime displayDate = this.agendaViewInfo.DisplayDate.Date;
            // Dates are grouped by their week start, so a week at the month's edge holds only its
            // visible dates. First() and Last() are then the first and last visible dates, not a
            // full week.
            foreach (IGrouping<DateTime, DateTime> week in this.VisibleDates.GroupBy(date => SchedulerDateTimeHelper.GetWeekStartDate(date, this.agendaViewInfo.FirstDayOfWeek).Date))
            {
                var days = new List<(DateTime Date, List<SchedulerAppointment> Appointments)>();
                foreach (DateTime date in week)
                {
                    // The descending sort puts all-day and spanned appointments before the others.
                    // Within each group, appointments follow their start time.
                    List<SchedulerAppointment> appointments = this.agendaViewInfo.GetVisibleAppointments(date, date).OrderByDescending(appointment => appointment.IsAllDay || appointment.IsSpanned).ThenBy(appointment => appointment.ActualStartTime).ToList();
                    // The display date keeps its row even without appointments, so it can show "No
                    // events".
                    if (appointments.Count > 0 || date.Date == displayDate)
                    {
                        days.Add((date, appointments));
                    }
                }

                // Weeks with no rows add nothing to the list.
                if (days.Count > 0)
                {
                    // The layout was cleared above, so only the first week added gets the month
                    // header. This is taken from the first visible date. VisibleDates is never
                    // empty here, because a week exists only if it has dates.
                    DateTime? month = this.weeksLayout.Count == 0 ? this.VisibleDates[0] : null;
                    this.weeksLayout.Add(new AgendaWeekViewLayout(this.agendaViewInfo, (week.First(), week.Last()), month, days, false, this.ScrollToNode, this.OnSemanticsNodeClick));
                }
            }
        }

        /// <summary>
        /// Gets the row under a point of this view, with the point in the row's coordinates.
        /// </summary>
        private (AgendaAppointmentView DayView, Point Point)? GetRow(Point point)
        {
            // Converts the point to the weeks' coordinates: remove the scroll view's offset and
            // add how far it has scrolled. For example, a tap at Y 100 with the scroll view at Y 0
            // and scrolled by 250 gives 350.
            double y = point.Y - this.scrollView.Y + this.scrollView.ScrollY;
            foreach (AgendaWeekViewLayout week in this.Weeks)
            {
                foreach (AgendaAppointmentView dayView in week.DayViews)
                {
                    double top = week.Y + dayView.Y;
                    if (y >= top && y < top + dayView.Height)
                    {
                        // Only Y is scrolled, so X needs just the scroll view's offset. The
                        // returned point is relative to the row's top.
                        return (dayView, new Point(point.X - this.scrollView.X, y - top));
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Brings a semantics node of a row into view.
        /// </summary>
        private void ScrollToNode(View dayView, SemanticsNode node)
        {
            if (dayView.Parent is AgendaWeekViewLayout week)
            {
                // The Y is in the weeks' coordinates: the week's top, plus the row's top, plus the
                // node's top.
                this.ScrollTo(this.GetStartPosition(week).Y + dayView.Y + node.Bounds.Top, node.Bounds.Height);
            }
        }

        /// <summary>
        /// Acts on a click of a row's semantics node as on a tap of it.
        /// </summary>
        private void OnSemanticsNodeClick(SemanticsNode node, View dayView)
        {
            ((AgendaAppointmentView)dayView).OnInteractionEvent(node.Bounds.Center, true);
        }

        #endregion
    }
}
