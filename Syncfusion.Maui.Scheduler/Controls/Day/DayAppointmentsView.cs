using Syncfusion.Maui.Core;
using Syncfusion.Maui.Graphics.Internals;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Lays out and draws the timed appointments of the day views in their slots; appointments that overlap share the width of their day (or resource column).
    /// While the resource columns are wider than the view port, only the appointments of the columns about the view port are laid out. A held appointment is dragged.
    /// The timeline views show their appointments through it too, in rows along the time axis (<see cref="TimelineViewLayout.GetAppointmentRects"/>).
    /// </summary>
    internal class DayAppointmentsView : SfView
    {
        #region Fields

        /// <summary>
        /// The scheduler's view information.
        /// </summary>
        private readonly ISchedulerViewInfo schedulerViewInfo;

        /// <summary>
        /// The appointments with the rectangles they are drawn in (over the whole width of the columns) and their column's resource, in drawing order.
        /// </summary>
        private readonly List<(SchedulerAppointment Appointment, Rect Rect, SchedulerResource? Resource)> appointmentRects = new List<(SchedulerAppointment, Rect, SchedulerResource?)>();

        /// <summary>
        /// Acts on a click of an appointment's (false) or a time slot's (true) semantics node.
        /// </summary>
        private readonly Action<SemanticsNode, bool> onAppointmentSemanticsNodeClick;

        /// <summary>
        /// Gets the semantics nodes of the time slots.
        /// </summary>
        private readonly Func<double, double, List<SemanticsNode>?> getDayViewSemanticsNodes;

        /// <summary>
        /// Brings a semantics node into view.
        /// </summary>
        private readonly Action<SemanticsNode> scrollTo;

        /// <summary>
        /// The appointment pressed (it is dragged once held), with its rectangle, its resource and the point and time of the press.
        /// </summary>
        private (SchedulerAppointment Appointment, Rect Rect, SchedulerResource? Resource, Point Point, DateTime Time)? pressed;

        /// <summary>
        /// The horizontal scroll offset of the columns.
        /// </summary>
        private double scrollOffset;

        /// <summary>
        /// The template views of the appointments, in the order of <see cref="appointmentRects"/>.
        /// </summary>
        private readonly List<View> templateViews = new List<View>();

        /// <summary>
        /// The appointments the template views were made for, in the order of <see cref="templateViews"/>.
        /// </summary>
        private readonly List<SchedulerAppointment> templateAppointments = new List<SchedulerAppointment>();

        /// <summary>
        /// The visible dates.
        /// </summary>
        private List<DateTime>? visibleDates;

        /// <summary>
        /// The timed appointments.
        /// </summary>
        private List<SchedulerAppointment> appointments;

        /// <summary>
        /// The number of time slots of a day.
        /// </summary>
        private int timeSlotCount;

        /// <summary>
        /// The width of all columns, while they are wider than the view port.
        /// </summary>
        private double totalDayViewWidth;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DayAppointmentsView"/> class.
        /// </summary>
        /// <param name="visibleDates">The visible dates.</param>
        /// <param name="appointments">The timed appointments.</param>
        /// <param name="schedulerViewInfo">The scheduler's view information.</param>
        /// <param name="timeSlotCount">The number of time slots of a day.</param>
        /// <param name="scrollTo">Brings a semantics node into view.</param>
        /// <param name="onAppointmentSemanticsNodeClick">Acts on a click of an appointment's semantics node.</param>
        /// <param name="getDayViewSemanticsNodes">Gets the semantics nodes of the time slots.</param>
        internal DayAppointmentsView(List<DateTime>? visibleDates, List<SchedulerAppointment> appointments, ISchedulerViewInfo schedulerViewInfo, int timeSlotCount, Action<SemanticsNode> scrollTo, Action<SemanticsNode, bool> onAppointmentSemanticsNodeClick, Func<double, double, List<SemanticsNode>?> getDayViewSemanticsNodes)
        {
            this.visibleDates = visibleDates;
            this.appointments = appointments;
            this.schedulerViewInfo = schedulerViewInfo;
            this.timeSlotCount = timeSlotCount;
            this.scrollTo = scrollTo;
            this.onAppointmentSemanticsNodeClick = onAppointmentSemanticsNodeClick;
            this.getDayViewSemanticsNodes = getDayViewSemanticsNodes;
            this.DrawingOrder = DrawingOrder.BelowContent;
            // Laid out at zero size so that template views exist from the start; measure and
            // arrange lay the appointments out again at the real size.
            this.LayoutAppointments(0, 0);
            this.UpdateTemplateViews();
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Gets the rectangles of the appointment at a point, with the appointment.
        /// </summary>
        /// <param name="point">The point, in the coordinates of all the columns, as the rectangles are (the time slots' layout less the time ruler).</param>
        /// <param name="appointment">The appointment at the point, or null.</param>
        /// <param name="index">The index of a resource column to look in, or -1 for all.</param>
        /// <returns>The appointment's rectangles, or null when no appointment is at the point.</returns>
        internal List<Rect>? GetSelectedAppointmentViewRect(Point point, out SchedulerAppointment appointment, int index)
        {
            // Searched from the end: later rectangles are drawn over earlier ones, so the topmost
            // appointment at the point wins.
            for (int position = this.appointmentRects.Count - 1; position >= 0; position--)
            {
                if (this.appointmentRects[position].Rect.Contains(point))
                {
                    appointment = this.appointmentRects[position].Appointment;
                    return new List<Rect> { this.appointmentRects[position].Rect };
                }
            }

            // With no appointment here the out value is null although its type is not nullable;
            // callers go by the null return.
            appointment = null!;
            return null;
        }

        /// <summary>
        /// Gets the rectangles of an appointment, when it shows.
        /// </summary>
        /// <returns>Whether the appointment shows.</returns>
        internal bool CanSelectAppointment(SchedulerAppointment appointment, out List<Rect>? rects, SchedulerResource? selectedResource = null, int dateIndex = -1)
        {
            // One rectangle for each column the appointment shows in.
            rects = this.appointmentRects.Where(entry => AppointmentsViewHelper.IsSameAppointment(entry.Appointment, appointment)).Select(entry => entry.Rect).ToList();
            if (rects.Count == 0)
            {
                rects = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets how far into its time slot a vertical position lies.
        /// </summary>
        internal double CalculatePressedTimeSlotPosition(double yPosition)
        {
            float slotHeight = this.GetTimeSlotHeight(this.Height);
            // Slots 50 high and a y of 130 give floor(2.6) = 2, so the position is 30 into the
            // slot. A zero slot height gives 0 rather than dividing by zero.
            return slotHeight > 0 ? yPosition - (Math.Floor(yPosition / slotHeight) * slotHeight) : 0;
        }

        /// <summary>
        /// Follows the pointer of an appointment drag (in the coordinates of all the columns): a press notes the appointment under it, a move after the hold time
        /// (or after a long press) drags it, a release drops it. The point in the scheduler's coordinates is not needed: the drag works out its own.
        /// </summary>
        internal void OnTouch(Point location, Point newLocation, GestureStatus status)
        {
            DragAndDropController controller = this.schedulerViewInfo.DragAndDropController;
            switch (status)
            {
                case GestureStatus.Started:
                    List<Rect>? rects = this.GetSelectedAppointmentViewRect(location, out SchedulerAppointment appointment, -1);
                    // The rectangle and resource come from the entry under the press itself, since
                    // the appointment can have one entry per column.
                    var entry = this.appointmentRects.LastOrDefault(item => item.Appointment == appointment && item.Rect.Contains(location));
                    // When no appointment is under the press, there is nothing to drag.
                    this.pressed = rects == null ? null : (appointment, entry.Rect, entry.Resource, location, DateTime.Now);
                    break;
                case GestureStatus.Running:
                    if (!AppointmentsViewHelper.IsAppointmentDragging(controller))
                    {
                        // A move within the hold time pans the view: the press no longer drags.
                        if (this.pressed == null || (DateTime.Now - this.pressed.Value.Time).TotalMilliseconds < SchedulerDateTimeHelper.GetDragDropHoldTimeMilliseconds())
                        {
                            this.pressed = null;
                            return;
                        }

                        // Past the hold time, the first move starts the drag, and that same move
                        // is then passed on to it below.
                        this.EnableAppointmentDragging();
                    }

                    if (AppointmentsViewHelper.IsAppointmentDragging(controller))
                    {
                        controller.Drag(this.schedulerViewInfo, location, this.scrollOffset);
                    }

                    break;
                case GestureStatus.Completed:
                    // Cleared on every release, so the next press starts afresh whether or not a
                    // drag ran.
                    this.pressed = null;
                    if (AppointmentsViewHelper.IsAppointmentDragging(controller))
                    {
                        controller.Drop(this.schedulerViewInfo, location, this.scrollOffset);
                    }

                    break;
            }
        }

        /// <summary>
        /// Starts dragging the pressed appointment, once held (a long press, or a mouse button held).
        /// </summary>
        internal void EnableAppointmentDragging()
        {
            // Skipped while a drag runs, so a long press after a move has already started the drag
            // does not start it again.
            if (this.pressed != null && !AppointmentsViewHelper.IsAppointmentDragging(this.schedulerViewInfo.DragAndDropController))
            {
                var (appointment, rect, resource, point, _) = this.pressed.Value;
                this.schedulerViewInfo.DragAndDropController.StartDrag(this.schedulerViewInfo, this, appointment, rect, point, resource);
            }
        }

        /// <summary>
        /// Updates the timed appointments.
        /// </summary>
        internal void UpdateVisibleAppointments(List<SchedulerAppointment> appointments)
        {
            this.appointments = appointments;
            this.InvalidateViewMeasure();
        }

        /// <summary>
        /// Updates the visible dates.
        /// </summary>
        internal void UpdateVisibleDatesChange(List<DateTime>? visibleDates)
        {
            this.visibleDates = visibleDates;
            this.InvalidateViewMeasure();
        }

        /// <summary>
        /// Updates the number of time slots of a day.
        /// </summary>
        internal void UpdateTimeSlotCount(int timeSlotCount)
        {
            this.timeSlotCount = timeSlotCount;
            this.InvalidateViewMeasure();
        }

        /// <summary>
        /// Updates the width of the view port.
        /// </summary>
        internal void UpdateViewPortWidth(double width)
        {
            // The layout reads this view's own width, so only a new layout is needed.
            this.InvalidateViewMeasure();
        }

        /// <summary>
        /// Updates the horizontal scroll offset.
        /// </summary>
        internal void UpdateScrollOffset(double scrollOffset)
        {
            this.scrollOffset = scrollOffset;
            // Only the virtualized layout depends on the offset, which picks the columns about the
            // view port and where this view starts within them.
            if (this.schedulerViewInfo.IsVirtualizationNeeded)
            {
                this.InvalidateViewMeasure();
            }
        }

        /// <summary>
        /// Updates the width of all columns.
        /// </summary>
        internal void UpdateTotalDayViewWidth(double width)
        {
            this.totalDayViewWidth = width;
        }

        /// <summary>
        /// Lays the appointments out again at the current size and asks for a new measure and drawing.
        /// </summary>
        internal void InvalidateViewMeasure()
        {
            // Template views are remade after the layout, because they follow the laid out
            // rectangles one for one.
            this.LayoutAppointments(this.Width, this.Height);
            this.UpdateTemplateViews();
            this.InvalidateMeasure();
            this.InvalidateDrawable();
        }

        /// <summary>
        /// Removes the template views of the appointments.
        /// </summary>
        internal void RemoveTemplateViews()
        {
            foreach (View view in this.templateViews)
            {
                // Removed from this view before the lists are cleared; the two lists always stay
                // in step.
                this.Remove(view);
            }

            this.templateViews.Clear();
            this.templateAppointments.Clear();
        }

        #endregion

        #region Protected Methods

        /// <inheritdoc/>
        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            this.LayoutAppointments(widthConstraint, heightConstraint);
            this.UpdateTemplateViewsForLayout();
            // Index for index with appointmentRects, which UpdateTemplateViewsForLayout keeps in
            // step; each view is measured to its own rectangle.
            for (int index = 0; index < this.templateViews.Count; index++)
            {
                this.templateViews[index].Measure(this.appointmentRects[index].Rect.Width, this.appointmentRects[index].Rect.Height);
            }

            return new Size(widthConstraint, heightConstraint);
        }

        /// <inheritdoc/>
        protected override Size ArrangeContent(Rect bounds)
        {
            this.LayoutAppointments(bounds.Width, bounds.Height);
            this.UpdateTemplateViewsForLayout();
            double startX = this.GetStartX();
            for (int index = 0; index < this.templateViews.Count; index++)
            {
                Rect rect = this.appointmentRects[index].Rect;
                // The rectangles are over all the columns; taking off where this view starts
                // places them within it.
                this.templateViews[index].Arrange(new Rect(rect.X - startX, rect.Y, rect.Width, rect.Height));
            }

            return bounds.Size;
        }

        /// <inheritdoc/>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            // With a template, the template views show the appointments and nothing is drawn here.
            if (this.templateViews.Count > 0)
            {
                return;
            }

            SchedulerTextStyle appointmentTextStyle = this.schedulerViewInfo.AppointmentTextStyle;
            bool isRTL = this.schedulerViewInfo.IsRTLLayout;
            canvas.SaveState();
            // Shifts the drawing so that rectangles over all the columns land in this view.
            canvas.Translate(-(float)this.GetStartX(), 0);
            foreach ((SchedulerAppointment appointment, Rect rect, _) in this.appointmentRects)
            {
                RectF fillRect = AppointmentsViewHelper.DrawAppointmentBox(canvas, rect, (float)SchedulerViewHelper.GetCellPadding(this.schedulerViewInfo.View), appointment, this.schedulerViewInfo.AppointmentBorderStyle);

                SchedulerTextStyle textStyle = AppointmentsViewHelper.GetAppointmentTextStyle(appointmentTextStyle, appointmentTextStyle.FontSize, false);
                textStyle.TextColor = AppointmentHelper.GetAppointmentForeground(appointment.Background, appointment.TextColor);
                // One text line is 1.5 times the font size (18 for a 12 font); the recurrence icon
                // is placed in that first line.
                double lineHeight = textStyle.FontSize * 1.5;
                double iconWidth = 0;
                if (!string.IsNullOrEmpty(appointment.RecurrenceRule) || appointment.RecurrenceId != null)
                {
                    iconWidth = SchedulerViewHelper.DrawCenterRecurrenceIcon(canvas, new Rect(fillRect.X, fillRect.Y + 2, fillRect.Width, lineHeight), appointment, textStyle, isRTL, false);
                }

                // The text is inset by 2 on each side, and the icon's width comes off it too.
                double textWidth = fillRect.Width - 4 - iconWidth;
                string text = SchedulerViewHelper.TrimText(appointment.Subject, textWidth, (float)textStyle.FontSize, textStyle);
                // In RTL the text starts after the icon's width. The height is kept at 0 or more
                // for boxes shorter than the insets.
                Rect textRect = new Rect(fillRect.X + 2 + (isRTL ? iconWidth : 0), fillRect.Y + 2, textWidth, Math.Max(0, fillRect.Height - 4));
                SchedulerViewHelper.DrawText(canvas, text, textStyle, textRect, isRTL ? HorizontalAlignment.Right : HorizontalAlignment.Left, VerticalAlignment.Top);
            }

            canvas.RestoreState();
        }

        /// <summary>
        /// Gets the semantics nodes of the time slots under the appointments (their clicks select the slot) and of the appointments (their clicks select the appointment).
        /// </summary>
        protected override List<SemanticsNode>? GetSemanticsNodesCore(double width, double height)
        {
            double rulerWidth = SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.schedulerViewInfo) ? 0 : this.schedulerViewInfo.DaysView.TimeRulerWidth;
            double shift = this.schedulerViewInfo.IsRTLLayout ? 0 : rulerWidth;
            // The slot nodes are asked for with the ruler's width added. In LTR, where the ruler
            // comes first, they are shifted left by it into this view's coordinates; in RTL the
            // ruler is on the right and nothing shifts.
            var nodes = (this.getDayViewSemanticsNodes(width + rulerWidth, height) ?? new List<SemanticsNode>()).Select(node => new SemanticsNode { Bounds = new Rect(node.Bounds.X - shift, node.Bounds.Y, node.Bounds.Width, node.Bounds.Height), Text = node.Text, OnClick = slot => this.onAppointmentSemanticsNodeClick(slot, true) }).ToList();
            foreach ((SchedulerAppointment appointment, Rect rect, _) in this.appointmentRects)
            {
                // Appointment nodes come after the slot nodes, so their ids follow the slots'.
                nodes.Add(new SemanticsNode { Bounds = rect, Text = AppointmentsViewHelper.GetAppointmentText(appointment, this.schedulerViewInfo.CalendarType), OnClick = node => this.onAppointmentSemanticsNodeClick(node, false) });
            }

            for (int index = 0; index < nodes.Count; index++)
            {
                nodes[index].Id = index;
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
        /// Gets where this view starts within the columns: about a view port before the scroll offset while the columns are wider than the view port, else 0.
        /// </summary>
        private double GetStartX()
        {
            return this.schedulerViewInfo.IsVirtualizationNeeded ? SchedulerViewHelper.GetViewPortStart(this.scrollOffset, this.Width) : 0;
        }

        /// <summary>
        /// Gets the height of a time slot in a view of the given height.
        /// </summary>
        private float GetTimeSlotHeight(double height)
        {
            return SchedulerViewHelper.GetTimeIntervalSize(this.schedulerViewInfo.DaysView.TimeIntervalHeight, this.schedulerViewInfo.View, height, this.timeSlotCount);
        }

        /// <summary>
        /// Works out the rectangle of each appointment in each column it shows in; appointments that overlap share the column's width.
        /// </summary>
        private void LayoutAppointments(double width, double height)
        {
            // Cleared first so that an early return leaves no rectangles.
            this.appointmentRects.Clear();
            if (this.visibleDates == null || this.visibleDates.Count == 0)
            {
                return;
            }

            // Negative sizes count as 0.
            width = Math.Max(0, width);
            height = Math.Max(0, height);
            if (SchedulerViewHelper.IsTimelineView(this.schedulerViewInfo.View))
            {
                this.appointmentRects.AddRange(TimelineViewLayout.GetAppointmentRects(this.schedulerViewInfo, this.visibleDates, this.timeSlotCount, this.appointments, width));
                return;
            }

            SchedulerDaysView daysView = this.schedulerViewInfo.DaysView;
            bool isResourceView = SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.schedulerViewInfo);
            List<SchedulerResource> resources = this.schedulerViewInfo.SchedulerResources;
            // One column for each date and resource pair: 3 dates and 2 resources give 6 columns.
            int resourceCount = isResourceView ? resources.Count : 1;
            int columnCount = this.visibleDates.Count * resourceCount;
            // While virtualized, the cells divide the width of all columns less the time ruler
            // (there is no ruler in the horizontal resource view): 1000 less 50 over 6 columns is
            // about 158.3.
            double cellWidth = (this.schedulerViewInfo.IsVirtualizationNeeded ? this.totalDayViewWidth - (isResourceView ? 0 : daysView.TimeRulerWidth) : width) / columnCount;
            float slotHeight = this.GetTimeSlotHeight(height);
            double timeInterval = SchedulerViewHelper.GetTimeInterval(daysView);
            double padding = SchedulerViewHelper.GetCellPadding(this.schedulerViewInfo.View);
            double startX = this.GetStartX();
            for (int column = 0; column < columnCount; column++)
            {
                // In RTL the columns run from the right.
                double columnX = (this.schedulerViewInfo.IsRTLLayout ? columnCount - 1 - column : column) * cellWidth;
                // A column that only touches the edge of this view's reach is skipped too.
                if (this.schedulerViewInfo.IsVirtualizationNeeded && (columnX + cellWidth <= startX || columnX >= startX + width))
                {
                    // The column is out of this view's reach: its appointments are not laid out.
                    continue;
                }

                (int dateIndex, int resourceIndex) = ResourceViewHelper.GetColumnDateAndResourceIndex(this.schedulerViewInfo, column, this.visibleDates.Count);
                // Without a resource, no appointment is filtered out of the column.
                SchedulerResource? resource = resourceIndex < 0 ? null : resources[resourceIndex];
                DateTime dayStart = this.visibleDates[dateIndex].Date.AddHours(daysView.StartHour);
                DateTime dayEnd = this.visibleDates[dateIndex].Date.AddHours(daysView.EndHour);
                var segments = new List<(SchedulerAppointment Appointment, DateTime Start, DateTime End)>();
                foreach (SchedulerAppointment appointment in this.appointments)
                {
                    // An appointment with no length, or one ending before its start, is given half
                    // a time interval: 15 minutes with a 30-minute interval.
                    DateTime end = appointment.ActualEndTime > appointment.ActualStartTime ? appointment.ActualEndTime : appointment.ActualStartTime.AddMinutes(timeInterval / 2);
                    // Clipped to the shown hours of the day; an appointment wholly outside them
                    // drops out through the end > start test.
                    DateTime start = appointment.ActualStartTime < dayStart ? dayStart : appointment.ActualStartTime;
                    end = end > dayEnd ? dayEnd : end;
                    if (end > start && (resource == null || ResourceViewHelper.IsResourceAppointment(appointment, resource.Id)))
                    {
                        segments.Add((appointment, start, end));
                    }
                }

                // Sorted by start, then longest first for equal starts, so the longer one takes
                // the leftmost sub-column.
                segments.Sort((first, second) => first.Start != second.Start ? first.Start.CompareTo(second.Start) : second.End.CompareTo(first.End));
                int clusterStart = 0;
                DateTime clusterEnd = DateTime.MinValue;
                var columnEnds = new List<DateTime>();
                var columnOfSegment = new int[segments.Count];
                // Runs once past the last segment so that the final cluster is placed.
                for (int index = 0; index <= segments.Count; index++)
                {
                    // A start at or after the cluster's end begins a new cluster, so appointments
                    // that only touch do not share width. The first segment always begins one,
                    // since clusterEnd starts at MinValue.
                    if (index == segments.Count || segments[index].Start >= clusterEnd)
                    {
                        // The appointments from clusterStart to index overlap one another in a chain: they share the column's width.
                        for (int member = clusterStart; member < index; member++)
                        {
                            // The width is split among the sub-columns the whole cluster needed:
                            // 150 over 3 sub-columns is 50 each.
                            double sharedWidth = cellWidth / columnEnds.Count;
                            int position = this.schedulerViewInfo.IsRTLLayout ? columnEnds.Count - 1 - columnOfSegment[member] : columnOfSegment[member];
                            // With the day starting at 8:00, a 9:00 start, a 30-minute interval
                            // and slots 50 high, the top is 60 / 30 * 50 = 100.
                            double top = (segments[member].Start - dayStart).TotalMinutes / timeInterval * slotHeight;
                            double bottom = (segments[member].End - dayStart).TotalMinutes / timeInterval * slotHeight;
                            // The padding comes off both width and height, never going below 0.
                            this.appointmentRects.Add((segments[member].Appointment, new Rect(columnX + (position * sharedWidth), top, Math.Max(0, sharedWidth - padding), Math.Max(0, bottom - top - padding)), resource));
                        }

                        if (index == segments.Count)
                        {
                            break;
                        }

                        clusterStart = index;
                        columnEnds.Clear();
                    }

                    // The first sub-column whose last appointment ends by this start is reused;
                    // otherwise a new one is opened.
                    int free = columnEnds.FindIndex(columnEnd => columnEnd <= segments[index].Start);
                    if (free < 0)
                    {
                        free = columnEnds.Count;
                        columnEnds.Add(segments[index].End);
                    }
                    else
                    {
                        columnEnds[free] = segments[index].End;
                    }

                    columnOfSegment[index] = free;
                    // The cluster's end is the latest end among its members.
                    clusterEnd = index == clusterStart ? segments[index].End : (segments[index].End > clusterEnd ? segments[index].End : clusterEnd);
                }
            }
        }

        /// <summary>
        /// Makes a template view for each appointment rectangle when there is an appointment template (the rectangles' number does not depend on the size).
        /// </summary>
        private void UpdateTemplateViews()
        {
            DataTemplate? template = this.schedulerViewInfo.DaysView.AppointmentTemplate;
            // Nothing to do when no template is set and no template views are left.
            if (template == null && this.templateViews.Count == 0)
            {
                return;
            }

            this.RemoveTemplateViews();
            if (template == null)
            {
                return;
            }

            foreach ((SchedulerAppointment appointment, Rect rect, _) in this.appointmentRects)
            {
                // Bound to the appointment's data item when it has one, else to the appointment
                // itself.
                View view = SchedulerViewHelper.CreateTemplateView(template, appointment.DataItem ?? appointment, this.schedulerViewInfo.IsRTLLayout);
                this.templateViews.Add(view);
                this.templateAppointments.Add(appointment);
                this.Add(view);
            }
        }

        /// <summary>
        /// Makes the template views again when the laid out appointments differ from the ones they were made for.
        /// </summary>
        private void UpdateTemplateViewsForLayout()
        {
            // Remade only when the laid out appointments differ in order or number, keeping the
            // views and rectangles index for index.
            if (this.schedulerViewInfo.DaysView.AppointmentTemplate != null && !this.templateAppointments.SequenceEqual(this.appointmentRects.Select(entry => entry.Appointment)))
            {
                this.UpdateTemplateViews();
            }
        }

        #endregion
    }
}
