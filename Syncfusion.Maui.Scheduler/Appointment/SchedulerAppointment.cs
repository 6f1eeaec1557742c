using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents an appointment of the scheduler: a span of time with a subject, its look, its time zones and its recurrence.
    /// </summary>
    public class SchedulerAppointment : INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// This defaults to the instance's hash code in the constructor.
        /// </summary>
        private object id;

        /// <summary>
        /// DateTime.Now is read per instance, so the default is one hour from midnight of the day
        /// the appointment was created.
        /// </summary>
        private DateTime startTime = DateTime.Now.Date;

        private DateTime endTime = DateTime.Now.Date.AddHours(1);

        private TimeZoneInfo? startTimeZone;

        private TimeZoneInfo? endTimeZone;

        private bool isAllDay;

        private string subject = string.Empty;

        private string notes = string.Empty;

        private string location = string.Empty;

        private Brush background = new SolidColorBrush(Color.FromArgb("#1E88E5"));

        private Color textColor = Colors.White;

        private Brush stroke = Brush.Transparent;

        private string? recurrenceRule;

        private object? recurrenceId;

        private ObservableCollection<DateTime>? recurrenceExceptionDates;

        private ObservableCollection<object>? resourceIds;

        private bool isReadOnly;

        private ObservableCollection<SchedulerReminder>? reminders;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SchedulerAppointment"/> class.
        /// </summary>
        public SchedulerAppointment()
        {
            // A hash code is not guaranteed unique. Set Id when appointments must be told apart
            // reliably, for example for RecurrenceId.
            this.id = this.GetHashCode();
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when a property of the appointment changes.
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the id of the appointment; changed occurrences name their pattern by it in <see cref="RecurrenceId"/>.
        /// </summary>
        public object Id { get => this.id; set => this.SetField(ref this.id, value); }

        /// <summary>
        /// Gets or sets the start, in <see cref="StartTimeZone"/> (or the scheduler's time zone when there is none).
        /// </summary>
        public DateTime StartTime { get => this.startTime; set => this.SetField(ref this.startTime, value); }

        /// <summary>
        /// Gets or sets the end, in <see cref="EndTimeZone"/> (or the scheduler's time zone when there is none).
        /// </summary>
        public DateTime EndTime { get => this.endTime; set => this.SetField(ref this.endTime, value); }

        /// <summary>
        /// Gets or sets the time zone of the start time.
        /// </summary>
        public TimeZoneInfo? StartTimeZone { get => this.startTimeZone; set => this.SetField(ref this.startTimeZone, value); }

        /// <summary>
        /// Gets or sets the time zone of the end time.
        /// </summary>
        public TimeZoneInfo? EndTimeZone { get => this.endTimeZone; set => this.SetField(ref this.endTimeZone, value); }

        /// <summary>
        /// Gets or sets a value indicating whether the appointment takes whole days.
        /// </summary>
        public bool IsAllDay { get => this.isAllDay; set => this.SetField(ref this.isAllDay, value); }

        /// <summary>
        /// Gets or sets the subject.
        /// </summary>
        public string Subject { get => this.subject; set => this.SetField(ref this.subject, value); }

        /// <summary>
        /// Gets or sets the notes.
        /// </summary>
        public string Notes { get => this.notes; set => this.SetField(ref this.notes, value); }

        /// <summary>
        /// Gets or sets the location.
        /// </summary>
        public string Location { get => this.location; set => this.SetField(ref this.location, value); }

        /// <summary>
        /// Gets or sets the background.
        /// </summary>
        public Brush Background { get => this.background; set => this.SetField(ref this.background, value); }

        /// <summary>
        /// Gets or sets the colour of the subject's text.
        /// </summary>
        public Color TextColor { get => this.textColor; set => this.SetField(ref this.textColor, value); }

        /// <summary>
        /// Gets or sets the border brush.
        /// </summary>
        public Brush Stroke { get => this.stroke; set => this.SetField(ref this.stroke, value); }

        /// <summary>
        /// Gets or sets the recurrence rule (RFC 5545, e.g. "FREQ=DAILY;INTERVAL=1;COUNT=5").
        /// </summary>
        public string? RecurrenceRule { get => this.recurrenceRule; set => this.SetField(ref this.recurrenceRule, value); }

        /// <summary>
        /// Gets or sets the id of the recurring appointment whose occurrence this appointment changes.
        /// </summary>
        public object? RecurrenceId { get => this.recurrenceId; set => this.SetField(ref this.recurrenceId, value); }

        /// <summary>
        /// Gets or sets the dates on which a recurring appointment does not occur.
        /// </summary>
        public ObservableCollection<DateTime>? RecurrenceExceptionDates { get => this.recurrenceExceptionDates; set => this.SetField(ref this.recurrenceExceptionDates, value); }

        /// <summary>
        /// Gets or sets the ids of the resources that the appointment belongs to.
        /// </summary>
        public ObservableCollection<object>? ResourceIds { get => this.resourceIds; set => this.SetField(ref this.resourceIds, value); }

        /// <summary>
        /// Gets or sets a value indicating whether the appointment can't be changed by the user.
        /// </summary>
        public bool IsReadOnly { get => this.isReadOnly; set => this.SetField(ref this.isReadOnly, value); }

        /// <summary>
        /// Gets or sets the reminders of the appointment.
        /// </summary>
        public ObservableCollection<SchedulerReminder>? Reminders { get => this.reminders; set => this.SetField(ref this.reminders, value); }

        /// <summary>
        /// Gets the business object that the appointment was made from, if any.
        /// </summary>
        public object? DataItem { get; internal set; }

        /// <summary>
        /// Gets the type of the appointment: normal, a recurrence pattern, one of its occurrences, or a changed occurrence.
        /// </summary>
        public SchedulerAppointmentType AppointmentType { get; internal set; }

        /// <summary>
        /// Gets or sets the start in the scheduler's time zone.
        /// </summary>
        internal DateTime ActualStartTime { get; set; }

        /// <summary>
        /// Gets or sets the end in the scheduler's time zone.
        /// </summary>
        internal DateTime ActualEndTime { get; set; }

        /// <summary>
        /// Gets a value indicating whether the appointment runs over midnight into another day.
        /// </summary>
        internal bool IsSpanned => (this.ActualEndTime.TimeOfDay == TimeSpan.Zero ? this.ActualEndTime.Date.AddDays(-1) : this.ActualEndTime.Date) > this.ActualStartTime.Date;

        #endregion

        #region Internal Methods

        /// <summary>
        /// Makes an occurrence of this recurring appointment at the given times.
        /// </summary>
        internal SchedulerAppointment CreateOccurrence(DateTime actualStartTime, DateTime actualEndTime)
        {
            // MemberwiseClone is shallow. The occurrence shares the pattern's Id, DataItem,
            // brushes and the exception date, resource id and reminder collections, so changing
            // one of these changes both.
            SchedulerAppointment occurrence = (SchedulerAppointment)this.MemberwiseClone();
            // The clone copied the pattern's event subscribers. Clearing them keeps the
            // occurrence's changes from notifying the pattern's listeners.
            occurrence.PropertyChanged = null;
            occurrence.AppointmentType = SchedulerAppointmentType.Occurrence;
            // Only the actual times differ. StartTime and EndTime still hold the pattern's values.
            occurrence.ActualStartTime = actualStartTime;
            occurrence.ActualEndTime = actualEndTime;
            return occurrence;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Sets a field and raises <see cref="PropertyChanged"/> when its value changes.
        /// </summary>
        private void SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = "")
        {
            // Equal values raise no event. Collections and brushes compare by their Equals, so
            // setting the same collection instance again, or changing items inside it, raises
            // nothing here.
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }

            field = value;
            // The property name comes from CallerMemberName, so each setter reports itself without
            // passing a name.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
