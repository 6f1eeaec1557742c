using System.Globalization;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Graphics.Internals;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// The all-day panel of the day views: all-day and spanned appointments in rows across their dates (in their resources' columns beside resource columns),
    /// a "+N" line and an expander when more rows stand than fit, and the selection of an all-day cell or appointment. A long-pressed (or held) appointment is dragged
    /// to another date of the panel or to a time slot below it.
    /// </summary>
    internal class AllDayAppointmentsLayout : SfView, ITouchListener
    {
        #region Fields

        /// <summary>
        /// The rows that show while the panel is collapsed.
        /// </summary>
        private const int CollapsedRowCount = 2;

        /// <summary>
        /// The space between the rows and around them.
        /// </summary>
        private const double Padding = 2;

        /// <summary>
        /// The height of the "+N" line and of the expander.
        /// </summary>
        private const double IndicatorHeight = 20;

        /// <summary>
        /// The scheduler's view information.
        /// </summary>
        private readonly ISchedulerViewInfo schedulerViewInfo;

        /// <summary>
        /// The day view that the panel belongs to.
        /// </summary>
        private readonly IDaysViewInteraction daysViewInteraction;

        /// <summary>
        /// The width of the time ruler's column at the panel's start.
        /// </summary>
        private readonly double viewHeaderWidth;

        /// <summary>
        /// Draws the selected all-day cell or appointment.
        /// </summary>
        private readonly SelectionView selectionView;

        /// <summary>
        /// The appointments with their first and last visible date, their row and their resource's index (-1 without resource columns).
        /// </summary>
        private readonly List<(SchedulerAppointment Appointment, int StartIndex, int EndIndex, int Row, int Resource)> entries = new List<(SchedulerAppointment, int, int, int, int)>();

        /// <summary>
        /// Acts on a click of a cell's or an appointment's semantics node.
        /// </summary>
        private readonly Action<SemanticsNode, bool> onSemanticsNodeClick;

        /// <summary>
        /// The all-day and spanned appointments.
        /// </summary>
        private List<SchedulerAppointment> appointments = new List<SchedulerAppointment>();

        /// <summary>
        /// The visible dates.
        /// </summary>
        private List<DateTime> visibleDates;

        /// <summary>
        /// The disabled dates.
        /// </summary>
        private List<DateTime> disabledDates;

        /// <summary>
        /// The number of rows.
        /// </summary>
        private int rowCount;

        /// <summary>
        /// Whether the panel shows all its rows.
        /// </summary>
        private bool isExpanded;

        /// <summary>
        /// The height while the panel expands or collapses, else null.
        /// </summary>
        private double? animatedHeight;

        /// <summary>
        /// The appointment pressed (it is dragged once held), with its rectangle, its resource's index and the point and time of the press.
        /// </summary>
        private (SchedulerAppointment Appointment, Rect Rect, int Resource, Point Point, DateTime Time)? pressed;

        /// <summary>
        /// The vertical scroll offset of the time slots below the panel.
        /// </summary>
        private double verticalOffset;

        /// <summary>
        /// The horizontal scroll offset of the time slots below the panel, which scrolls with them beside resource columns.
        /// </summary>
        private double horizontalOffset;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="AllDayAppointmentsLayout"/> class.
        /// </summary>
        /// <param name="appointments">The appointments; the panel keeps the all-day and spanned ones.</param>
        /// <param name="visibleDates">The visible dates.</param>
        /// <param name="schedulerViewInfo">The scheduler's view information.</param>
        /// <param name="viewHeaderWidth">The width of the time ruler's column at the panel's start.</param>
        /// <param name="daysViewInteraction">The day view that the panel belongs to.</param>
        /// <param name="disabledDates">The disabled dates.</param>
        /// <param name="onSemanticsNodeClick">Acts on a click of a semantics node.</param>
        internal AllDayAppointmentsLayout(List<SchedulerAppointment>? appointments, List<DateTime> visibleDates, ISchedulerViewInfo schedulerViewInfo, double viewHeaderWidth, IDaysViewInteraction daysViewInteraction, List<DateTime> disabledDates, Action<SemanticsNode, bool> onSemanticsNodeClick)
        {
            this.schedulerViewInfo = schedulerViewInfo;
            this.daysViewInteraction = daysViewInteraction;
            this.viewHeaderWidth = viewHeaderWidth;
            this.visibleDates = visibleDates;
            this.disabledDates = disabledDates;
            this.onSemanticsNodeClick = onSemanticsNodeClick;
            this.DrawingOrder = DrawingOrder.BelowContent;
            // Input transparency lets touches reach this panel's touch listener rather than the
            // selection view above it.
            this.selectionView = new SelectionView(schedulerViewInfo, visibleDates, null) { InputTransparent = true };
            this.Add(this.selectionView);
            // Null appointments are treated as none.
            this.UpdateVisibleAppointments(appointments ?? new List<SchedulerAppointment>());
            this.AddTouchListener(this);
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Gets the height of the panel; beside the header of one day it is at least the header's height.
        /// </summary>
        internal double GetAllDayLayoutHeight(double viewHeaderHeight)
        {
            // Without rows the panel has no height, even mid-animation; while animating, the
            // animated height overrides the expanded state.
            double rowsHeight = this.rowCount == 0 ? 0 : this.animatedHeight ?? (this.isExpanded ? this.GetExpandedHeight() : this.GetCollapsedHeight());
            // One visible day outside the desktop horizontal resource view gives the panel at
            // least the view header's height.
            return SchedulerViewHelper.IsSingleNumberOfDay(this.schedulerViewInfo.View, this.schedulerViewInfo.DaysView.NumberOfVisibleDays) && !SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.schedulerViewInfo) ? Math.Max(rowsHeight, viewHeaderHeight) : rowsHeight;
        }

        /// <summary>
        /// Gets a value indicating whether the panel shows all its rows.
        /// </summary>
        internal bool IsExpaned()
        {
            return this.isExpanded;
        }

        /// <summary>
        /// Gets a value indicating whether more rows stand than show while collapsed.
        /// </summary>
        internal bool IsExpandable()
        {
            return this.rowCount > CollapsedRowCount;
        }

        /// <summary>
        /// Sets the height at a step of the expand or collapse animation; the last step ends it.
        /// </summary>
        internal void UpdateAllDayLayoutHeight(double animationValue, bool isExpand)
        {
            double collapsed = this.GetCollapsedHeight();
            double expanded = this.GetExpandedHeight();
            double fraction = isExpand ? animationValue : 1 - animationValue;
            // With an appointment height of 20 and 5 rows, collapsed is 68 and expanded 114, so
            // expanding at 0.25 gives 79.5 and collapsing at 0.25 gives 102.5.
            this.animatedHeight = collapsed + ((expanded - collapsed) * fraction);
            // The last step fixes the expanded state and clears the animated height, so the height
            // again comes from the state alone.
            if (animationValue >= 1)
            {
                this.isExpanded = isExpand;
                this.animatedHeight = null;
            }

            this.InvalidateDrawable();
        }

        /// <summary>
        /// Updates the appointments; the panel keeps the all-day ones and those of a day or more or over midnight.
        /// </summary>
        internal void UpdateVisibleAppointments(List<SchedulerAppointment> appointments)
        {
            // Keeps all-day and spanned appointments, and any lasting 24 hours or more, so a timed
            // 22:00 to 22:00 next day entry lands here.
            this.appointments = appointments.Where(appointment => appointment.IsAllDay || appointment.IsSpanned || (appointment.ActualEndTime - appointment.ActualStartTime).TotalHours >= 24).ToList();
            this.LayoutRows();
        }

        /// <summary>
        /// Updates the visible dates.
        /// </summary>
        internal void UpdateVisibleDatesChange(List<DateTime> visibleDates)
        {
            this.visibleDates = visibleDates;
            this.selectionView.UpdateVisibleDates(visibleDates);
            this.selectionView.UpdateSelection();
            this.LayoutRows();
        }

        /// <summary>
        /// Updates the disabled dates.
        /// </summary>
        internal void UpdateDisabledDatesChange(List<DateTime> disabledDates)
        {
            this.disabledDates = disabledDates;
        }

        /// <summary>
        /// Measures the panel again after the view header's height changed.
        /// </summary>
        internal void UpdateViewHeaderHeight()
        {
            this.InvalidateMeasure();
        }

        /// <summary>
        /// Selects an appointment of the panel from code.
        /// </summary>
        /// <returns>Whether the appointment shows in the panel.</returns>
        internal bool UpdateAppointmentSelection(SchedulerAppointment appointment, SchedulerResource? selectedResource)
        {
            int resourceIndex = ResourceViewHelper.GetResourceIndex(this.schedulerViewInfo.SchedulerResources, selectedResource?.Id);
            // A resource index below zero, when no resource is given or it is not found, matches
            // the appointment in any resource.
            List<Rect> rects = this.GetShownEntries().Where(entry => AppointmentsViewHelper.IsSameAppointment(entry.Appointment, appointment) && (resourceIndex < 0 || entry.Resource == resourceIndex)).SelectMany(this.GetEntryRects).ToList();
            if (rects.Count == 0)
            {
                return false;
            }

            this.schedulerViewInfo.TriggerSchedulerInteractionEvent(false, 0, null, SchedulerElement.Appointment, new List<object> { appointment }, selectedResource: selectedResource);
            this.selectionView.UpdateSelection(null, rects, AppointmentsViewHelper.GetSelectionColor(this.schedulerViewInfo, appointment), true);
            return true;
        }

        /// <summary>
        /// Removes the selection of an all-day cell or appointment.
        /// </summary>
        internal void ClearAppointmentSelection()
        {
            this.selectionView.UpdateSelection();
        }

        /// <summary>
        /// Acts on a tap, double tap or long press in the panel: the expander, an appointment, the "+N" line or an all-day cell.
        /// </summary>
        internal void OnTapGestureAction(Point point, bool isTapped, int tapCount, bool isRTL)
        {
            // The expander is tested first so a tap on it never selects a cell; other gestures on
            // it do nothing.
            if (this.IsExpandable() && this.GetExpanderRect().Contains(point))
            {
                if (isTapped)
                {
                    this.daysViewInteraction.ExpandAndCollapseAllDay();
                }

                return;
            }

            // Points in the time ruler's column give -1 and are ignored.
            int column = this.GetColumn(point.X);
            if (column < 0)
            {
                return;
            }

            (int dateIndex, int resourceIndex) = ResourceViewHelper.GetColumnDateAndResourceIndex(this.schedulerViewInfo, column, this.visibleDates.Count);
            DateTime date = this.visibleDates[dateIndex];
            SchedulerResource? resource = resourceIndex < 0 ? null : this.schedulerViewInfo.SchedulerResources[resourceIndex];
            SchedulerAppointment? appointment = this.GetAppointmentAt(point)?.Appointment;
            if (appointment != null)
            {
                // Clearing the time slot selection keeps a single selection across the panel and
                // the time slots below it.
                this.daysViewInteraction.ClearTimeSlotSelection();
                this.schedulerViewInfo.TriggerSchedulerInteractionEvent(isTapped, tapCount, date, SchedulerElement.Appointment, new List<object> { appointment }, selectedResource: resource);
                if (isTapped)
                {
                    this.selectionView.UpdateSelection(null, this.GetAppointmentRects(appointment), AppointmentsViewHelper.GetSelectionColor(this.schedulerViewInfo, appointment), true);
                }

                return;
            }

            // The "+N" band below the collapsed rows only reacts while collapsed and idle; during
            // animation every row shows and there is no band.
            if (!this.isExpanded && this.animatedHeight == null && this.IsExpandable() && point.Y >= this.GetRowTop(CollapsedRowCount))
            {
                this.schedulerViewInfo.TriggerSchedulerInteractionEvent(isTapped, tapCount, date, SchedulerElement.MoreAppointmentRegion, selectedResource: resource);
                if (isTapped)
                {
                    this.daysViewInteraction.ExpandAndCollapseAllDay();
                }

                return;
            }

            // Disabled dates and dates outside the minimum and maximum raise no event and select
            // nothing.
            if (!SelectionHelper.CanSelectViewHeader(date, this.disabledDates, this.schedulerViewInfo.MinimumDateTime, this.schedulerViewInfo.MaximumDateTime, this.schedulerViewInfo.View))
            {
                return;
            }

            this.daysViewInteraction.ClearTimeSlotSelection();
            this.schedulerViewInfo.TriggerSchedulerInteractionEvent(isTapped, tapCount, date, SchedulerElement.AllDayViewControl, selectedResource: resource);
            if (isTapped)
            {
                this.selectionView.UpdateSelection(date, null, null, false, true);
            }
        }

        /// <summary>
        /// Acts on a click of a cell's semantics node as on a tap.
        /// </summary>
        internal void OnSlotSemanticsNodeClick(Point point, bool isRTL)
        {
            this.OnTapGestureAction(point, true, 1, isRTL);
        }

        /// <summary>
        /// Starts dragging the pressed appointment, once held (a long press, or a mouse button held).
        /// </summary>
        internal void EnableAppointmentDragging()
        {
            // A drag already running is not started again; a resource index below zero passes no
            // resource.
            if (this.pressed != null && !AppointmentsViewHelper.IsAppointmentDragging(this.schedulerViewInfo.DragAndDropController))
            {
                var (appointment, rect, resource, point, _) = this.pressed.Value;
                this.schedulerViewInfo.DragAndDropController.StartDrag(this.schedulerViewInfo, this, appointment, rect, point, resource < 0 ? null : this.schedulerViewInfo.SchedulerResources[resource]);
            }
        }

        /// <summary>
        /// Receives the scroll offsets of the time slots; the panel stays while they scroll, and a drag from it into them drops at their scrolled time.
        /// </summary>
        internal void SetScrollOffset(double verticalOffset, double horizontalOffset)
        {
            this.verticalOffset = verticalOffset;
            this.horizontalOffset = horizontalOffset;
        }

        /// <summary>
        /// Gets where an appointment dragged from the panel drops at a point, and whether it drops as an all-day one: in the panel on the date of the column under the point
        /// (at the appointment's time of day, all-day as it was), below it at the start of the time slot under the point, as the time slots work it out, as a timed one.
        /// </summary>
        internal (DateTime Time, SchedulerResource? Resource, bool IsAllDay) GetDropPosition(SchedulerAppointment appointment, Point point)
        {
            if (point.Y < this.Height)
            {
                (int dateIndex, int resourceIndex) = ResourceViewHelper.GetColumnDateAndResourceIndex(this.schedulerViewInfo, Math.Max(0, this.GetColumn(point.X)), this.visibleDates.Count);
                // A drop inside the panel keeps the appointment's time of day and moves only its
                // date.
                return (this.visibleDates[dateIndex].Date + appointment.ActualStartTime.TimeOfDay, resourceIndex < 0 ? null : this.schedulerViewInfo.SchedulerResources[resourceIndex], appointment.IsAllDay);
            }

            // The time slots start at the panel's bottom and beside the time ruler; they add their own horizontal scroll offset.
            Point slotPoint = new Point(point.X - (this.schedulerViewInfo.IsRTLLayout ? 0 : this.viewHeaderWidth) - this.horizontalOffset, point.Y - this.Height + this.verticalOffset);
            (DateTime time, SchedulerResource? resource) = this.schedulerViewInfo.GetPositionToDateTime(Rect.Zero, Point.Zero, slotPoint);
            double timeInterval = SchedulerViewHelper.GetTimeInterval(this.schedulerViewInfo.DaysView);
            // The time is floored to the slot interval: 10:47 with a 30-minute interval drops at
            // 10:30.
            return (time.Date.AddMinutes(Math.Floor(time.TimeOfDay.TotalMinutes / timeInterval) * timeInterval), resource, false);
        }

        /// <summary>
        /// Draws the appointments again.
        /// </summary>
        internal void InvalidateAllDayAppointmentsDraw()
        {
            this.InvalidateDrawable();
        }

        /// <summary>
        /// Releases the handler of the selection view.
        /// </summary>
        internal void RemoveHandlers()
        {
            this.selectionView.Handler?.DisconnectHandler();
        }

        /// <summary>
        /// Gets the rectangles that an appointment shows in.
        /// </summary>
        internal List<Rect> GetAppointmentRects(SchedulerAppointment appointment)
        {
            return this.GetShownEntries().Where(entry => AppointmentsViewHelper.IsSameAppointment(entry.Appointment, appointment)).SelectMany(this.GetEntryRects).ToList();
        }

        #endregion

        #region Interface Implementation

        /// <summary>
        /// Follows the pointer of a drag from the panel: a press notes the appointment under it, which a long press or a mouse move after the hold time drags
        /// (a touch move before it pans, and drags nothing); a move drags it, a release drops it.
        /// </summary>
        void ITouchListener.OnTouch(PointerEventArgs e)
        {
            DragAndDropController controller = this.schedulerViewInfo.DragAndDropController;
            if (e.Action == PointerActions.Pressed)
            {
                var hit = this.GetAppointmentAt(e.TouchPoint);
                // A press on an empty area clears any earlier press; the press time measures the
                // hold for a mouse drag.
                this.pressed = hit == null ? null : (hit.Value.Appointment, hit.Value.Rect, hit.Value.Resource, e.TouchPoint, DateTime.Now);
            }
            else if (e.Action == PointerActions.Moved && !AppointmentsViewHelper.IsAppointmentDragging(controller))
            {
                if (e.PointerDeviceType != PointerDeviceType.Mouse)
                {
                    // A touch move before a drag starts drops the press, so the gesture pans and a
                    // long press no longer drags.
                    this.pressed = null;
                }
                else if (this.pressed != null && (DateTime.Now - this.pressed.Value.Time).TotalMilliseconds >= SchedulerDateTimeHelper.GetDragDropHoldTimeMilliseconds())
                {
                    this.EnableAppointmentDragging();
                    controller.Drag(this.schedulerViewInfo, e.TouchPoint, 0);
                }
            }
            else if (e.Action == PointerActions.Moved)
            {
                controller.Drag(this.schedulerViewInfo, e.TouchPoint, 0);
            }
            else if (e.Action == PointerActions.Released || e.Action == PointerActions.Cancelled)
            {
                // Release and cancel both end the press; a drop follows only when a drag is
                // running.
                this.pressed = null;
                if (AppointmentsViewHelper.IsAppointmentDragging(controller))
                {
                    controller.Drop(this.schedulerViewInfo, e.TouchPoint, 0);
                }
            }
        }

        #endregion

        #region Protected Methods

        /// <inheritdoc/>
        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            this.selectionView.Measure(widthConstraint, heightConstraint);
            return new Size(widthConstraint, heightConstraint);
        }

        /// <inheritdoc/>
        protected override Size ArrangeContent(Rect bounds)
        {
            this.selectionView.Arrange(bounds);
            return bounds.Size;
        }

        /// <inheritdoc/>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            // Without visible dates nothing is drawn, and later index lookups into the date list
            // are never reached.
            if (this.visibleDates.Count == 0)
            {
                return;
            }

            bool isRTL = this.schedulerViewInfo.IsRTLLayout;
            float gridX = (float)(isRTL ? 0 : this.viewHeaderWidth);
            int columnCount = this.GetColumnCount();
            float cellWidth = (float)this.GetCellWidth();
            canvas.SaveState();
            // Clipping keeps rows beyond the current height, shown while animating, from painting
            // outside the panel.
            canvas.ClipRectangle(0, 0, (float)this.Width, (float)this.Height);
            canvas.StrokeColor = SchedulerViewHelper.BrushToColorConverter(this.schedulerViewInfo.CellBorderBrush);
            canvas.StrokeSize = 1;
            // Column count plus one lines draws both outer edges of the grid.
            for (int column = 0; column <= columnCount; column++)
            {
                canvas.DrawLine(gridX + (column * cellWidth), 0, gridX + (column * cellWidth), (float)this.Height);
            }

            SchedulerTextStyle appointmentTextStyle = this.schedulerViewInfo.AppointmentTextStyle;
            foreach ((SchedulerAppointment appointment, int startIndex, int endIndex, int row, int resource) entry in this.GetShownEntries())
            {
                foreach (Rect rect in this.GetEntryRects(entry))
                {
                canvas.FillColor = SchedulerViewHelper.BrushToColorConverter(entry.appointment.Background);
                canvas.FillRoundedRectangle((RectF)rect, 2f);
                SchedulerTextStyle textStyle = AppointmentsViewHelper.GetAppointmentTextStyle(appointmentTextStyle, appointmentTextStyle.FontSize, false);
                textStyle.TextColor = AppointmentHelper.GetAppointmentForeground(entry.appointment.Background, entry.appointment.TextColor);
                bool startsBefore = entry.appointment.ActualStartTime.Date < this.visibleDates[entry.startIndex].Date;
                bool endsAfter = AppointmentsViewHelper.GetLastDate(entry.appointment) > this.visibleDates[entry.endIndex].Date;
                // The arrows mark an appointment that runs past the first or last visible date; in
                // right to left the two sides swap.
                AppointmentsViewHelper.DrawSpanAppointmentIcon(canvas, rect, textStyle, isRTL ? startsBefore : endsAfter, isRTL ? endsAfter : startsBefore, false, false);
                double arrowWidth = SchedulerViewHelper.GetSpanIconWidth(textStyle.FontSize);
                // The text is inset by an arrow width on both sides and clamped at zero in narrow
                // cells.
                Rect textRect = new Rect(rect.X + arrowWidth, rect.Y, Math.Max(0, rect.Width - (2 * arrowWidth)), rect.Height);
                SchedulerViewHelper.DrawText(canvas, SchedulerViewHelper.TrimText(entry.appointment.Subject, textRect.Width, (float)textStyle.FontSize, textStyle), textStyle, textRect, isRTL ? HorizontalAlignment.Right : HorizontalAlignment.Left, VerticalAlignment.Center);
                }
            }

            if (this.IsExpandable())
            {
                if (!this.isExpanded && this.animatedHeight == null)
                {
                    var moreStyle = new SchedulerTextStyle { TextColor = this.schedulerViewInfo.MoreAppointmentIndicatorColor, FontSize = SchedulerViewHelper.DefaultFontSize };
                    for (int column = 0; column < columnCount; column++)
                    {
                        (int dateIndex, int resourceIndex) = ResourceViewHelper.GetColumnDateAndResourceIndex(this.schedulerViewInfo, column, this.visibleDates.Count);
                        // Counts entries in the hidden rows that cover this column's date in the
                        // same resource; without resource columns all entries carry -1 and match.
                        int hidden = this.entries.Count(entry => entry.Row >= CollapsedRowCount && entry.Resource == resourceIndex && entry.StartIndex <= dateIndex && entry.EndIndex >= dateIndex);
                        if (hidden > 0)
                        {
                            // Right to left mirrors the column index so column 0 lies at the
                            // right.
                            float x = gridX + ((isRTL ? columnCount - 1 - column : column) * cellWidth);
                            SchedulerViewHelper.DrawText(canvas, "+" + hidden, moreStyle, new Rect(x + 4, this.GetRowTop(CollapsedRowCount), cellWidth - 8, IndicatorHeight), isRTL ? HorizontalAlignment.Right : HorizontalAlignment.Left, VerticalAlignment.Center);
                        }
                    }
                }

                // The expander is drawn only where a time ruler column exists to hold it.
                if (this.viewHeaderWidth > 0)
                {
                    SchedulerTextStyle expanderStyle = new SchedulerTextStyle { TextColor = this.schedulerViewInfo.DaysView.TimeRulerTextStyle.TextColor, FontSize = SchedulerViewHelper.DefaultFontSize };
                    AppointmentsViewHelper.DrawSpanAppointmentIcon(canvas, this.GetExpanderRect(), expanderStyle, false, false, this.isExpanded, !this.isExpanded);
                }
            }

            canvas.RestoreState();
        }

        /// <inheritdoc/>
        protected override List<SemanticsNode>? GetSemanticsNodesCore(double width, double height)
        {
            var nodes = new List<SemanticsNode>();
            CultureInfo culture = SchedulerViewHelper.GetCurrentUICultureInfo(this.schedulerViewInfo.CalendarType);
            double cellWidth = this.GetCellWidth();
            int columnCount = this.GetColumnCount();
            for (int column = 0; column < columnCount; column++)
            {
                (int dateIndex, int resourceIndex) = ResourceViewHelper.GetColumnDateAndResourceIndex(this.schedulerViewInfo, column, this.visibleDates.Count);
                double x = (this.schedulerViewInfo.IsRTLLayout ? 0 : this.viewHeaderWidth) + ((this.schedulerViewInfo.IsRTLLayout ? columnCount - 1 - column : column) * cellWidth);
                string resourceName = resourceIndex < 0 ? string.Empty : ", " + this.schedulerViewInfo.SchedulerResources[resourceIndex].Name;
                // Ids follow nodes.Count, so cells and then appointment rectangles get consecutive
                // ids.
                nodes.Add(new SemanticsNode { Id = nodes.Count, Bounds = new Rect(x, 0, cellWidth, height), Text = this.visibleDates[dateIndex].ToString("D", culture) + resourceName, OnClick = node => this.onSemanticsNodeClick(node, true) });
            }

            foreach ((SchedulerAppointment Appointment, int StartIndex, int EndIndex, int Row, int Resource) entry in this.GetShownEntries())
            {
                nodes.AddRange(this.GetEntryRects(entry).Select(rect => new SemanticsNode { Id = nodes.Count, Bounds = rect, Text = AppointmentsViewHelper.GetAppointmentText(entry.Appointment, this.schedulerViewInfo.CalendarType), OnClick = node => this.onSemanticsNodeClick(node, true) }));
            }

            return nodes;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Gets the number of columns: a column per date, or per date and resource beside resource columns.
        /// </summary>
        private int GetColumnCount()
        {
            // E.g. 3 dates with 4 resources give 12 columns.
            return this.visibleDates.Count * (SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.schedulerViewInfo) ? this.schedulerViewInfo.SchedulerResources.Count : 1);
        }

        /// <summary>
        /// Gets the width of a column.
        /// </summary>
        private double GetCellWidth()
        {
            // Math.Max keeps an empty date list from dividing by zero; a 760 width, a 60 ruler and
            // 7 columns give 100 per column.
            return (this.Width - this.viewHeaderWidth) / Math.Max(1, this.GetColumnCount());
        }

        /// <summary>
        /// Gets the height of an appointment row.
        /// </summary>
        private double GetRowHeight()
        {
            return this.daysViewInteraction.AllDayAppointmentHeight() + Padding;
        }

        /// <summary>
        /// Gets the top of a row.
        /// </summary>
        private double GetRowTop(int row)
        {
            return Padding + (row * this.GetRowHeight());
        }

        /// <summary>
        /// Gets the height that shows the collapsed rows (and the "+N" line when more stand).
        /// </summary>
        private double GetCollapsedHeight()
        {
            return this.GetRowTop(Math.Min(this.rowCount, CollapsedRowCount)) + (this.IsExpandable() ? IndicatorHeight : 0) + Padding;
        }

        /// <summary>
        /// Gets the height that shows every row.
        /// </summary>
        private double GetExpandedHeight()
        {
            // Never shorter than the collapsed height, so with two rows or fewer both heights are
            // equal.
            return Math.Max(this.GetRowTop(this.rowCount) + Padding, this.GetCollapsedHeight());
        }

        /// <summary>
        /// Gets the expander's rectangle at the bottom of the time ruler's column.
        /// </summary>
        private Rect GetExpanderRect()
        {
            double x = this.schedulerViewInfo.IsRTLLayout ? this.Width - this.viewHeaderWidth : 0;
            // The top is clamped to zero when the panel is shorter than the expander.
            return new Rect(x, Math.Max(0, this.Height - IndicatorHeight), this.viewHeaderWidth, IndicatorHeight);
        }

        /// <summary>
        /// Gets the visible date's column at a horizontal position, or -1 in the time ruler's column.
        /// </summary>
        private int GetColumn(double x)
        {
            // In right to left the ruler sits at the right, so the position is measured leftward
            // from its edge.
            double position = this.schedulerViewInfo.IsRTLLayout ? this.Width - this.viewHeaderWidth - x : x - this.viewHeaderWidth;
            double cellWidth = this.GetCellWidth();
            if (position < 0 || cellWidth <= 0)
            {
                return -1;
            }

            // The index is clamped so a point at the far edge stays in the last column.
            return Math.Min(this.GetColumnCount() - 1, (int)(position / cellWidth));
        }

        /// <summary>
        /// Gets the entries that show: every row while expanded or animating, else the collapsed rows.
        /// </summary>
        private IEnumerable<(SchedulerAppointment Appointment, int StartIndex, int EndIndex, int Row, int Resource)> GetShownEntries()
        {
            // While animating every row is returned and the clip hides what does not yet fit.
            return this.isExpanded || this.animatedHeight != null ? this.entries : this.entries.Where(entry => entry.Row < CollapsedRowCount);
        }

        /// <summary>
        /// Gets the rectangles of an entry across its columns: one over its dates, or beside resource columns grouped by date one per date.
        /// </summary>
        private IEnumerable<Rect> GetEntryRects((SchedulerAppointment Appointment, int StartIndex, int EndIndex, int Row, int Resource) entry)
        {
            double cellWidth = this.GetCellWidth();
            int columnCount = this.GetColumnCount();
            int resourceCount = this.schedulerViewInfo.SchedulerResources.Count;
            // When the resource's dates are adjacent columns, or there are no resource columns,
            // one rectangle spans the whole entry; otherwise the loop gives one per date.
            bool isContiguous = entry.Resource < 0 || SchedulerViewHelper.IsResourceType(this.schedulerViewInfo);
            for (int dateIndex = entry.StartIndex; dateIndex <= entry.EndIndex; dateIndex = isContiguous ? entry.EndIndex + 1 : dateIndex + 1)
            {
                int firstColumn = entry.Resource < 0 ? dateIndex : SchedulerViewHelper.GetHorizontalResourceDateIndex(this.schedulerViewInfo, dateIndex, this.visibleDates.Count, resourceCount, entry.Resource);
                int span = isContiguous ? entry.EndIndex - entry.StartIndex + 1 : 1;
                // E.g. 7 columns, first column 1 and a span of 3 give a left column of 3 in right
                // to left.
                int leftColumn = this.schedulerViewInfo.IsRTLLayout ? columnCount - firstColumn - span : firstColumn;
                double x = (this.schedulerViewInfo.IsRTLLayout ? 0 : this.viewHeaderWidth) + (leftColumn * cellWidth) + Padding;
                yield return new Rect(x, this.GetRowTop(entry.Row), Math.Max(0, (span * cellWidth) - (2 * Padding)), this.daysViewInteraction.AllDayAppointmentHeight());
            }
        }

        /// <summary>
        /// Gets the appointment shown at a point, with its rectangle there and its resource's index; null when none is.
        /// </summary>
        private (SchedulerAppointment Appointment, Rect Rect, int Resource)? GetAppointmentAt(Point point)
        {
            // The last match is the entry drawn last, on top; the nullable cast makes a miss give
            // null rather than a default tuple.
            return this.GetShownEntries().SelectMany(entry => this.GetEntryRects(entry).Select(rect => ((SchedulerAppointment Appointment, Rect Rect, int Resource)?)(entry.Appointment, rect, entry.Resource))).LastOrDefault(item => item!.Value.Rect.Contains(point));
        }

        /// <summary>
        /// Places each appointment in the first row that is free over its visible columns.
        /// </summary>
        private void LayoutRows()
        {
            this.entries.Clear();
            this.rowCount = 0;
            bool isResourceView = SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.schedulerViewInfo);
            List<SchedulerResource> resources = this.schedulerViewInfo.SchedulerResources;
            for (int resourceIndex = isResourceView ? 0 : -1; resourceIndex < (isResourceView ? resources.Count : 0); resourceIndex++)
            {
                // Rows are packed per resource, and rowCount keeps the largest count over all
                // resources so every column shares one panel height.
                var rowEnds = new List<int>();
                // Earlier starts are placed first and, at equal starts, longer ones first, so long
                // appointments take the upper rows.
                foreach (SchedulerAppointment appointment in this.appointments.OrderBy(appointment => appointment.ActualStartTime).ThenByDescending(appointment => appointment.ActualEndTime - appointment.ActualStartTime))
                {
                    if (resourceIndex >= 0 && !ResourceViewHelper.IsResourceAppointment(appointment, resources[resourceIndex].Id))
                    {
                        continue;
                    }

                    DateTime lastDate = AppointmentsViewHelper.GetLastDate(appointment);
                    // Dates are clipped to the visible ones; an appointment wholly outside them
                    // gets no entry.
                    int startIndex = this.visibleDates.FindIndex(date => date.Date >= appointment.ActualStartTime.Date);
                    int endIndex = this.visibleDates.FindLastIndex(date => date.Date <= lastDate);
                    if (startIndex < 0 || endIndex < startIndex)
                    {
                        continue;
                    }

                    // A row is free when the last end index it holds lies before this start index;
                    // the same index can hold entries in the same row only in different resources.
                    int row = AppointmentsViewHelper.PlaceInRow(rowEnds, endIndex, end => end < startIndex);
                    this.entries.Add((appointment, startIndex, endIndex, row, resourceIndex));
                }

                this.rowCount = Math.Max(this.rowCount, rowEnds.Count);
            }

            // The expanded state is dropped once the rows no longer exceed the collapsed count, so
            // a later growth starts collapsed.
            this.isExpanded = this.isExpanded && this.IsExpandable();
            this.InvalidateDrawable();
        }

        #endregion
    }
}
