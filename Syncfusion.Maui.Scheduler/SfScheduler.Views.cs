/*
 * Acts as the host that every view calls back into through the internal interfaces it implements,
 * and keeps the state those views share: visibleDates, the appointments built from
 * AppointmentsSource, the resources built from the resource view, and the current schedulerLayout.
 * Data flows from AppointmentsSource through UpdateAppointments, which converts each item into
 * scheduler-time-zone appointments. GetVisibleAppointments then clips those appointments and
 * expands the recurring ones for the visible dates, and the result is handed to the layout.
 * Property-change callbacks recompute the dates with GetVisibleDates. They then either rebuild the
 * layout with CreateSchedulerLayout or pass the dates on through IScheduler.UpdateVisibleDates,
 * which raises ViewChanged and asks for on-demand appointments. visibleDates must be set before a
 * layout is built, because each layout is constructed from it. A minute timer started on load
 * moves the current-time display and raises due reminders.
 */
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// The views, visible dates, appointments, interaction and timer of <see cref="SfScheduler"/>, and what its views see of it.
    /// </summary>
    public partial class SfScheduler
    {
        #region Common

        /// <inheritdoc/>
        bool ISchedulerCommon.IsRTLLayout => (((IVisualElementController)this).EffectiveFlowDirection & EffectiveFlowDirection.RightToLeft) != 0;

        /// <inheritdoc/>
        Color ISchedulerCommon.SchedulerHoverColor => SelectionHelper.GetMouseHoverColor();

        /// <inheritdoc/>
        Color ISchedulerCommon.AgendaViewAppointmentTextColor => Color.FromArgb("#1C1B1F");

        /// <inheritdoc/>
        Brush ISchedulerViewInfo.SelectedCellBackground => new SolidColorBrush(Color.FromArgb("#6750A4"));

        /// <inheritdoc/>
        Color ISchedulerViewInfo.MoreAppointmentIndicatorColor => Color.FromArgb("#49454F");

        /// <inheritdoc/>
        bool ISchedulerViewInfo.IsVirtualizationNeeded
        {
            // Lives in a field of the scheduler so CreateSchedulerLayout can clear it before each
            // day or timeline view is built; a view sets it back through this setter.
            get { return this.isVirtualizationNeeded; }
            set { this.isVirtualizationNeeded = value; }
        }

        /// <inheritdoc/>
        List<SchedulerAppointment> ISchedulerViewInfo.GetVisibleAppointments(List<DateTime> visibleDates)
        {
            // Only the first and last entries bound the range, so the list must be in date order;
            // dates 3rd to 9th ask for the 3rd through the 9th. An empty list returns a new empty
            // list instead of indexing past the end.
            return visibleDates.Count == 0 ? new List<SchedulerAppointment>() : this.GetVisibleAppointments(visibleDates[0], visibleDates[visibleDates.Count - 1]);
        }

        /// <inheritdoc/>
        void ISchedulerViewInfo.UpdateWeekNumberView()
        {
            // Week numbers are drawn by the view itself, so a redraw is all a change needs; with
            // no layout nothing happens.
            this.schedulerLayout?.InvalidateDrawView();
        }

        /// <inheritdoc/>
        void ISchedulerViewInfo.UpdateTimeSlotSelection(Point tapPoint, bool isTapped, int tapCount, bool isAllday)
        {
            // Forwarded as is; before any layout exists the selection request is dropped.
            this.schedulerLayout?.UpdateSelection(tapPoint, isTapped, tapCount, isAllday);
        }

        /// <inheritdoc/>
        void ISchedulerViewInfo.UpdateTimelineView(bool canUpdate)
        {
            // Rebuilds only when asked and when the current view is a timeline view.
            // OnSettingsChanged passes false on the first assignment of timeline settings (no
            // previous object), so no layout is created then.
            if (canUpdate && SchedulerViewHelper.IsTimelineView(this.View))
            {
                // A full rebuild, because timeline settings such as the interval width change the
                // whole slot grid.
                this.CreateSchedulerLayout();
            }
        }

        /// <inheritdoc/>
        void IScheduler.UpdateVisibleDates(List<DateTime> visibleDates, List<DateTime> previousVisibleDate, SchedulerView previousScheduleView, List<DateTime> nextViewVisibleDates, List<DateTime> previousViewVisibleDates)
        {
            // Stored first, so that GetDisabledDates, GetVisibleAppointments and the header below
            // all read the new dates.
            this.visibleDates = visibleDates;
            // When the view type changed, the caller has already built a fresh layout from these
            // dates (as OnViewChanged does). The existing layout is therefore updated in place
            // only when the view type stayed the same.
            if (this.schedulerLayout != null && previousScheduleView == this.View)
            {
                // Dates first, then the disabled dates computed from them, then the appointments
                // clipped to them; the last two depend on the field set above.
                this.schedulerLayout.UpdateVisibleDatesChange(visibleDates);
                // Recomputed from the predicate for each visible date, so a range change also
                // refreshes which cells are disabled.
                this.schedulerLayout.UpdateDisabledDatesChange(this.GetDisabledDates());
                ((IScheduler)this).UpdateVisibleAppointment();
            }

            ((IHeader)this).UpdateHeaderDisplayDate(visibleDates[visibleDates.Count / 2]);
            // The header just above was given the middle visible date. Index 21 of a 42-date month
            // grid always lies inside the displayed month, because the grid starts less than a
            // week before the first. The event arguments then carry both the old and the new dates
            // and views.
            var args = new SchedulerViewChangedEventArgs(previousVisibleDate, visibleDates, previousScheduleView, this.View);
            // The event is raised before the command, and both get the same arguments object, so
            // changes a handler makes to it reach the command.
            this.ViewChanged?.Invoke(this, args);
            ((IAppointmentViewInfo)this).TriggerViewChangedCommand(args);
            // Runs last, so handlers see the view change before they are asked for the
            // appointments of the new dates.
            this.QueryVisibleAppointments();
        }

        /// <inheritdoc/>
        void IScheduler.UpdateVisibleAppointment()
        {
            // Recomputed from the current visibleDates each time, so recurring patterns are
            // expanded again for whatever range is shown.
            this.schedulerLayout?.UpdateVisibleAppointments(((ISchedulerViewInfo)this).GetVisibleAppointments(this.visibleDates));
        }

        /// <inheritdoc/>
        bool IScheduler.IsSelectableDayPredicate(DateTime date)
        {
            // Without a predicate, every day counts as selectable.
            return this.SelectableDayPredicate?.Invoke(date) ?? true;
        }

        #endregion

        #region Header

        /// <inheritdoc/>
        bool IHeader.ShowAllowedViews => this.AllowedViews != SchedulerViews.Default;

        /// <inheritdoc/>
        SchedulerMonthNavigationDirection IHeader.NavigationDirection => this.MonthView.NavigationDirection;

        /// <inheritdoc/>
        int IHeader.NumberOfVisibleWeeks => this.MonthView.NumberOfVisibleWeeks;

        /// <inheritdoc/>
        List<DateTime> IHeader.VisibleDates => this.visibleDates;

        /// <inheritdoc/>
        int IHeader.DaysViewNumberOfVisibleDays => this.View == SchedulerView.Day ? this.visibleDates.Count : this.DaysView.NumberOfVisibleDays;

        /// <inheritdoc/>
        int IHeader.TimelineViewNumberOfVisibleDays => this.GetVisibleDates(this.DisplayDate, SchedulerView.TimelineDay).Count;

        /// <inheritdoc/>
        void IHeader.AllowedViewsSelectionChanged(SchedulerViews selectedView)
        {
            // Maps one allowed-views flag to its view type. Default, or any combination of flags,
            // matches no arm and gives null.
            SchedulerView? view = selectedView switch
            {
                SchedulerViews.Day => SchedulerView.Day,
                SchedulerViews.Week => SchedulerView.Week,
                SchedulerViews.WorkWeek => SchedulerView.WorkWeek,
                SchedulerViews.Month => SchedulerView.Month,
                SchedulerViews.TimelineDay => SchedulerView.TimelineDay,
                SchedulerViews.TimelineWeek => SchedulerView.TimelineWeek,
                SchedulerViews.TimelineWorkWeek => SchedulerView.TimelineWorkWeek,
                SchedulerViews.TimelineMonth => SchedulerView.TimelineMonth,
                SchedulerViews.Agenda => SchedulerView.Agenda,
                _ => null,
            };

            // A null view leaves View unchanged, so picking an unmapped entry only closes the
            // drop-down.
            if (view != null)
            {
                this.View = view.Value;
            }

            // The drop-down closes whatever was picked, and even when nothing mapped.
            if (this.allowedViewsDropDown != null)
            {
                this.allowedViewsDropDown.IsVisible = false;
            }
        }

        /// <summary>
        /// Opens the allowed views drop-down below its button (closing the calendar drop-down), or closes it when it is open.
        /// </summary>
        void IHeader.OpenAllowedViews()
        {
            // Read before AddAllowedViewsDropDown runs, since that creates the drop-down hidden on
            // first use. The assignment below then toggles it: a first call opens it, and a second
            // call closes it.
            bool isOpen = this.allowedViewsDropDown?.IsVisible == true;
            ((IHeader)this).CloseCalendarView();
            ((IHeader)this).AddAllowedViewsDropDown();
            // The null-forgiving operator is backed by AddAllowedViewsDropDown, which has just
            // assigned the field if it was null.
            this.allowedViewsDropDown!.IsVisible = !isOpen;
        }

        /// <summary>
        /// Adds the allowed views drop-down, hidden until it opens, over the view (again, to stand over a view added since).
        /// </summary>
        void IHeader.AddAllowedViewsDropDown()
        {
            // Created once and kept; later calls reuse the same instance with its current views.
            this.allowedViewsDropDown ??= new AllowedViewsDropDown(this) { IsVisible = false };
            // Removing and adding again moves the drop-down to the end of Children, so it is drawn
            // over any view added after it; this also keeps it from being added twice.
            this.Remove(this.allowedViewsDropDown);
            this.Add(this.allowedViewsDropDown);
        }

        /// <summary>
        /// Takes the allowed views again into the drop-down and the header bar, which shows its views button while views are allowed.
        /// </summary>
        void IHeader.UpdateAllowedViewDropDown()
        {
            // Before the drop-down has ever been opened it does not exist; it takes the current
            // views when it is created.
            this.allowedViewsDropDown?.UpdateViews();
            // The header is redrawn in every case, because whether it shows the views button
            // depends on AllowedViews.
            this.headerLayout.InvalidateDrawable();
        }

        /// <summary>
        /// Adds the date picker's calendar drop-down, hidden until it opens, over the view (again, to stand over a view added since).
        /// </summary>
        void IHeader.AddCalendarViewDropDown()
        {
            // Created once and reused, starting hidden until OpenCalendarView shows it.
            this.calendarViewDropDown ??= new CalendarViewDropDown(this) { IsVisible = false };
            // Moves the calendar to the end of Children, over later views, without leaving a
            // second copy.
            this.Remove(this.calendarViewDropDown);
            this.Add(this.calendarViewDropDown);
        }

        /// <summary>
        /// Closes the date picker's calendar drop-down.
        /// </summary>
        void IHeader.CloseCalendarView()
        {
            // Does nothing before the calendar drop-down has been created.
            if (this.calendarViewDropDown != null)
            {
                this.calendarViewDropDown.IsVisible = false;
            }
        }

        /// <summary>
        /// Opens the date picker's calendar drop-down below its button at the month of the display date (closing the allowed views drop-down), or closes it when it is open.
        /// </summary>
        void IHeader.OpenCalendarView()
        {
            // Captured first so the assignment below toggles it; the allowed views drop-down is
            // closed regardless, so that only one drop-down is open at a time.
            bool isOpen = this.calendarViewDropDown?.IsVisible == true;
            if (this.allowedViewsDropDown != null)
            {
                this.allowedViewsDropDown.IsVisible = false;
            }

            ((IHeader)this).AddCalendarViewDropDown();
            // Moves the calendar to the month of the current DisplayDate before it becomes
            // visible, so it never opens at a stale month.
            this.calendarViewDropDown!.UpdateDisplayDate(this.DisplayDate);
            this.calendarViewDropDown.IsVisible = !isOpen;
        }

        /// <summary>
        /// Shows the date picked in the calendar drop-down (at the display date's time) and closes the drop-down.
        /// </summary>
        void IHeader.CalendarViewDateChanged()
        {
            // Only a non-null pick changes the date. The picked date's own time is added to the
            // display date's time of day: a pick of the 20th at midnight, with the display date at
            // 09:30, gives the 20th at 09:30, so the time of day is kept.
            if (this.calendarViewDropDown?.SelectedDate is DateTime date)
            {
                this.DisplayDate = date.Add(this.DisplayDate.TimeOfDay);
            }

            ((IHeader)this).CloseCalendarView();
        }

        /// <summary>
        /// Shows a date in the header bar's title.
        /// </summary>
        void IHeader.UpdateHeaderDisplayDate(DateTime date)
        {
            // The header bar computes its own title text from the date.
            this.headerLayout.UpdateDisplayDate(date);
        }

        /// <inheritdoc/>
        void ISchedulerKeyListener.RemoveHeaderButtonFocus()
        {
            // Called on every key press, so the view takes keyboard focus back from header
            // buttons.
            this.headerLayout.RemoveButtonFocus();
        }

        #endregion

        #region Appointments

        /// <inheritdoc/>
        SchedulerAppointmentMapping IReminderInfo.AppointmentMapping => this.AppointmentMapping!;

        /// <inheritdoc/>
        TimeZoneInfo IReminderInfo.SchedulerTimeZoneInfo => this.TimeZone;

        /// <inheritdoc/>
        List<SchedulerAppointment> IReminderInfo.Appointments => this.appointments;

        /// <inheritdoc/>
        Dictionary<string, AppointmentPropertyInfo> IReminderInfo.PropertyInfoCache => this.propertyInfoCache;

        /// <inheritdoc/>
        void IReminderInfo.RaiseReminderAlertOpening(ReminderAlertOpeningEventArgs args)
        {
            // Raised only when handlers are attached; CheckReminders gathers all due reminders
            // into one arguments object.
            this.ReminderAlertOpening?.Invoke(this, args);
        }

        /// <inheritdoc/>
        void IAppointmentViewInfo.StartBusyIndicator(LayoutOptions? verticalOption, bool showIndicator)
        {
            // Both parameters are ignored; only ShowBusyIndicator changes, and the busy view and
            // the input lock follow that property in OnShowBusyIndicatorChanged.
            this.ShowBusyIndicator = true;
        }

        /// <inheritdoc/>
        void IAppointmentViewInfo.StopBusyIndicator()
        {
            // Clearing the property gives back input to the view and hides the indicator.
            this.ShowBusyIndicator = false;
        }

        /// <inheritdoc/>
        bool IAppointmentViewInfo.CanRaiseQueryAppointments()
        {
            // Either an event handler or a command is enough for on-demand loading.
            return this.QueryAppointments != null || this.QueryAppointmentsCommand != null;
        }

        /// <summary>
        /// Raises <see cref="QueryAppointments"/> and runs <see cref="QueryAppointmentsCommand"/> for the dates the view shows for a date, with the busy indicator shown and the view taking no input meanwhile.
        /// </summary>
        Task IAppointmentViewInfo.TriggerQueryAppointments(DateTime date)
        {
            // The dates are computed for the given date in the current View, so a six-week month
            // must be given a date inside the displayed month (see QueryVisibleAppointments).
            var args = new SchedulerQueryAppointmentsEventArgs(this.GetVisibleDates(date));
            ((IAppointmentViewInfo)this).StartBusyIndicator();
            // The finally block clears the busy state even when a handler or the command throws;
            // the exception still propagates to the caller.
            try
            {
                // The event runs before the command, and both see the same arguments.
                this.QueryAppointments?.Invoke(this, args);
                // The command runs only if its CanExecute accepts these arguments.
                if (this.QueryAppointmentsCommand != null && this.QueryAppointmentsCommand.CanExecute(args))
                {
                    this.QueryAppointmentsCommand.Execute(args);
                }
            }
            finally
            {
                ((IAppointmentViewInfo)this).StopBusyIndicator();
            }

            // Everything above runs synchronously, so the task is already complete; asynchronous
            // work that a handler starts is not awaited, and the indicator is off by the time it
            // finishes.
            return Task.CompletedTask;
        }

        /// <inheritdoc/>
        List<SchedulerAppointment> IAppointmentViewInfo.GetAppointments()
        {
            // Returns the live list that UpdateAppointments refills, not a copy.
            return this.appointments;
        }

        /// <inheritdoc/>
        void IAppointmentViewInfo.RemoveAppointment(SchedulerAppointment appointment)
        {
            (this.AppointmentsSource as IList)?.Remove(appointment.DataItem ?? appointment);
        }

        /// <inheritdoc/>
        void IAppointmentViewInfo.AddChangedOcurrenceAppointment(SchedulerAppointment appointment, DateTime droppingTime, bool isAllDay)
        {
            // Finds the recurring pattern that the dragged occurrence belongs to.
            SchedulerAppointment? pattern = ((IAppointmentViewInfo)this).GetParentAppointment(appointment);
            // Only edits a pattern that is a SchedulerAppointment itself, in a source that is an
            // IList. Patterns mapped from business objects, or missing patterns, leave the data
            // untouched.
            if (pattern == null || this.AppointmentsSource is not IList source || pattern.DataItem != null)
            {
                return;
            }

            // The exception list is created on first use.
            pattern.RecurrenceExceptionDates ??= new ObservableCollection<DateTime>();
            // Excludes the dragged occurrence's day, as shown in the scheduler's time zone, from
            // the pattern, so that the moved copy takes its place instead of appearing alongside
            // it.
            pattern.RecurrenceExceptionDates.Add(appointment.ActualStartTime.Date);
            // The new appointment keeps the occurrence's length: 10:00–11:30 dropped at 14:00
            // becomes 14:00–15:30. Its RecurrenceId is the pattern's Id, so UpdateAppointments
            // classifies it as a ChangedOccurrence and GetParentAppointment can find the pattern
            // again.
            source.Add(new SchedulerAppointment
            {
                StartTime = droppingTime,
                EndTime = droppingTime + (appointment.ActualEndTime - appointment.ActualStartTime),
                IsAllDay = isAllDay,
                Subject = pattern.Subject,
                Notes = pattern.Notes,
                Location = pattern.Location,
                Background = pattern.Background,
                TextColor = pattern.TextColor,
                ResourceIds = pattern.ResourceIds,
                RecurrenceId = pattern.Id,
            });
        }

        /// <inheritdoc/>
        SchedulerAppointment? IAppointmentViewInfo.GetParentAppointment(SchedulerAppointment appointment)
        {
            // An expanded occurrence is matched by its own Id, a changed occurrence by its
            // RecurrenceId, and both are compared against the Id of patterns.
            object? id = appointment.AppointmentType == SchedulerAppointmentType.Occurrence ? appointment.Id : appointment.RecurrenceId;
            // The static Equals compares boxed ids by value and tolerates null. The first pattern
            // that matches wins, and the result is null when there is none.
            return this.appointments.FirstOrDefault(candidate => candidate.AppointmentType == SchedulerAppointmentType.Pattern && Equals(candidate.Id, id));
        }

        /// <inheritdoc/>
        List<SchedulerAppointment> IAgendaViewInfo.GetVisibleAppointments(DateTime startDate, DateTime endDate)
        {
            // Same range logic as the visible-dates overload; the agenda view passes its own start
            // and end.
            return this.GetVisibleAppointments(startDate, endDate);
        }

        /// <summary>
        /// Shows a date in the agenda view's header; the agenda view has no header here.
        /// </summary>
        void IAgendaViewInfo.UpdateAgendaHeader(DateTime dateTime)
        {
        }

        /// <summary>
        /// Gets the appointments that show from a start date to an end date (both whole days): the appointments that overlap them and the occurrences of the recurring ones.
        /// </summary>
        internal List<SchedulerAppointment> GetVisibleAppointments(DateTime startDate, DateTime endDate)
        {
            // The range is half-open over whole days: 3rd to 9th becomes [3rd 00:00, 10th 00:00).
            DateTime rangeStart = startDate.Date;
            // Adding a day to the end date makes the last day fully included while excluding the
            // next one.
            DateTime rangeEnd = endDate.Date.AddDays(1);
            var visibleAppointments = new List<SchedulerAppointment>();
            // Scans every appointment on each call, so the cost grows with the size of the source,
            // not of the range.
            foreach (SchedulerAppointment appointment in this.appointments)
            {
                // Patterns are never returned themselves; only their occurrences inside the range
                // are.
                if (appointment.AppointmentType == SchedulerAppointmentType.Pattern)
                {
                    // Each occurrence gets the pattern's length as measured in the scheduler's
                    // time zone.
                    TimeSpan duration = appointment.ActualEndTime - appointment.ActualStartTime;
                    // Exception dates are converted from the pattern's start time zone to the
                    // scheduler's and reduced to dates, so an exception removes any occurrence on
                    // that day. A null collection gives an empty set.
                    HashSet<DateTime> exceptionDates = (appointment.RecurrenceExceptionDates ?? new ObservableCollection<DateTime>()).Select(date => AppointmentHelper.ConvertTimeToAppointmentTimeZone(date, appointment.StartTimeZone, this.TimeZone).Date).ToHashSet();
                    // The upper bound is one tick before rangeEnd, so the end day is covered up to
                    // 23:59:59.9999999 and the next day is excluded. A null result counts as no
                    // occurrences. The rule is non-null here, because UpdateAppointments gives the
                    // Pattern type only to non-empty rules.
                    foreach (DateTime occurrence in SchedulerRecurrenceManager.GetDateTimeOccurrences(appointment.RecurrenceRule!, appointment.ActualStartTime, rangeStart, rangeEnd.AddTicks(-1), appointment.ActualEndTime, this.FirstDayOfWeek) ?? new List<DateTime>())
                    {
                        // Compared by date only, which matches the date-only exception set.
                        if (!exceptionDates.Contains(occurrence.Date))
                        {
                            // Each occurrence spans from its computed start to that start plus the
                            // pattern's duration.
                            visibleAppointments.Add(appointment.CreateOccurrence(occurrence, occurrence + duration));
                        }
                    }
                }
                else if (appointment.ActualStartTime < rangeEnd && (appointment.ActualEndTime > rangeStart || (appointment.ActualEndTime <= appointment.ActualStartTime && appointment.ActualStartTime >= rangeStart)))
                {
                    // Non-pattern appointments show when they start before the range ends and
                    // either end after it starts or, when zero-length or inverted, start inside
                    // it. Example: start and end both on the 3rd at 00:00, with the range starting
                    // on the 3rd. The end is not after rangeStart, but the end is not after the
                    // start and the start is at or after rangeStart, so the appointment shows.
                    visibleAppointments.Add(appointment);
                }
            }

            // Occurrences and plain appointments come out in source order, not sorted by time.
            return visibleAppointments;
        }

        /// <summary>
        /// Makes the appointments from <see cref="AppointmentsSource"/> again, and follows the source's and its items' changes.
        /// </summary>
        private void UpdateAppointments()
        {
            // Every item handler is detached before the rebuild, so repeated rebuilds never stack
            // handlers on the same object.
            foreach (INotifyPropertyChanged item in this.observedItems)
            {
                // Only objects in observedItems were subscribed, so this exactly undoes the
                // subscriptions of the previous pass.
                item.PropertyChanged -= this.OnAppointmentPropertyChanged;
            }

            // Both lists are refilled from scratch below.
            this.observedItems.Clear();
            // Clearing here means that a source without items, or a null source, leaves no
            // appointments.
            this.appointments.Clear();
            // The collection handler is swapped only when the source reference changed, so
            // rebuilding for the same source keeps its single subscription. A source that does not
            // raise collection changes compares as null.
            if (this.observedSource != this.AppointmentsSource as INotifyCollectionChanged)
            {
                if (this.observedSource != null)
                {
                    this.observedSource.CollectionChanged -= this.OnAppointmentsCollectionChanged;
                }

                // Null when the new source does not raise collection changes; such a source is
                // then read only on rebuilds.
                this.observedSource = this.AppointmentsSource as INotifyCollectionChanged;
                if (this.observedSource != null)
                {
                    this.observedSource.CollectionChanged += this.OnAppointmentsCollectionChanged;
                }
            }

            // A null or non-enumerable source skips the loop, but the view is still refreshed at
            // the end.
            if (this.AppointmentsSource is IEnumerable source)
            {
                foreach (object item in source)
                {
                    // A SchedulerAppointment item is used as the same instance, with its actual
                    // times overwritten below. Other items are mapped, and those that cannot be
                    // mapped are skipped.
                    SchedulerAppointment? appointment = item as SchedulerAppointment ?? this.CreateMappedAppointment(item);
                    if (appointment == null)
                    {
                        continue;
                    }

                    // Start and end are converted separately, each with its own time zone, into
                    // the scheduler's time zone.
                    appointment.ActualStartTime = AppointmentHelper.ConvertTimeToAppointmentTimeZone(appointment.StartTime, appointment.StartTimeZone, this.TimeZone);
                    appointment.ActualEndTime = AppointmentHelper.ConvertTimeToAppointmentTimeZone(appointment.EndTime, appointment.EndTimeZone, this.TimeZone);
                    // All-day appointments are normalized to whole days.
                    if (appointment.IsAllDay)
                    {
                        // Drops the time of day of the start, so all-day items begin at midnight.
                        appointment.ActualStartTime = appointment.ActualStartTime.Date;
                        // The end moves up to the next midnight when it has a time of day, or when
                        // it falls on the start day. 3rd 09:00–17:00 becomes 3rd–4th; 3rd–5th at
                        // midnight stays 3rd–5th; 3rd 00:00–3rd 00:00 becomes 3rd–4th.
                        appointment.ActualEndTime = appointment.ActualEndTime.Date.AddDays(appointment.ActualEndTime.TimeOfDay > TimeSpan.Zero || appointment.ActualEndTime.Date == appointment.ActualStartTime ? 1 : 0);
                    }

                    // A non-empty rule makes a Pattern even when RecurrenceId is set; otherwise a
                    // RecurrenceId makes a ChangedOccurrence, and anything else is Normal.
                    appointment.AppointmentType = !string.IsNullOrEmpty(appointment.RecurrenceRule) ? SchedulerAppointmentType.Pattern : appointment.RecurrenceId != null ? SchedulerAppointmentType.ChangedOccurrence : SchedulerAppointmentType.Normal;
                    // A null reminder collection is treated as empty.
                    foreach (SchedulerReminder reminder in appointment.Reminders ?? new ObservableCollection<SchedulerReminder>())
                    {
                        // Gives each reminder a link back to its appointment.
                        reminder.Appointment = appointment;
                    }

                    // Added only after the times and type are set, so readers of the list never
                    // see half-built appointments.
                    this.appointments.Add(appointment);
                    // The source item (a business object or a SchedulerAppointment) is observed,
                    // not a mapped copy; any of its property changes rebuilds every appointment.
                    if (item is INotifyPropertyChanged observed)
                    {
                        observed.PropertyChanged += this.OnAppointmentPropertyChanged;
                        // Remembered so that the next rebuild can detach exactly this handler.
                        this.observedItems.Add(observed);
                    }
                }
            }

            ((IScheduler)this).UpdateVisibleAppointment();
        }

        /// <summary>
        /// Makes an appointment from a business object through <see cref="AppointmentMapping"/>.
        /// </summary>
        private SchedulerAppointment? CreateMappedAppointment(object item)
        {
            // A mapping and DateTime values for both start and end are required; anything else
            // returns null, and the item is skipped.
            SchedulerAppointmentMapping? mapping = this.AppointmentMapping;
            if (mapping == null || this.GetMappedValue(item, mapping.StartTime) is not DateTime startTime || this.GetMappedValue(item, mapping.EndTime) is not DateTime endTime)
            {
                // A business object with no start or end time cannot be placed, so it yields no
                // appointment.
                return null;
            }

            // DataItem keeps the link to the business object, which RemoveAppointment, interaction
            // arguments and ShowSelectedAppointment use to reach it.
            var appointment = new SchedulerAppointment { StartTime = startTime, EndTime = endTime, DataItem = item };
            // Each time zone may be given as a TimeZoneInfo or as an id string.
            appointment.StartTimeZone = GetTimeZone(this.GetMappedValue(item, mapping.StartTimeZone));
            appointment.EndTimeZone = GetTimeZone(this.GetMappedValue(item, mapping.EndTimeZone));
            // An unmapped or null property becomes an empty string, and other values become their
            // string form.
            appointment.Subject = this.GetMappedValue(item, mapping.Subject)?.ToString() ?? string.Empty;
            appointment.Notes = this.GetMappedValue(item, mapping.Notes)?.ToString() ?? string.Empty;
            appointment.Location = this.GetMappedValue(item, mapping.Location)?.ToString() ?? string.Empty;
            // Only a boxed true counts; any other value, including a true string, gives false.
            appointment.IsAllDay = this.GetMappedValue(item, mapping.IsAllDay) is true;
            // The same pattern as IsAllDay: anything but a boxed true leaves the appointment
            // editable.
            appointment.IsReadOnly = this.GetMappedValue(item, mapping.IsReadOnly) is true;
            // A non-string value becomes null, so the item is not a pattern unless its rule is a
            // string.
            appointment.RecurrenceRule = this.GetMappedValue(item, mapping.RecurrenceRule) as string;
            // Any non-null value marks the appointment as a changed occurrence, unless it also has
            // a rule.
            appointment.RecurrenceId = this.GetMappedValue(item, mapping.RecurrenceId);
            // When unmapped or null, the appointment keeps the Id it was created with.
            appointment.Id = this.GetMappedValue(item, mapping.Id) ?? appointment.Id;
            object? background = this.GetMappedValue(item, mapping.Background);
            // A Brush is used as is and a Color is wrapped in a SolidColorBrush; any other value
            // keeps the default background.
            appointment.Background = background as Brush ?? (background is Color color ? new SolidColorBrush(color) : appointment.Background);
            // Only a Color is taken; otherwise the default text colour stays.
            appointment.TextColor = this.GetMappedValue(item, mapping.TextColorMapping) as Color ?? appointment.TextColor;
            // Only a Brush is taken; otherwise the default stroke stays.
            appointment.Stroke = this.GetMappedValue(item, mapping.StrokeMapping) as Brush ?? appointment.Stroke;
            // Only a sequence of DateTime is accepted, and it is copied into a new collection.
            if (this.GetMappedValue(item, mapping.RecurrenceExceptionDates) is IEnumerable<DateTime> exceptionDates)
            {
                appointment.RecurrenceExceptionDates = new ObservableCollection<DateTime>(exceptionDates);
            }

            // Strings are excluded because a string is itself a sequence of characters.
            if (this.GetMappedValue(item, mapping.ResourceIds) is IEnumerable resourceIds && resourceIds is not string)
            {
                appointment.ResourceIds = new ObservableCollection<object>(resourceIds.Cast<object>());
            }

            // Reminders need both a sequence of reminder objects and a reminder mapping; otherwise
            // the appointment has none.
            if (this.GetMappedValue(item, mapping.Reminders) is IEnumerable reminders && mapping.ReminderMapping != null)
            {
                appointment.Reminders = new ObservableCollection<SchedulerReminder>();
                foreach (object reminder in reminders)
                {
                    // A missing or non-TimeSpan lead time gives zero, and Data keeps the
                    // reminder's own business object.
                    appointment.Reminders.Add(new SchedulerReminder
                    {
                        TimeBeforeStart = this.GetMappedValue(reminder, mapping.ReminderMapping.TimeBeforeStart) is TimeSpan timeBeforeStart ? timeBeforeStart : TimeSpan.Zero,
                        IsDismissed = this.GetMappedValue(reminder, mapping.ReminderMapping.IsDismissed) is true,
                        Data = reminder,
                    });
                }
            }

            // The appointment is complete except for its actual times and type, which
            // UpdateAppointments sets.
            return appointment;
        }

        /// <summary>
        /// Reads the property of a business object that a mapping names, through the property cache; null when the mapping names none.
        /// </summary>
        private object? GetMappedValue(object item, string propertyName)
        {
            // Property lookups go through the shared cache, so each type and property name is
            // resolved there; a null result means the mapping names no readable property.
            return AppointmentPropertyInfo.Get(this.propertyInfoCache, item, propertyName)?.Accessor.GetValue(item);
        }

        /// <summary>
        /// Gets the time zone of a mapped value: a time zone, or the id of one.
        /// </summary>
        private static TimeZoneInfo? GetTimeZone(object? value)
        {
            // TryFindSystemTimeZoneById returns false for an unknown id, so an unknown id, or a
            // value of any other type, gives null.
            return value as TimeZoneInfo ?? (value is string id && TimeZoneInfo.TryFindSystemTimeZoneById(id, out TimeZoneInfo? timeZone) ? timeZone : null);
        }

        /// <summary>
        /// Makes the appointments again when the source collection changes.
        /// </summary>
        private void OnAppointmentsCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            // Any kind of collection change, whether add, remove, replace or reset, triggers the
            // same full rebuild.
            this.UpdateAppointments();
        }

        /// <summary>
        /// Makes the appointments again when an appointment (or business object) changes.
        /// </summary>
        private void OnAppointmentPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // A single property change rebuilds all appointments, so the cost grows with the size
            // of the source.
            this.UpdateAppointments();
        }

        /// <summary>
        /// Raises <see cref="ReminderAlertOpening"/> for the reminders that have come due and were not raised yet.
        /// </summary>
        private void CheckReminders()
        {
            // Now is converted from the local zone to the scheduler's zone, the same zone as
            // ActualEndTime.
            DateTime now = TimeZoneInfo.ConvertTime(DateTime.Now, TimeZoneInfo.Local, this.TimeZone);
            // Collected so that all reminders due in one tick are raised in a single event.
            var dueReminders = new List<SchedulerReminder>();
            // Patterns are skipped, and so are appointments that have already ended; only
            // appointments still running or to come are checked.
            foreach (SchedulerAppointment appointment in this.appointments.Where(appointment => appointment.AppointmentType != SchedulerAppointmentType.Pattern && appointment.ActualEndTime > now))
            {
                foreach (SchedulerReminder reminder in appointment.Reminders ?? new ObservableCollection<SchedulerReminder>())
                {
                    // The checks short-circuit, so Add runs only for undismissed reminders that
                    // are due. Add returns false for a reminder object already raised, so each
                    // reminder instance is raised at most once.
                    if (!reminder.IsDismissed && reminder.AlertTime <= now && this.alertedReminders.Add(reminder))
                    {
                        dueReminders.Add(reminder);
                    }
                }
            }

            // No event is raised when nothing came due.
            if (dueReminders.Count > 0)
            {
                ((IReminderInfo)this).RaiseReminderAlertOpening(new ReminderAlertOpeningEventArgs(dueReminders));
            }
        }

        #endregion

        #region Interaction

        /// <inheritdoc/>
        void IInteractionInfo.TriggerSchedulerInteractionEvent(bool isTapped, int tapCount, DateTime? selectedDate, SchedulerElement element, List<object>? appointments, bool isAgendaDayHeader, SchedulerResource? selectedResource, bool isKeyNavigation, int weekNumber, bool cellState)
        {
            // Arguments carry the business object of a mapped appointment, and the appointment
            // itself otherwise; a null list stays null.
            List<object>? items = appointments?.Select(appointment => appointment is SchedulerAppointment schedulerAppointment && schedulerAppointment.DataItem != null ? schedulerAppointment.DataItem : appointment).ToList();
            // Two or more taps count as a double tap. A single tap is a tap, and a non-tap with a
            // count of one is a long press; other combinations raise no gesture event.
            if (isTapped && tapCount >= 2)
            {
                ((ISchedulerTouchGesture)this).OnDoubleTappedCallBack(new SchedulerDoubleTappedEventArgs(selectedDate, items, element, weekNumber, selectedResource));
            }
            else if (isTapped)
            {
                ((ISchedulerTouchGesture)this).OnTappedCallBack(new SchedulerTappedEventArgs(selectedDate, items, element, weekNumber, selectedResource), isAgendaDayHeader);
            }
            else if (tapCount == 1)
            {
                ((ISchedulerTouchGesture)this).OnLongPressedCallBack(new SchedulerLongPressedEventArgs(selectedDate, items, element, weekNumber, selectedResource));
            }

            // The selection follows taps, or cell-state changes, on cells, the all-day area and
            // appointments. The flag set around it keeps OnSelectedDateChanged and
            // OnSelectedAppointmentChanged from pushing the selection back into the view that made
            // it.
            if ((isTapped || cellState) && (element == SchedulerElement.SchedulerCell || element == SchedulerElement.AllDayViewControl || element == SchedulerElement.Appointment))
            {
                this.isSelectionFromView = true;
                if (selectedResource != null)
                {
                    // The resource is set before the date, so the date change sees the new
                    // resource.
                    this.ResourceView.SelectedResourceId = selectedResource.Id;
                }

                // Raises SelectionChanged through OnSelectedDateChanged, but does not call the
                // layout back.
                this.SelectedDate = selectedDate;
                // Only a tap on an appointment selects one, the first of the arguments' items;
                // other elements clear the selected appointment.
                this.SelectedAppointment = element == SchedulerElement.Appointment ? items?.FirstOrDefault() : null;
                // Cleared right away, so later changes made from code reach the view again.
                this.isSelectionFromView = false;
            }

            // A single tap on a view-header date drills into that day when AllowViewNavigation is
            // on. It is skipped in the day views, which already show single days.
            if (isTapped && tapCount == 1 && element == SchedulerElement.ViewHeader && selectedDate != null && this.AllowViewNavigation && this.View != SchedulerView.Day && this.View != SchedulerView.TimelineDay)
            {
                // Set before View, so that OnViewChanged computes the visible dates of the tapped
                // date.
                this.DisplayDate = selectedDate.Value;
                // Timeline views drill into TimelineDay, and all other views into Day.
                this.View = SchedulerViewHelper.IsTimelineView(this.View) ? SchedulerView.TimelineDay : SchedulerView.Day;
            }
        }

        /// <inheritdoc/>
        bool IInteractionInfo.CanHighlightView()
        {
            // Either a handler or a command is enough for the view to highlight tapped elements.
            return this.Tapped != null || this.TappedCommand != null;
        }

        /// <inheritdoc/>
        void ISchedulerTouchGesture.OnTappedCallBack(SchedulerTappedEventArgs tappedEventArgs, bool isAgendaDayHeader)
        {
            // The event runs before the command, and both get the same arguments.
            this.Tapped?.Invoke(this, tappedEventArgs);
            ((IAppointmentViewInfo)this).TriggerTapCommand(tappedEventArgs);
        }

        /// <inheritdoc/>
        void ISchedulerTouchGesture.OnDoubleTappedCallBack(SchedulerDoubleTappedEventArgs doubleTappedEventArgs)
        {
            // Same order as a tap: the event first, then the command.
            this.DoubleTapped?.Invoke(this, doubleTappedEventArgs);
            ((IAppointmentViewInfo)this).TriggerDoubleTapCommand(doubleTappedEventArgs);
        }

        /// <inheritdoc/>
        void ISchedulerTouchGesture.OnLongPressedCallBack(SchedulerLongPressedEventArgs longPressEventArgs)
        {
            // Same order as a tap: the event first, then the command.
            this.LongPressed?.Invoke(this, longPressEventArgs);
            ((IAppointmentViewInfo)this).TriggerLongPressCommand(longPressEventArgs);
        }

        /// <summary>
        /// Receives the vertical scroll of the time slots; the views keep their own rulers in step, so nothing else follows it.
        /// </summary>
        void ISchedulerTouchGesture.OnDaysViewScrolled(double scrollOffset, DateTime visibleDate)
        {
        }

        /// <inheritdoc/>
        bool IAppointmentViewInfo.CanRaiseTapCommand()
        {
            // Each CanRaise check tests only that a command is set; CanExecute is asked later, in
            // the matching Trigger method.
            return this.TappedCommand != null;
        }

        /// <inheritdoc/>
        bool IAppointmentViewInfo.CanRaiseDoubleTapCommand()
        {
            return this.DoubleTappedCommand != null;
        }

        /// <inheritdoc/>
        bool IAppointmentViewInfo.CanRaiseLongPressCommand()
        {
            return this.LongPressedCommand != null;
        }

        /// <inheritdoc/>
        bool IAppointmentViewInfo.CanRaiseSelectionChangedCommand()
        {
            return this.SelectionChangedCommand != null;
        }

        /// <inheritdoc/>
        bool IAppointmentViewInfo.CanRaiseViewChangedCommand()
        {
            return this.ViewChangedCommand != null;
        }

        /// <inheritdoc/>
        void IAppointmentViewInfo.TriggerTapCommand(SchedulerTappedEventArgs tappedEventArgs)
        {
            // The non-null check comes first, so the null-forgiving operator on the command is
            // backed.
            if (((IAppointmentViewInfo)this).CanRaiseTapCommand() && this.TappedCommand!.CanExecute(tappedEventArgs))
            {
                this.TappedCommand.Execute(tappedEventArgs);
            }
        }

        /// <inheritdoc/>
        void IAppointmentViewInfo.TriggerDoubleTapCommand(SchedulerDoubleTappedEventArgs doubleTappedEventArgs)
        {
            // Runs the command only when it is set and its CanExecute accepts the arguments.
            if (((IAppointmentViewInfo)this).CanRaiseDoubleTapCommand() && this.DoubleTappedCommand!.CanExecute(doubleTappedEventArgs))
            {
                this.DoubleTappedCommand.Execute(doubleTappedEventArgs);
            }
        }

        /// <inheritdoc/>
        void IAppointmentViewInfo.TriggerLongPressCommand(SchedulerLongPressedEventArgs longPressedEventArgs)
        {
            // The same guard as the tap command, for long presses.
            if (((IAppointmentViewInfo)this).CanRaiseLongPressCommand() && this.LongPressedCommand!.CanExecute(longPressedEventArgs))
            {
                this.LongPressedCommand.Execute(longPressedEventArgs);
            }
        }

        /// <inheritdoc/>
        void IAppointmentViewInfo.TriggerSelectionChangedCommand(SchedulerSelectionChangedEventArgs selectionchangedEventArgs)
        {
            // Called from OnSelectedDateChanged after SelectionChanged, for both view and code
            // changes.
            if (((IAppointmentViewInfo)this).CanRaiseSelectionChangedCommand() && this.SelectionChangedCommand!.CanExecute(selectionchangedEventArgs))
            {
                this.SelectionChangedCommand.Execute(selectionchangedEventArgs);
            }
        }

        /// <inheritdoc/>
        void IAppointmentViewInfo.TriggerViewChangedCommand(SchedulerViewChangedEventArgs viewChangedEventArgs)
        {
            // Called from IScheduler.UpdateVisibleDates after the ViewChanged event.
            if (((IAppointmentViewInfo)this).CanRaiseViewChangedCommand() && this.ViewChangedCommand!.CanExecute(viewChangedEventArgs))
            {
                this.ViewChangedCommand.Execute(viewChangedEventArgs);
            }
        }

        /// <inheritdoc/>
        void ISchedulerKeyListener.ProcessKeyDown(KeyEventArgs args)
        {
            ((ISchedulerKeyListener)this).RemoveHeaderButtonFocus();
            // Header button focus is cleared on any key. Only arrow keys reach the view, and only
            // when a layout and visible dates exist.
            if (this.schedulerLayout == null || this.visibleDates.Count == 0 || (args.Key != KeyboardKey.Left && args.Key != KeyboardKey.Right && args.Key != KeyboardKey.Up && args.Key != KeyboardKey.Down))
            {
                return;
            }

            // With nothing selected, navigation starts on the first visible date at the days
            // view's StartHour; a value of 8.5 gives 08:30.
            DateTime selectedDate = this.SelectedDate ?? this.visibleDates[0].Date.AddHours(this.DaysView.StartHour);
            // The layout moves the selection from this date according to the key.
            this.schedulerLayout.OnKeyDown(args, selectedDate, false);
        }

        /// <inheritdoc/>
        void ISchedulerKeyListener.SwipeOnKeyNavigation(KeyEventArgs args, DateTime selectedDateTime, SchedulerResource? schedulerResouece)
        {
            // A selection moved past the last visible date moves the view a period forward.
            if (selectedDateTime.Date > this.visibleDates[this.visibleDates.Count - 1].Date)
            {
                this.Forward();
            }
            else if (selectedDateTime.Date < this.visibleDates[0].Date)
            {
                // A selection moved before the first visible date moves the view a period back.
                this.Backward();
            }

            // Passed on only when the date is now visible; if the dates did not move far enough,
            // for example at the minimum or maximum date, the key has no further effect.
            if (this.visibleDates.Contains(selectedDateTime.Date))
            {
                this.schedulerLayout?.OnKeyDown(args, selectedDateTime, true, schedulerResouece);
            }
        }

        #endregion

        #region Drag And Drop

        /// <inheritdoc/>
        DragAndDropController IDragAndDropInfo.DragAndDropController => this.dragAndDropController;

        /// <inheritdoc/>
        object? IDragAndDropInfo.PlatformView => this.Handler?.PlatformView;

        /// <inheritdoc/>
        void IDragAndDropInfo.RaiseAppointmentDragStartingEvent(AppointmentDragStartingEventArgs dragStartingEventArgs)
        {
            // Drag events are raised only when handlers are attached; the arguments come from the
            // drag controller.
            this.AppointmentDragStarting?.Invoke(this, dragStartingEventArgs);
        }

        /// <inheritdoc/>
        void IDragAndDropInfo.RaiseAppointmentDragOverEvent(AppointmentDragOverEventArgs dragOverEventArgs)
        {
            // Raised while an appointment is dragged over the view.
            this.AppointmentDragOver?.Invoke(this, dragOverEventArgs);
        }

        /// <inheritdoc/>
        void IDragAndDropInfo.RaiseAppointmentDropEvent(AppointmentDropEventArgs dropEventArgs)
        {
            // Raised when an appointment is dropped.
            this.AppointmentDrop?.Invoke(this, dropEventArgs);
        }

        /// <inheritdoc/>
        void IDragAndDropInfo.UpdateScrollOnDrag(AutoScrollPosition autoScrollPosition)
        {
            // Forwarded to the layout, which scrolls while an appointment is dragged to an edge.
            this.schedulerLayout?.UpdateScrollOnDrag(autoScrollPosition);
        }

        /// <inheritdoc/>
        double IDragAndDropInfo.GetAllDayHeight(bool isAllDayAppDragged)
        {
            // Only the day view has an all-day area, so every other layout reports zero.
            return this.schedulerLayout is DayViewControl dayViewControl ? dayViewControl.GetAllDayLayoutHeight() : 0;
        }

        /// <inheritdoc/>
        List<DateTime> IDragAndDropInfo.GetDisabledDates()
        {
            // The same visible dates that fail the selectable-day predicate.
            return this.GetDisabledDates();
        }

        /// <inheritdoc/>
        AutoScrollPosition IDragAndDropInfo.GetAutoScrollPosition(AppointmentViewInfo appViewInfo, Point dragStartPoint, Point draggingPoint)
        {
            // Without a layout there is no position to scroll toward.
            return this.schedulerLayout?.GetAutoScrollPosition(appViewInfo, dragStartPoint, draggingPoint) ?? AutoScrollPosition.None;
        }

        /// <inheritdoc/>
        (DateTime, SchedulerResource?) IDragAndDropInfo.GetPositionToDateTime(Rect appViewRect, Point dragStartPoint, Point draggingPoint)
        {
            // Without a layout, the drop falls back to the display date with no resource.
            return this.schedulerLayout?.GetPositionToDateTime(appViewRect, dragStartPoint, draggingPoint) ?? (this.DisplayDate, null);
        }

        /// <inheritdoc/>
        void IDragAndDropInfo.AddDraggableAppointmentView(DragAppointmentView popupView)
        {
            // Added as a child, so ArrangeContent gives the preview the whole scheduler's bounds.
            this.Add(popupView);
        }

        /// <inheritdoc/>
        void IDragAndDropInfo.RemoveDraggableAppointmentView(DragAppointmentView popupView)
        {
            // Removed when the drag ends, so it no longer covers the view.
            this.Remove(popupView);
        }

        #endregion

        #region Resources

        /// <inheritdoc/>
        List<SchedulerResource> IResourceViewInfo.SchedulerResources => this.schedulerResources;

        /// <inheritdoc/>
        double IResourceViewInfo.TimelineAppointmentHeight => 50;

        /// <inheritdoc/>
        Dictionary<object, double> IResourceViewInfo.ResourceHeightInfo => this.resourceHeightInfo;

        /// <inheritdoc/>
        Dictionary<object, int> IResourceViewInfo.ResourceAppointmentsCountInfo => this.resourceAppointmentsCountInfo;

        /// <summary>
        /// Scrolls the resource rows of the timeline views; the timeline view keeps its resource header in step with its rows itself.
        /// </summary>
        void IResourceViewInfo.UpdateResourceScrollChange(double verticalOffset, bool isHeaderScrolled)
        {
        }

        /// <summary>
        /// Lays the resources out for a new view; the resource view has no layout of its own here.
        /// </summary>
        void IResourceViewInfo.UpdateResourceLayout(SchedulerView oldSchedulerView)
        {
        }

        /// <inheritdoc/>
        void IResourceViewInfo.UpdateResourceViewSettingsChanged(bool layoutChangeRequired, bool timeSlotsChangeRequired, bool isCollectionChanged)
        {
            // The three flags are ignored; any resource setting change re-lays out the whole view.
            this.schedulerLayout?.InvalidateLayout();
        }

        /// <inheritdoc/>
        void IResourceViewInfo.UpdateResourceHeightInfo(Dictionary<object, double> resourceHeightInfo, Dictionary<object, int> resourceAppointmentsCountInfo, bool isLayoutRequired)
        {
            // The dictionaries are stored by reference, not copied, so later changes the caller
            // makes to them are seen here.
            this.resourceHeightInfo = resourceHeightInfo;
            this.resourceAppointmentsCountInfo = resourceAppointmentsCountInfo;
            // Re-layout happens only when the caller asks for it; otherwise the new sizes take
            // effect on the next layout.
            if (isLayoutRequired)
            {
                this.schedulerLayout?.InvalidateLayout();
            }
        }

        /// <inheritdoc/>
        void IResourceViewInfo.UpdateParent(SchedulerResource schedulerResource)
        {
            // Parents each resource to the scheduler as it is built in UpdateResources.
            schedulerResource.Parent = this;
        }

        #endregion

        #region Theme

        /// <inheritdoc/>
        ResourceDictionary IParentThemeElement.GetThemeDictionary()
        {
            // A new style dictionary is returned on each call.
            return new SfSchedulerStyles();
        }

        /// <inheritdoc/>
        void IThemeElement.OnControlThemeChanged(string oldTheme, string newTheme)
        {
            // Redraws so that the theme's new resources are painted.
            this.schedulerLayout?.InvalidateDrawView();
        }

        /// <inheritdoc/>
        void IThemeElement.OnCommonThemeChanged(string oldTheme, string newTheme)
        {
        }

        #endregion

        #region Layout

        /// <summary>
        /// Measures the header bar at its height, the view below it, and the drop-downs and the other views (busy indicator, drag preview) over the whole scheduler.
        /// </summary>
        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            // The header bar's height is fixed by SchedulerHeaderLayout, not measured.
            double headerHeight = SchedulerHeaderLayout.HeaderHeight;
            Size size = Size.Zero;
            foreach (View child in this.Children)
            {
                // Only the current layout counts as the view; drop-downs, the busy indicator and
                // drag previews are measured over the full area.
                bool isView = child == this.schedulerLayout as View;
                // The header is measured at its fixed height and the view gets what remains, never
                // below zero. With a constraint of 600 and a header of 50, the view is measured at
                // 550.
                Size childSize = child.Measure(widthConstraint, child == this.headerLayout ? headerHeight : isView ? Math.Max(0, heightConstraint - headerHeight) : heightConstraint);
                // The size takes the widest child, and the tallest of the view's height plus the
                // header and the other children's heights.
                size = new Size(Math.Max(size.Width, childSize.Width), Math.Max(size.Height, childSize.Height + (isView ? headerHeight : 0)));
            }

            // The header alone sizes the scheduler when no view exists.
            return size;
        }

        /// <summary>
        /// Arranges the header bar at the top, the view below it, the drop-downs below their buttons and the other views over the whole scheduler.
        /// </summary>
        protected override Size ArrangeContent(Rect bounds)
        {
            // The same fixed header height as in MeasureContent, so measuring and arranging agree.
            double headerHeight = SchedulerHeaderLayout.HeaderHeight;
            foreach (View child in this.Children)
            {
                // For bounds of 400 by 600 with a header of 50, the header gets (0,0,400,50) and
                // the view (0,50,400,550). The drop-downs get the rects the header computes below
                // their buttons, and every other child gets the full bounds.
                child.Arrange(child == this.headerLayout ? new Rect(0, 0, bounds.Width, headerHeight)
                    : child == this.schedulerLayout as View ? new Rect(0, headerHeight, bounds.Width, Math.Max(0, bounds.Height - headerHeight))
                    : child == this.calendarViewDropDown ? this.headerLayout.GetDropDownRect("DatePicker", CalendarViewDropDown.DropDownSize)
                    : child == this.allowedViewsDropDown ? this.headerLayout.GetDropDownRect("Views", child.DesiredSize)
                    : bounds);
            }

            Size size = bounds.Size;
            // A selection made before the first layout is shown on the first arrange that has a
            // view and a positive width, since the view must be laid out to show it.
            if (this.isAppointmentSelectionPending && this.schedulerLayout != null && bounds.Width > 0)
            {
                // Cleared before showing, so a later arrange does not repeat it.
                this.isAppointmentSelectionPending = false;
                this.ShowSelectedAppointment();
            }

            return size;
        }

        /// <inheritdoc/>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            // Only a non-empty brush is painted, reduced to one colour over the dirty area.
            if (this.Background is Brush background && !background.IsEmpty)
            {
                canvas.FillColor = SchedulerViewHelper.BrushToColorConverter(background);
                canvas.FillRectangle(dirtyRect);
            }
        }

        /// <inheritdoc/>
        protected override void OnPropertyChanged(string? propertyName = null)
        {
            // The base class runs first, so FlowDirection already has its new value when the view
            // is rebuilt.
            base.OnPropertyChanged(propertyName);
            if (propertyName == nameof(this.FlowDirection))
            {
                // The view is built again from scratch under the new direction.
                this.CreateSchedulerLayout();
            }
        }

        /// <summary>
        /// Gets the dates a view shows for a date: the days from the date in the Day view, the week of the date in the Week view (its working days in WorkWeek), the month of the date in the Agenda view,
        /// and in the Month view the six weeks of the date's month (or its number of visible weeks from the date's week).
        /// </summary>
        internal List<DateTime> GetVisibleDates(DateTime date, SchedulerView? schedulerView = null)
        {
            // Callers may ask for another view's dates, as the header does for TimelineDay.
            SchedulerView view = schedulerView ?? this.View;
            // The date is clamped to the minimum and maximum and its time dropped. With a minimum
            // of the 5th at 10:00, a date of the 2nd gives the 5th at midnight.
            date = (date < this.MinimumDateTime ? this.MinimumDateTime : date > this.MaximumDateTime ? this.MaximumDateTime : date).Date;
            // The days view's count is also used for the timeline day, week and work-week views.
            int numberOfVisibleDays = this.DaysView.NumberOfVisibleDays;
            if (view == SchedulerView.Agenda || view == SchedulerView.TimelineMonth)
            {
                // The whole calendar month of the date: February 2024 gives 29 dates, from the 1st
                // to the 29th.
                return Enumerable.Range(0, DateTime.DaysInMonth(date.Year, date.Month)).Select(day => new DateTime(date.Year, date.Month, 1).AddDays(day)).ToList();
            }

            if (view == SchedulerView.Month)
            {
                // The number of weeks comes from the month view settings through the helper.
                int weeks = SchedulerViewHelper.GetNumberOfVisibleWeeks(this.MonthView);
                // Six weeks anchor on the week of the month's first day, and fewer weeks anchor on
                // the date's own week.
                DateTime first = SchedulerDateTimeHelper.GetWeekStartDate(weeks == 6 ? new DateTime(date.Year, date.Month, 1) : date, this.FirstDayOfWeek);
                // The grid holds weeks times seven consecutive dates: 42 for six weeks, 14 for
                // two.
                return Enumerable.Range(0, weeks * 7).Select(day => first.AddDays(day)).ToList();
            }

            if (view == SchedulerView.Day || view == SchedulerView.TimelineDay)
            {
                // A count of zero or less is treated as one day. A count of 3 gives the date and
                // the two days after it.
                return Enumerable.Range(0, numberOfVisibleDays > 0 ? numberOfVisibleDays : 1).Select(day => date.AddDays(day)).ToList();
            }

            DateTime weekStart = SchedulerDateTimeHelper.GetWeekStartDate(date, this.FirstDayOfWeek);
            // Seven consecutive days from the week start.
            IEnumerable<DateTime> week = Enumerable.Range(0, 7).Select(day => weekStart.AddDays(day));
            if (view == SchedulerView.WorkWeek || view == SchedulerView.TimelineWorkWeek)
            {
                SchedulerWeekDays nonWorkingDays = this.DaysView.NonWorkingDays;
                // Each day's bit is 1 shifted by its DayOfWeek value, so Sunday (0) is 1 and
                // Saturday (6) is 64, matching SchedulerWeekDays. With non-working days set to
                // Sunday and Saturday (65), Monday's bit 2 masks to 0 and is kept, while
                // Saturday's bit 64 is dropped.
                week = week.Where(day => (nonWorkingDays & (SchedulerWeekDays)(1 << (int)day.DayOfWeek)) == 0);
            }

            // A positive count keeps only the first days. In the Week view, 3 gives the first
            // three days of the week; otherwise the full week, or the working days, are kept.
            return week.Take(numberOfVisibleDays > 0 ? numberOfVisibleDays : 7).ToList();
        }

        /// <summary>
        /// Gets the visible dates that can't be selected.
        /// </summary>
        internal List<DateTime> GetDisabledDates()
        {
            // The predicate is asked about every visible date on each call.
            return this.visibleDates.Where(date => !((IScheduler)this).IsSelectableDayPredicate(date)).ToList();
        }

        /// <summary>
        /// Replaces the view with a new one for the current view type, dates, appointments and selection.
        /// </summary>
        private void CreateSchedulerLayout()
        {
            // The old view is detached and removed before a new one is built, and the field is
            // cleared, so that views with no layout leave it null.
            if (this.schedulerLayout != null)
            {
                this.schedulerLayout.RemoveHandler();
                this.Remove((View)this.schedulerLayout);
                this.schedulerLayout = null;
            }

            if (this.View == SchedulerView.Agenda)
            {
                // The agenda view gets only the dates and reads its appointments back through this
                // scheduler.
                var agendaViewControl = new AgendaViewControl(this, this, this.visibleDates);
                this.schedulerLayout = agendaViewControl;
                this.Add(agendaViewControl);
                ((INotifySchedulerLayout)agendaViewControl).UpdateLayoutInteraction(this.ShowBusyIndicator);
                // Agenda takes no time regions or appointment selection, so building stops here.
                return;
            }

            if (this.View == SchedulerView.Month)
            {
                // The month view is built with the dates, the disabled dates, the visible
                // appointments and the selected date.
                var monthViewControl = new MonthViewControl(this, this.visibleDates, this.GetDisabledDates(), ((ISchedulerViewInfo)this).GetVisibleAppointments(this.visibleDates), this.SelectedDate);
                this.schedulerLayout = monthViewControl;
                this.Add(monthViewControl);
                ((INotifySchedulerLayout)monthViewControl).UpdateLayoutInteraction(this.ShowBusyIndicator);
                // A selected appointment is shown on the next arrange, once the month grid has a
                // size.
                this.isAppointmentSelectionPending = this.SelectedAppointment != null;
                return;
            }

            // Any view type other than agenda, month, vertical time-slot or timeline builds no
            // layout.
            if (!SchedulerViewHelper.IsVerticalTimeSlotView(this.View) && !SchedulerViewHelper.IsTimelineView(this.View))
            {
                return;
            }

            // Both time-region collections are converted to the current time zone before a
            // time-slot view reads them.
            TimeRegionHelper.UpdateTimeRegions(this.TimeZone, this.DaysView.TimeRegions);
            TimeRegionHelper.UpdateTimeRegions(this.TimeZone, this.TimelineView.TimeRegions);
            // Cleared for each new view; the view sets it again if it needs virtualization.
            this.isVirtualizationNeeded = false;
            // Timeline views get a TimelineViewControl, and vertical time-slot views a
            // DayViewControl, both built from the same inputs.
            SchedulerLayout dayViewControl = SchedulerViewHelper.IsTimelineView(this.View)
                ? new TimelineViewControl(this, this.visibleDates, this.GetDisabledDates(), ((ISchedulerViewInfo)this).GetVisibleAppointments(this.visibleDates), this.SelectedDate)
                : new DayViewControl(this, this.visibleDates, this.GetDisabledDates(), ((ISchedulerViewInfo)this).GetVisibleAppointments(this.visibleDates), this.SelectedDate);
            this.schedulerLayout = (INotifySchedulerLayout)dayViewControl;
            // Added before scrolling, so the view is a child when it takes its scroll position.
            this.Add(dayViewControl);
            ((INotifyTimeSlotLayout)dayViewControl).UpdateScrollPosition(this.DisplayDate);
            ((INotifySchedulerLayout)dayViewControl).UpdateLayoutInteraction(this.ShowBusyIndicator);
            // As in the month view, a selected appointment waits for the first arrange with a
            // size.
            this.isAppointmentSelectionPending = this.SelectedAppointment != null;
        }

        /// <summary>
        /// Shows the selected appointment in the view (selected and scrolled into view).
        /// </summary>
        private void ShowSelectedAppointment()
        {
            object? selected = this.SelectedAppointment;
            // SelectedAppointment may be a SchedulerAppointment or a business object; a business
            // object is matched by reference against each appointment's DataItem.
            SchedulerAppointment? appointment = selected as SchedulerAppointment ?? this.appointments.FirstOrDefault(candidate => candidate.DataItem == selected);
            // A pattern itself is never drawn, so it is replaced by its first visible occurrence
            // with the same Id. When none is visible, the result is null and the date is selected
            // instead.
            if (appointment != null && appointment.AppointmentType == SchedulerAppointmentType.Pattern)
            {
                appointment = ((ISchedulerViewInfo)this).GetVisibleAppointments(this.visibleDates).FirstOrDefault(occurrence => Equals(occurrence.Id, appointment.Id));
            }

            // Either the selected date or the appointment is passed, never both.
            this.schedulerLayout?.UpdateSelection(appointment == null ? this.SelectedDate : null, appointment);
        }

        /// <summary>
        /// Moves the visible dates a period on or back, within the minimum and maximum dates.
        /// </summary>
        private void Navigate(int direction)
        {
            // Without dates there is nothing to move from.
            if (this.visibleDates.Count == 0)
            {
                return;
            }

            // The day views move by their number of visible days, and the week views by 7.
            int days = this.View == SchedulerView.Day || this.View == SchedulerView.TimelineDay ? this.visibleDates.Count : 7;
            // Agenda and timeline month move the first visible date, which is the 1st, by whole
            // months. The others move the first date by direction times days and keep the display
            // date's time of day.
            DateTime target = this.View == SchedulerView.Agenda || this.View == SchedulerView.TimelineMonth ? this.visibleDates[0].AddMonths(direction) : this.visibleDates[0].Date.AddDays(direction * days).Add(this.DisplayDate.TimeOfDay);
            // For month-based views, days becomes the target month's length, which the range check
            // below uses.
            days = this.View == SchedulerView.Agenda || this.View == SchedulerView.TimelineMonth ? DateTime.DaysInMonth(target.Year, target.Month) : days;

            // The Month view moves by a month when it shows six weeks, else by its weeks.
            if (this.View == SchedulerView.Month)
            {
                // The middle date always lies inside the displayed month, while the first and last
                // may not.
                DateTime month = this.visibleDates[this.visibleDates.Count / 2];
                bool isMonth = SchedulerViewHelper.GetNumberOfVisibleWeeks(this.MonthView) == 6;
                // For six weeks, the 1st of the next or previous month is the target: a middle
                // date of 16 March moving forward gives 1 April. Otherwise the grid shifts by its
                // own length, 14 dates for two weeks.
                target = isMonth ? new DateTime(month.Year, month.Month, 1).AddMonths(direction) : this.visibleDates[0].AddDays(direction * this.visibleDates.Count);
                // The target month's length in six-week mode, or the grid length otherwise.
                days = isMonth ? DateTime.DaysInMonth(target.Year, target.Month) : this.visibleDates.Count;
            }

            // The next dates start no later than the maximum date and the previous ones end no earlier than the minimum date.
            if (target.Date <= this.MaximumDateTime.Date && target.Date.AddDays(days - 1) >= this.MinimumDateTime.Date && !this.GetVisibleDates(target).SequenceEqual(this.visibleDates))
            {
                // Set only when the new period starts no later than the maximum date, ends no
                // earlier than the minimum date, and would show different dates; otherwise the
                // view stays where it is.
                this.DisplayDate = target;
            }
        }

        /// <summary>
        /// Works out the visible dates again and hands them to the view when they changed.
        /// </summary>
        private void UpdateVisibleDates()
        {
            // Computed for the current view, with the display date clamped to the minimum and
            // maximum.
            List<DateTime> dates = this.GetVisibleDates(this.DisplayDate);
            // Passed on only when the dates differ, so re-setting an equal date raises no
            // ViewChanged. The view type passed is the current one, so the existing layout is
            // updated in place.
            if (!dates.SequenceEqual(this.visibleDates))
            {
                ((IScheduler)this).UpdateVisibleDates(dates, this.visibleDates, this.View, dates, dates);
            }
        }

        /// <summary>
        /// Starts the minute timer when the scheduler is shown.
        /// </summary>
        private void OnLoaded(object? sender, EventArgs e)
        {
            // Created once and reused across later loads.
            if (this.minuteTimer == null)
            {
                this.minuteTimer = this.Dispatcher.CreateTimer();
                // Ticks once a minute, which is as fine as the current-time and reminder checks
                // go.
                this.minuteTimer.Interval = TimeSpan.FromMinutes(1);
                this.minuteTimer.Tick += this.OnMinuteTimerTick;
            }

            // Started on every load, matching the stop in OnUnloaded.
            this.minuteTimer.Start();
            // On-demand appointments are asked for as soon as the scheduler is shown.
            this.QueryVisibleAppointments();
        }

        /// <summary>
        /// Asks for the appointments of the visible dates when the app loads them on demand.
        /// </summary>
        private void QueryVisibleAppointments()
        {
            // Asks only when there are dates and a handler or command is set.
            if (this.visibleDates.Count > 0 && ((IAppointmentViewInfo)this).CanRaiseQueryAppointments())
            {
                // TriggerQueryAppointments computes dates from the date it is given, and a
                // six-week month grid is built from that date's month. The first grid date can lie
                // in the previous month, so the middle date is passed instead. For the other
                // views, the first visible date gives the same dates again.
                bool isMonth = this.View == SchedulerView.Month && SchedulerViewHelper.GetNumberOfVisibleWeeks(this.MonthView) == 6;
                ((IAppointmentViewInfo)this).TriggerQueryAppointments(isMonth ? this.visibleDates[this.visibleDates.Count / 2] : this.visibleDates[0]);
            }
        }

        /// <summary>
        /// Stops the minute timer when the scheduler is no longer shown.
        /// </summary>
        private void OnUnloaded(object? sender, EventArgs e)
        {
            // Stopped but kept, so the next load restarts the same timer.
            this.minuteTimer?.Stop();
        }

        /// <summary>
        /// Moves the current-time indicator and today on, and raises the reminders that came due.
        /// </summary>
        private void OnMinuteTimerTick(object? sender, EventArgs e)
        {
            // Moves today's highlight and the current-time indicator on, every minute.
            this.schedulerLayout?.UpdateTodayTimer();
            if (this.EnableReminder)
            {
                // Reminders are checked only while EnableReminder is on.
                this.CheckReminders();
            }
        }

        #endregion

        #region Property Changed

        /// <summary>
        /// Shows the new view with the visible dates of the display date.
        /// </summary>
        private static void OnViewChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var scheduler = (SfScheduler)bindable;
            // The old dates are kept for the ViewChanged arguments.
            List<DateTime> oldDates = scheduler.visibleDates;
            // Set before the layout is built, because the new layout is constructed from these
            // dates.
            scheduler.visibleDates = scheduler.GetVisibleDates(scheduler.DisplayDate);
            // The previous view type passed below differs from View, so UpdateVisibleDates does
            // not update the layout it has just built again.
            scheduler.CreateSchedulerLayout();
            ((IScheduler)scheduler).UpdateVisibleDates(scheduler.visibleDates, oldDates, (SchedulerView)oldValue, scheduler.visibleDates, scheduler.visibleDates);
        }

        /// <summary>
        /// Shows the dates of the new display date and scrolls its time into view.
        /// </summary>
        private static void OnDisplayDateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var scheduler = (SfScheduler)bindable;
            // A no-op when the new date shows the same dates.
            scheduler.UpdateVisibleDates();
            (scheduler.schedulerLayout as INotifyTimeSlotLayout)?.UpdateScrollPosition((DateTime)newValue);
        }

        /// <summary>
        /// Raises <see cref="SelectionChanged"/>, and shows a selection made from code.
        /// </summary>
        private static void OnSelectedDateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // SelectionChanged and its command run for every change, from the view or from code.
            var scheduler = (SfScheduler)bindable;
            var args = new SchedulerSelectionChangedEventArgs((DateTime?)newValue, (DateTime?)oldValue);
            scheduler.SelectionChanged?.Invoke(scheduler, args);
            ((IAppointmentViewInfo)scheduler).TriggerSelectionChangedCommand(args);
            // Only changes made from code are pushed into the view; the view already shows its
            // own.
            if (!scheduler.isSelectionFromView)
            {
                scheduler.schedulerLayout?.UpdateSelection((DateTime?)newValue);
            }
        }

        /// <summary>
        /// Shows an appointment selected from code (after the first layout, when the view has not been laid out yet).
        /// </summary>
        private static void OnSelectedAppointmentChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var scheduler = (SfScheduler)bindable;
            // A selection the view made is already shown there.
            if (scheduler.isSelectionFromView)
            {
                return;
            }

            // A zero width means the scheduler has not been laid out yet, so showing waits for
            // ArrangeContent.
            if (scheduler.Width > 0)
            {
                scheduler.ShowSelectedAppointment();
            }
            else
            {
                scheduler.isAppointmentSelectionPending = true;
            }
        }

        /// <summary>
        /// Works out the visible and disabled dates again after the date range, first day of week or selectable days changed.
        /// </summary>
        private static void OnDateRangeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The minimum date, the maximum date, the first day of week and the predicate all
            // change which dates show and which are disabled.
            var scheduler = (SfScheduler)bindable;
            // Recomputed first, so the disabled dates below are taken from the new visible dates.
            scheduler.UpdateVisibleDates();
            // Handed to the layout even when the visible dates did not change.
            scheduler.schedulerLayout?.UpdateDisabledDatesChange(scheduler.GetDisabledDates());
            // The same redraw key is used for every change this callback handles.
            scheduler.schedulerLayout?.InvalidateDrawView("MinimumDateTime");
        }

        /// <summary>
        /// Makes the appointments from the new source or mapping.
        /// </summary>
        private static void OnAppointmentsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((SfScheduler)bindable).UpdateAppointments();
        }

        /// <summary>
        /// Converts the appointments and time regions to the new time zone.
        /// </summary>
        private static void OnTimeZoneChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Time regions are converted first, then appointments are rebuilt with the new zone,
            // then the view redraws its regions.
            var scheduler = (SfScheduler)bindable;
            TimeRegionHelper.UpdateTimeRegions(scheduler.TimeZone, scheduler.DaysView.TimeRegions);
            TimeRegionHelper.UpdateTimeRegions(scheduler.TimeZone, scheduler.TimelineView.TimeRegions);
            // Every appointment's actual times are recomputed against the new zone.
            scheduler.UpdateAppointments();
            (scheduler.schedulerLayout as INotifyTimeSlotLayout)?.UpdateTimeRegions();
        }

        /// <summary>
        /// Parents new settings to the scheduler and follows the days view's changes.
        /// </summary>
        private static void OnSettingsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Every settings object that is an Element is parented to the scheduler.
            var scheduler = (SfScheduler)bindable;
            if (newValue is Element settings)
            {
                settings.Parent = scheduler;
            }

            // A new days view replaces the old one's handler with its own.
            if (newValue is SchedulerDaysView daysView)
            {
                if (scheduler.observedDaysView != null)
                {
                    scheduler.observedDaysView.PropertyChanged -= scheduler.OnDaysViewPropertyChanged;
                }

                scheduler.observedDaysView = daysView;
                daysView.PropertyChanged += scheduler.OnDaysViewPropertyChanged;
                // The new settings bring their own time-region collections, so both are observed
                // afresh.
                scheduler.ObserveTimeRegions();
                // Rebuilt only when replacing earlier settings; the first assignment, with no old
                // value, builds nothing here.
                if (oldValue != null)
                {
                    scheduler.visibleDates = scheduler.GetVisibleDates(scheduler.DisplayDate);
                    scheduler.CreateSchedulerLayout();
                }
            }
            else if (newValue is SchedulerResourceView resourceView)
            {
                // The handler is detached from the old resource view so it no longer triggers
                // rebuilds.
                if (oldValue is SchedulerResourceView oldResourceView)
                {
                    oldResourceView.SchedulerPropertyChanged -= scheduler.OnResourceViewPropertyChanged;
                }

                resourceView.SchedulerPropertyChanged += scheduler.OnResourceViewPropertyChanged;
                // Resources are rebuilt from the new view's collection and mapping.
                scheduler.UpdateResources();
            }
            else if (newValue is SchedulerMonthView monthView)
            {
                // A null old month view subscribes only; a replacement also refreshes the dates
                // and the view.
                scheduler.ObserveMonthView(oldValue as SchedulerMonthView, monthView);
            }
            else if (newValue is SchedulerTimelineView timelineView)
            {
                // The same swap of handlers as for the days view.
                if (oldValue is SchedulerTimelineView oldTimelineView)
                {
                    oldTimelineView.PropertyChanged -= scheduler.OnTimelineViewPropertyChanged;
                }

                timelineView.PropertyChanged += scheduler.OnTimelineViewPropertyChanged;
                // The timeline's regions are observed alongside the days view's.
                scheduler.ObserveTimeRegions();
                ((ISchedulerViewInfo)scheduler).UpdateTimelineView(oldValue != null);
            }
            else if (newValue is SchedulerAgendaView agendaView)
            {
                if (oldValue is SchedulerAgendaView oldAgendaView)
                {
                    oldAgendaView.SchedulerPropertyChanged -= scheduler.OnAgendaViewPropertyChanged;
                }

                // The agenda layout, if shown, is laid out again with the new settings.
                agendaView.SchedulerPropertyChanged += scheduler.OnAgendaViewPropertyChanged;
                (scheduler.schedulerLayout as AgendaViewControl)?.InvalidateLayout();
            }
            else
            {
                // Other settings only change how things look, so a redraw is enough.
                scheduler.schedulerLayout?.InvalidateDrawView();
            }
        }

        /// <summary>
        /// Draws the header bar again after one of its buttons was shown or hidden.
        /// </summary>
        private static void OnHeaderButtonsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((SfScheduler)bindable).headerLayout.InvalidateDrawable();
        }

        /// <summary>
        /// Draws the view again after a look changed.
        /// </summary>
        private static void OnLookChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((SfScheduler)bindable).schedulerLayout?.InvalidateDrawView();
        }

        /// <summary>
        /// Draws the lines in the new brush.
        /// </summary>
        private static void OnCellBorderBrushChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((SfScheduler)bindable).schedulerLayout?.InvalidateDrawView("CellBorderBrush");
        }

        /// <summary>
        /// Parents a new text style to the scheduler and draws the view again.
        /// </summary>
        private static void OnTextStyleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A new text style is parented to the scheduler like other settings.
            var scheduler = (SfScheduler)bindable;
            if (newValue is Element textStyle)
            {
                textStyle.Parent = scheduler;
            }

            // Today's style is refreshed before the redraw, so the redraw uses it.
            scheduler.schedulerLayout?.UpdateTodayStyleChange();
            scheduler.schedulerLayout?.InvalidateDrawView();
        }

        /// <summary>
        /// Shows the busy indicator over the view, which takes no input while it is busy.
        /// </summary>
        private static void OnShowBusyIndicatorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The view locks input first, then the indicator shows.
            var scheduler = (SfScheduler)bindable;
            bool isBusy = (bool)newValue;
            scheduler.schedulerLayout?.UpdateLayoutInteraction(isBusy);
            if (isBusy)
            {
                // Created on first use and kept.
                scheduler.busyIndicator ??= new BusyIndicator();
                // Moved to the end of Children, so it is drawn over everything else.
                scheduler.Remove(scheduler.busyIndicator);
                scheduler.Add(scheduler.busyIndicator);
            }

            // When busy turns off before any indicator exists, nothing is hidden.
            scheduler.busyIndicator?.CanShowBusy(isBusy);
        }

        /// <summary>
        /// Makes the resources again after the resource collection changed, or lays the resource columns out again after a setting changed.
        /// </summary>
        private void OnResourceViewPropertyChanged(object? sender, SchedulerPropertyChangedEventArgs e)
        {
            // Most resource settings apply only to the day view; null elsewhere.
            DayViewControl? dayViewControl = this.schedulerLayout as DayViewControl;
            switch (e.PropertyName)
            {
                // A new collection rebuilds every resource.
                case nameof(SchedulerResourceView.Resources):
                    this.UpdateResources();
                    break;
                case nameof(SchedulerResourceView.ResourceGroupType):
                    // The grouping is changed, then the whole view redraws.
                    dayViewControl?.UpdateResourcegroupType();
                    this.schedulerLayout?.InvalidateDrawView();
                    break;
                case nameof(SchedulerResourceView.VisibleResourceCount):
                    // The number of visible resources changes column widths, so the view is
                    // measured again.
                    dayViewControl?.InvalidateLayoutMeasure();
                    break;
                case nameof(SchedulerResourceView.ResourceHeaderHeight):
                    // The header height changes the layout below it.
                    dayViewControl?.UpdateResourceHeaderHeightChanged();
                    break;
                case nameof(SchedulerResourceView.SelectedResourceId):
                    // The selected resource is drawn differently, so a redraw is enough.
                    this.schedulerLayout?.InvalidateDrawView();
                    break;
                default:
                    // Any other resource setting redraws only the resource view.
                    dayViewControl?.ResourceViewInvalidateDrawView();
                    break;
            }
        }

        /// <summary>
        /// Lays the agenda view out again after a setting of it changed.
        /// </summary>
        private void OnAgendaViewPropertyChanged(object? sender, SchedulerPropertyChangedEventArgs e)
        {
            (this.schedulerLayout as AgendaViewControl)?.InvalidateLayout();
        }

        /// <summary>
        /// Makes the resources again when a resource (or its business object) changes, and lays the columns out again.
        /// </summary>
        private void OnResourcePropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Any resource property change rebuilds all resources, like appointments.
            this.UpdateResources();
        }

        /// <summary>
        /// Makes the resources again when the resource collection changes, and lays the columns out again.
        /// </summary>
        private void OnResourceCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            // Any collection change triggers the same full rebuild.
            this.UpdateResources();
        }

        /// <summary>
        /// Makes the resources from the resource view's collection (<see cref="SchedulerResource"/>s, or business objects read through its mapping),
        /// follows their changes, and shows or removes the resource columns of the day views.
        /// </summary>
        private void UpdateResources()
        {
            // Captured before the rebuild, to detect when the resource header must be added or
            // removed.
            bool wasResourceView = SchedulerViewHelper.IsHorizontalResourceViewDesktop(this);
            // Handlers from the previous pass are detached so they are not added twice.
            foreach (INotifyPropertyChanged item in this.observedResources)
            {
                item.PropertyChanged -= this.OnResourcePropertyChanged;
            }

            this.observedResources.Clear();
            this.schedulerResources.Clear();
            object? resources = this.ResourceView.Resources;
            // The collection handler is swapped only when the collection reference changed.
            if (this.observedResourceSource != resources as INotifyCollectionChanged)
            {
                if (this.observedResourceSource != null)
                {
                    this.observedResourceSource.CollectionChanged -= this.OnResourceCollectionChanged;
                }

                this.observedResourceSource = resources as INotifyCollectionChanged;
                if (this.observedResourceSource != null)
                {
                    this.observedResourceSource.CollectionChanged += this.OnResourceCollectionChanged;
                }
            }

            // A null or non-enumerable collection gives no resources.
            foreach (object item in resources as IEnumerable ?? Array.Empty<object>())
            {
                // Always yields a resource: a SchedulerResource as is, or a mapped one, which may
                // carry only its DataItem.
                SchedulerResource resource = item as SchedulerResource ?? this.CreateMappedResource(item);
                ((IResourceViewInfo)this).UpdateParent(resource);
                this.schedulerResources.Add(resource);
                // The source item is observed, not the mapped resource.
                if (item is INotifyPropertyChanged observed)
                {
                    observed.PropertyChanged += this.OnResourcePropertyChanged;
                    this.observedResources.Add(observed);
                }
            }

            // The day view gains or loses its horizontal resource header when resources appear or
            // disappear.
            if (this.schedulerLayout is DayViewControl dayViewControl)
            {
                bool isResourceView = SchedulerViewHelper.IsHorizontalResourceViewDesktop(this);
                // Added only on a change from no resource view to a resource view.
                if (isResourceView && !wasResourceView)
                {
                    dayViewControl.AddHorizontalResourceViewHeaderLayout();
                }
                else if (!isResourceView && wasResourceView)
                {
                    // Removed only on a change the other way.
                    dayViewControl.RemoveHorizontalResourceViewHeaderLayout();
                }

                ((IScheduler)this).UpdateVisibleAppointment();
                // Appointments are refreshed before the measure, so the new columns lay out the
                // current appointments.
                dayViewControl.InvalidateLayoutMeasure(true);
                dayViewControl.ResourceViewInvalidateDrawView();
                this.schedulerLayout.InvalidateDrawView();
            }
            else if (this.schedulerLayout is TimelineViewControl)
            {
                // Timeline views re-lay out their resource rows.
                this.schedulerLayout.InvalidateLayout();
            }
        }

        /// <summary>
        /// Makes a resource from a business object through the resource view's mapping.
        /// </summary>
        private SchedulerResource CreateMappedResource(object item)
        {
            // Without a mapping, the resource carries only its DataItem.
            SchedulerResourceMapping? mapping = this.ResourceView.Mapping;
            var resource = new SchedulerResource { DataItem = item };
            if (mapping == null)
            {
                return resource;
            }

            // An unmapped or null name gives an empty string.
            resource.Name = this.GetMappedValue(item, mapping.Name)?.ToString() ?? string.Empty;
            // An unmapped or null id keeps the default.
            resource.Id = this.GetMappedValue(item, mapping.Id) ?? resource.Id;
            object? background = this.GetMappedValue(item, mapping.Background);
            // A Brush is used as is and a Color is wrapped; anything else keeps the default.
            resource.Background = background as Brush ?? (background is Color color ? new SolidColorBrush(color) : resource.Background);
            object? foreground = this.GetMappedValue(item, mapping.Foreground);
            // The same rule as the background, for the text brush.
            resource.Foreground = foreground as Brush ?? (foreground is Color textColor ? new SolidColorBrush(textColor) : resource.Foreground);
            return resource;
        }

        /// <summary>
        /// Acts on a change of the days view: new regions, the current-time indicator, or a new view for a changed layout.
        /// </summary>
        private void OnDaysViewPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // New regions are observed, converted to the scheduler's zone, and redrawn.
                case nameof(SchedulerDaysView.TimeRegions):
                    this.ObserveTimeRegions();
                    TimeRegionHelper.UpdateTimeRegions(this.TimeZone, this.DaysView.TimeRegions);
                    (this.schedulerLayout as INotifyTimeSlotLayout)?.UpdateTimeRegions();
                    break;
                case nameof(SchedulerDaysView.ShowCurrentTimeIndicator):
                    (this.schedulerLayout as INotifyTimeSlotLayout)?.UpdateCurrentTimeIndicator();
                    break;
                default:
                    // Any other days-view change, such as hours, interval or visible days,
                    // rebuilds the dates and the view.
                    this.visibleDates = this.GetVisibleDates(this.DisplayDate);
                    this.CreateSchedulerLayout();
                    break;
            }
        }

        /// <summary>
        /// Shows the timeline view again after a change of its settings, and follows its new time regions.
        /// </summary>
        private void OnTimelineViewPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // A new region collection must be observed before the rebuild.
            if (e.PropertyName == nameof(SchedulerTimelineView.TimeRegions))
            {
                this.ObserveTimeRegions();
            }

            ((ISchedulerViewInfo)this).UpdateTimelineView(true);
        }

        /// <summary>
        /// Follows the collection changes of the days view's and the timeline view's time regions.
        /// </summary>
        private void ObserveTimeRegions()
        {
            // Both collections are re-observed, each in its own field.
            this.ObserveTimeRegions(ref this.observedTimeRegions, this.DaysView.TimeRegions);
            this.ObserveTimeRegions(ref this.observedTimelineTimeRegions, this.TimelineView.TimeRegions);
        }

        /// <summary>
        /// Follows the collection changes of a view's time regions in place of the ones it followed before.
        /// </summary>
        private void ObserveTimeRegions(ref ObservableCollection<SchedulerTimeRegion>? observedTimeRegions, ObservableCollection<SchedulerTimeRegion>? timeRegions)
        {
            // By reference, so the caller's field moves to the new collection.
            if (observedTimeRegions != null)
            {
                observedTimeRegions.CollectionChanged -= this.OnTimeRegionsCollectionChanged;
            }

            // A null collection clears the field and observes nothing.
            observedTimeRegions = timeRegions;
            if (observedTimeRegions != null)
            {
                observedTimeRegions.CollectionChanged += this.OnTimeRegionsCollectionChanged;
            }
        }

        /// <summary>
        /// Converts an added time region to the scheduler's time zone and shows the regions again.
        /// </summary>
        private void OnTimeRegionsCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            // New regions are converted to the scheduler's time zone before the view redraws them.
            TimeRegionHelper.UpdateTimeRegionCollectionChanged(e, this.TimeZone);
            (this.schedulerLayout as INotifyTimeSlotLayout)?.UpdateTimeRegions();
        }

        #endregion
    }
}
