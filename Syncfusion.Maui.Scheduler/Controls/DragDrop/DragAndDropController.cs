using System.Collections.ObjectModel;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Drags an appointment of the day and timeline views: it asks whether the drag may start, shows the appointment's preview where the pointer takes it,
    /// reports the time and resource under it, scrolls or moves to the next or previous dates at the edges, and on the drop moves the appointment
    /// (a recurring one's occurrence becomes a changed occurrence; an all-day one dropped into a time slot a timed one), unless the drop is cancelled
    /// or falls on a disabled date or in a blocked time region.
    /// </summary>
    internal class DragAndDropController
    {
        #region Fields

        /// <summary>
        /// The appointment's rectangle in the view it is dragged from, at the start of the drag.
        /// </summary>
        private AppointmentViewInfo? appointmentViewInfo;

        /// <summary>
        /// The view the appointment is dragged from.
        /// </summary>
        private View? sourceView;

        /// <summary>
        /// The point where the drag started, in the source view's coordinates.
        /// </summary>
        private Point dragStartPoint;

        /// <summary>
        /// The resource the appointment is dragged from, if any.
        /// </summary>
        private SchedulerResource? sourceResource;

        /// <summary>
        /// The preview of the dragged appointment.
        /// </summary>
        private DragAppointmentView? previewView;

        /// <summary>
        /// The edge the appointment was dragged to at the last move.
        /// </summary>
        private AutoScrollPosition autoScrollPosition;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the appointment being dragged, or null.
        /// </summary>
        internal SchedulerAppointment? DraggingAppointment { get; set; }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Starts dragging an appointment, unless it is read only or <see cref="SfScheduler.AppointmentDragStarting"/> cancels it.
        /// </summary>
        /// <returns>Whether the drag started.</returns>
        internal bool StartDrag(ISchedulerViewInfo schedulerViewInfo, View sourceView, SchedulerAppointment appointment, Rect appointmentRect, Point startPoint, SchedulerResource? resource)
        {
            // A read-only appointment never starts a drag, and no event is raised for it.
            if (appointment.IsReadOnly)
            {
                return false;
            }

            // Handlers receive the bound data item when there is one, otherwise the appointment
            // itself.
            var args = new AppointmentDragStartingEventArgs { Appointment = appointment.DataItem ?? appointment, Resource = resource };
            schedulerViewInfo.RaiseAppointmentDragStartingEvent(args);
            if (args.Cancel)
            {
                return false;
            }

            // Drag state is set only once the start is not cancelled, so Drag and Drop ignore a
            // refused start.
            this.DraggingAppointment = appointment;
            this.appointmentViewInfo = new AppointmentViewInfo { Appointment = appointment, AppointmentViewRect = appointmentRect };
            this.sourceView = sourceView;
            this.dragStartPoint = startPoint;
            this.sourceResource = resource;
            // Reset so that a side edge reached in this drag triggers a swipe even if the last
            // drag ended at one.
            this.autoScrollPosition = AutoScrollPosition.None;
            this.previewView = new DragAppointmentView(schedulerViewInfo, appointment);
            schedulerViewInfo.AddDraggableAppointmentView(this.previewView);
            // The preview is placed at once, before any move.
            this.UpdatePreview(schedulerViewInfo, startPoint);
            return true;
        }

        /// <summary>
        /// Moves the dragged appointment to a point of the source view: the preview follows, <see cref="SfScheduler.AppointmentDragOver"/> reports the time and resource
        /// under it, and at an edge the time slots scroll (a step a move) or, once on reaching the side edge, the next or previous dates show.
        /// </summary>
        /// <param name="schedulerViewInfo">The scheduler's view information.</param>
        /// <param name="location">The point, in the source view's coordinates.</param>
        /// <param name="horizontalOffset">The horizontal scroll offset of the source view.</param>
        internal void Drag(ISchedulerViewInfo schedulerViewInfo, Point location, double horizontalOffset)
        {
            // Does nothing when no drag is running, including after a drop.
            if (this.DraggingAppointment == null || this.appointmentViewInfo == null)
            {
                return;
            }

            // The drop time and the edges are worked out from the point less the horizontal
            // offset. The preview takes the location as given.
            Point draggingPoint = new Point(location.X - horizontalOffset, location.Y);
            (DateTime time, SchedulerResource? targetResource, _) = this.GetDropPosition(schedulerViewInfo, draggingPoint);
            schedulerViewInfo.RaiseAppointmentDragOverEvent(new AppointmentDragOverEventArgs { Appointment = this.DraggingAppointment.DataItem ?? this.DraggingAppointment, DraggingTime = time, SourceResource = this.sourceResource, TargetResource = targetResource });
            this.UpdatePreview(schedulerViewInfo, location);

            // The time slots scroll, or show other dates, at their edges; the all-day panel has none.
            AutoScrollPosition position = this.sourceView is AllDayAppointmentsLayout ? AutoScrollPosition.None : schedulerViewInfo.GetAutoScrollPosition(this.appointmentViewInfo, this.dragStartPoint, draggingPoint);
            bool isSwipe = position == AutoScrollPosition.LeftSwipe || position == AutoScrollPosition.RightSwipe;
            // A vertical edge scrolls at every move. A side swipe fires only when the edge
            // changes, so holding at the side edge shows the next dates once, not at every move.
            if (position != AutoScrollPosition.None && (!isSwipe || position != this.autoScrollPosition))
            {
                schedulerViewInfo.UpdateScrollOnDrag(position);
            }

            // Stored even when None, so leaving the side edge and coming back swipes again.
            this.autoScrollPosition = position;
        }

        /// <summary>
        /// Drops the dragged appointment at a point of the source view and moves it there, unless the drop falls on a disabled date, out of the date range or in a blocked
        /// time region, or <see cref="SfScheduler.AppointmentDrop"/> cancels it.
        /// </summary>
        /// <param name="schedulerViewInfo">The scheduler's view information.</param>
        /// <param name="location">The point, in the source view's coordinates.</param>
        /// <param name="horizontalOffset">The horizontal scroll offset of the source view.</param>
        /// <returns>Whether the appointment moved.</returns>
        internal bool Drop(ISchedulerViewInfo schedulerViewInfo, Point location, double horizontalOffset)
        {
            // Captured before EndDrag clears the field.
            SchedulerAppointment? appointment = this.DraggingAppointment;
            if (appointment == null || this.appointmentViewInfo == null)
            {
                return false;
            }

            (DateTime dropTime, SchedulerResource? targetResource, bool isAllDay) = this.GetDropPosition(schedulerViewInfo, new Point(location.X - horizontalOffset, location.Y));
            SchedulerResource? sourceResource = this.sourceResource;
            // The drag ends before the checks, so the preview goes even when the drop is rejected
            // or cancelled.
            this.EndDrag(schedulerViewInfo);

            // An all-day appointment dropped into a time slot takes the slot's length.
            TimeSpan duration = appointment.IsAllDay && !isAllDay ? TimeSpan.FromMinutes(SchedulerViewHelper.GetTimeInterval(schedulerViewInfo.DaysView)) : appointment.ActualEndTime - appointment.ActualStartTime;
            bool isTimelineView = SchedulerViewHelper.IsTimelineView(schedulerViewInfo.View);
            // Only the regions of the drop date are checked, over the span from dropTime to
            // dropTime + duration.
            List<SchedulerTimeRegion>? timeRegions = TimeRegionHelper.GetVisbleTimeRegions(isTimelineView ? schedulerViewInfo.TimelineView : schedulerViewInfo.DaysView, new List<DateTime> { dropTime.Date }, schedulerViewInfo.FirstDayOfWeek, isTimelineView);
            // A disabled date matches by day, whatever the drop time.
            if (schedulerViewInfo.GetDisabledDates().Contains(dropTime.Date) || SchedulerViewHelper.IsOutsideMinMaxDateRange(schedulerViewInfo.MinimumDateTime, schedulerViewInfo.MaximumDateTime, dropTime, false)
                || (timeRegions != null && TimeRegionHelper.IsDroppingInsideTimeRegion(timeRegions, dropTime, dropTime + duration)))
            {
                return false;
            }

            var args = new AppointmentDropEventArgs { Appointment = appointment.DataItem ?? appointment, DropTime = dropTime, SourceResource = sourceResource, TargetResource = targetResource };
            schedulerViewInfo.RaiseAppointmentDropEvent(args);
            if (args.Cancel)
            {
                return false;
            }

            // An occurrence is never moved itself; the scheduler adds a changed occurrence for it,
            // and the time zone and resource steps below do not apply.
            if (appointment.AppointmentType == SchedulerAppointmentType.Occurrence)
            {
                schedulerViewInfo.AddChangedOcurrenceAppointment(appointment, dropTime, isAllDay);
                return true;
            }

            TimeZoneInfo timeZone = schedulerViewInfo.SchedulerTimeZoneInfo;
            // Drop times are in the scheduler's time zone. An appointment without its own zone
            // takes the scheduler's, which leaves the time unchanged.
            DateTime startTime = AppointmentHelper.ConvertTimeToAppointmentTimeZone(dropTime, timeZone, appointment.StartTimeZone ?? timeZone);
            DateTime endTime = AppointmentHelper.ConvertTimeToAppointmentTimeZone(dropTime + duration, timeZone, appointment.EndTimeZone ?? timeZone);
            // For a bound data item only start, end and all-day are written. A mapping that
            // resolves no property is skipped.
            if (appointment.DataItem != null)
            {
                SchedulerAppointmentMapping mapping = schedulerViewInfo.AppointmentMapping;
                AppointmentPropertyInfo.Get(schedulerViewInfo.PropertyInfoCache, appointment.DataItem, mapping.StartTime)?.Accessor.SetValue(appointment.DataItem, startTime);
                AppointmentPropertyInfo.Get(schedulerViewInfo.PropertyInfoCache, appointment.DataItem, mapping.EndTime)?.Accessor.SetValue(appointment.DataItem, endTime);
                AppointmentPropertyInfo.Get(schedulerViewInfo.PropertyInfoCache, appointment.DataItem, mapping.IsAllDay)?.Accessor.SetValue(appointment.DataItem, isAllDay);
                return true;
            }

            // The resource changes only when both resources are known and differ.
            if (sourceResource != null && targetResource != null && !Equals(sourceResource.Id, targetResource.Id))
            {
                // For example, ids {A, B} dragged from A to C become {B, C}. Both ids are removed
                // before the target is appended, so it appears once.
                appointment.ResourceIds = new ObservableCollection<object>((appointment.ResourceIds ?? new ObservableCollection<object>()).Where(id => !Equals(id, sourceResource.Id) && !Equals(id, targetResource.Id)).Append(targetResource.Id));
            }

            appointment.IsAllDay = isAllDay;
            appointment.StartTime = startTime;
            appointment.EndTime = endTime;
            return true;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Ends the drag: the preview goes.
        /// </summary>
        private void EndDrag(ISchedulerViewInfo schedulerViewInfo)
        {
            if (this.previewView != null)
            {
                schedulerViewInfo.RemoveDraggableAppointmentView(this.previewView);
            }

            // The preview, appointment and source view are cleared. The source resource and edge
            // stay until the next StartDrag resets them.
            this.previewView = null;
            this.DraggingAppointment = null;
            this.appointmentViewInfo = null;
            this.sourceView = null;
        }

        /// <summary>
        /// Gets where the dragged appointment drops at a point of the source view, and whether as an all-day one: the all-day panel works it out for a drag from it, the scheduler's view for the others.
        /// </summary>
        private (DateTime Time, SchedulerResource? Resource, bool IsAllDay) GetDropPosition(ISchedulerViewInfo schedulerViewInfo, Point point)
        {
            // A drag from the all-day panel decides for itself whether the drop is all-day. Drags
            // from other views keep the appointment's own flag.
            if (this.sourceView is AllDayAppointmentsLayout allDayAppointmentsLayout)
            {
                return allDayAppointmentsLayout.GetDropPosition(this.DraggingAppointment!, point);
            }

            (DateTime time, SchedulerResource? resource) = schedulerViewInfo.GetPositionToDateTime(this.appointmentViewInfo!.AppointmentViewRect, this.dragStartPoint, point);
            return (time, resource, this.DraggingAppointment!.IsAllDay);
        }

        /// <summary>
        /// Places the preview where the pointer takes the appointment, in the scheduler's coordinates.
        /// </summary>
        private void UpdatePreview(ISchedulerViewInfo schedulerViewInfo, Point location)
        {
            if (this.previewView == null || this.sourceView == null || this.appointmentViewInfo == null)
            {
                return;
            }

            // The source view's origin in the scheduler: the views' positions, less the scroll of the scroll views between.
            double x = 0;
            double y = 0;
            // The walk stops at the scheduler, or at the root when the scheduler is not an
            // ancestor.
            for (Element? element = this.sourceView; element != null && element != schedulerViewInfo; element = element.Parent)
            {
                if (element is VisualElement visual)
                {
                    x += visual.X;
                    y += visual.Y;
                }

                // A child's position is in its scroll view's content, so the scroll is taken off.
                if (element.Parent is ScrollView scrollView)
                {
                    x -= scrollView.ScrollX;
                    y -= scrollView.ScrollY;
                }
            }

            Rect rect = this.appointmentViewInfo.AppointmentViewRect;
            // For example, an origin of (10, 100), an appointment rectangle at (50, 200), a start
            // of (60, 210) and a location of (80, 250) put the preview at (80, 340), with its size
            // unchanged.
            this.previewView.UpdatePreviewRect(new Rect(x + rect.X + location.X - this.dragStartPoint.X, y + rect.Y + location.Y - this.dragStartPoint.Y, rect.Width, rect.Height));
        }

        #endregion
    }
}
