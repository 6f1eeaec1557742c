namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents a reminder of an appointment: an alert a span of time before it starts.
    /// </summary>
    public class SchedulerReminder
    {
        /// <summary>
        /// Gets or sets how long before the appointment's start the reminder is due.
        /// </summary>
        public TimeSpan TimeBeforeStart { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the reminder is dismissed; a dismissed reminder raises no alert.
        /// </summary>
        public bool IsDismissed { get; set; }

        /// <summary>
        /// Gets the appointment that the reminder belongs to.
        /// </summary>
        public SchedulerAppointment? Appointment { get; internal set; }

        /// <summary>
        /// Gets the business object that the reminder was made from, if any.
        /// </summary>
        public object? Data { get; internal set; }

        /// <summary>
        /// Gets the time at which the reminder is due, in the scheduler's time zone.
        /// </summary>
        public DateTime AlertTime => (this.Appointment?.ActualStartTime ?? DateTime.MinValue) - this.TimeBeforeStart;
    }
}
