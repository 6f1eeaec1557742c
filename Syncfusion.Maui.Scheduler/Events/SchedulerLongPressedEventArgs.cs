namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Provides data for the <see cref="SfScheduler.LongPressed"/> event: what was long pressed.
    /// </summary>
    public class SchedulerLongPressedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SchedulerLongPressedEventArgs"/> class.
        /// </summary>
        /// <param name="date">The date and time long pressed.</param>
        /// <param name="appointments">The appointments long pressed.</param>
        /// <param name="element">The element long pressed.</param>
        /// <param name="weekNumber">The week number long pressed.</param>
        /// <param name="resource">The resource long pressed.</param>
        public SchedulerLongPressedEventArgs(DateTime? date, IEnumerable<object>? appointments, SchedulerElement element, int weekNumber, SchedulerResource? resource)
        {
            // Nothing is checked, so the date, appointments and resource may each be null.
            this.Date = date;
            // The sequence is kept as given, not copied, so a lazy sequence runs again for every
            // handler that enumerates it.
            this.Appointments = appointments;
            this.Element = element;
            // A long press away from any week number carries -1 here.
            this.WeekNumber = weekNumber;
            this.Resource = resource;
        }

        /// <summary>
        /// Gets the date and time long pressed.
        /// </summary>
        public DateTime? Date { get; }

        /// <summary>
        /// Gets the appointments long pressed (the business objects when the appointments are mapped).
        /// </summary>
        public IEnumerable<object>? Appointments { get; }

        /// <summary>
        /// Gets the element long pressed.
        /// </summary>
        public SchedulerElement Element { get; }

        /// <summary>
        /// Gets the week number long pressed, or -1.
        /// </summary>
        public int WeekNumber { get; }

        /// <summary>
        /// Gets the resource long pressed, if any.
        /// </summary>
        public SchedulerResource? Resource { get; }
    }
}
