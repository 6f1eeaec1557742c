using System.Linq;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents a mapping class for custom appointment to <see cref="SchedulerAppointment"/>.
    /// </summary>
    public class SchedulerAppointmentMapping
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SchedulerAppointmentMapping"/> class.
        /// </summary>
        public SchedulerAppointmentMapping()
        {
            // Every mapping name starts as an empty string rather than null, so each non-nullable
            // string property holds a value right after construction. The setters accept any
            // value, so this only holds until a caller assigns null.
            this.StartTime = string.Empty;
            this.EndTime = string.Empty;
            this.StartTimeZone = string.Empty;
            this.EndTimeZone = string.Empty;
            this.Subject = string.Empty;
            this.Location = string.Empty;
            this.Background = string.Empty;
            this.Notes = string.Empty;
            this.RecurrenceRule = string.Empty;
            this.RecurrenceId = string.Empty;
            this.RecurrenceExceptionDates = string.Empty;
            this.Id = string.Empty;
            this.IsAllDay = string.Empty;
            this.IsReadOnly = string.Empty;
            this.ResourceIds = string.Empty;
            this.TextColorMapping = string.Empty;
            // Reminders is only the name of the source property. The separate ReminderMapping
            // object is not set here and stays null until assigned, which its nullable type
            // allows.
            this.Reminders = string.Empty;
            // A property added to this class that is declared as a non-nullable string needs its
            // own assignment in this list, or it starts as null despite its declaration.
            this.StrokeMapping = string.Empty;
        }
        
        /// <summary>
        /// Gets or sets the name of the property that has the start time values of appointments.
        /// </summary>
        public string StartTime { get; set; }

        /// <summary>
        /// Gets or sets the name of the property that has the end time values of appointments.
        /// </summary>
        public string EndTime { get; set; }

        /// <summary>
        /// Gets or sets the name of the property that has the time zone of start time values of appointments.
        /// </summary>
        public string StartTimeZone { get; set; }

        /// <summary>
        /// Gets or sets the name of the property that has the time zone of end time values of appointments.
        /// </summary>
        public string EndTimeZone { get; set; }

        /// <summary>
        /// Gets or sets the name of the property that has the subjects of appointments.
        /// </summary>
        public string Subject { get; set; }

        /// <summary>
        /// Gets or sets the name of the property that has the colors of appointments.
        /// </summary>
        public string Background { get; set; }

        /// <summary>
        /// Gets or sets the name of the property that has the value which determines whether the event occurs all day.
        /// </summary>
        public string IsAllDay { get; set; }

        /// <summary>
        /// Gets or sets the name of the property that has the value that determines whether an occurrence
        /// or series of appointments should occur again, and when it stops.
        /// </summary>
        public string RecurrenceRule { get; set; }

        /// <summary>
        /// Gets or sets the name of the property that has the collection of dates
        /// that are excluded from the recurrence pattern of appointments.
        /// </summary>
        public string RecurrenceExceptionDates { get; set; }

        /// <summary>
        /// Gets or sets the name of the property that has the ID of recurrence appointments.
        /// </summary>
        public string RecurrenceId { get; set; }

        /// <summary>
        /// Gets or sets the name of the property that has the ID of normal and recurrence appointments.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name of the property that has the notes of appointments.
        /// </summary>
        public string Notes { get; set; }

        /// <summary>
        /// Gets or sets the name of the property that has the locations of appointments.
        /// </summary>
        public string Location { get; set; }

        /// <summary>
        /// Gets or sets the name of the property that has the value which determines whether the appointment can be edited or not.
        /// </summary>
        public string IsReadOnly { get; set; }

        /// <summary>
        /// Gets or sets the name of the property that has the ID of the added resources.
        /// </summary>
        public string ResourceIds { get; set; }

        /// <summary>
        /// Gets or sets the name of the property that has the value of the appointment reminders.
        /// </summary>
        public string Reminders { get; set; }

        /// <summary>
        /// Gets or sets the reminder mapping info for appointment.
        /// </summary>
        public SchedulerReminderMapping? ReminderMapping { get; set; }

        /// <summary>
        /// Gets or sets the name of the property that has the value of the appointment text color.
        /// </summary>
        public string TextColorMapping { get; set; }

        /// <summary>
        /// Gets or sets the name of the property that has the value of the appointment stroke color.
        /// </summary>
        public string StrokeMapping { get; set; }
    }
}
