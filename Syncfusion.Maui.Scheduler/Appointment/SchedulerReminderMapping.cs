namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Maps the properties of business reminder objects to the properties of <see cref="SchedulerReminder"/>.
    /// </summary>
    public class SchedulerReminderMapping
    {
        /// <summary>
        /// Gets or sets the name of the property that holds how long before the start the reminder is due (a <see cref="TimeSpan"/>).
        /// </summary>
        public string TimeBeforeStart { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the name of the property that holds whether the reminder is dismissed.
        /// </summary>
        public string IsDismissed { get; set; } = string.Empty;
    }
}
