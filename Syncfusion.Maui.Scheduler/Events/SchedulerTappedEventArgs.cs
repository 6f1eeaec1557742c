namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Provides data for the <see cref="SfScheduler.Tapped"/> event: what was tapped.
    /// </summary>
    public class SchedulerTappedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SchedulerTappedEventArgs"/> class.
        /// </summary>
        /// <param name="date">The date and time tapped.</param>
        /// <param name="appointments">The appointments tapped.</param>
        /// <param name="element">The element tapped.</param>
        /// <param name="weekNumber">The week number tapped.</param>
        /// <param name="resource">The resource tapped.</param>
        public SchedulerTappedEventArgs(DateTime? date, IEnumerable<object>? appointments, SchedulerElement element, int weekNumber, SchedulerResource? resource)
        {
            // Each value is stored as passed, with no checks, so the date, appointments and
            // resource may be null.
            this.Date = date;
            // Held by reference, so a lazy sequence is evaluated anew on every enumeration by a
            // handler.
            this.Appointments = appointments;
            this.Element = element;
            // When no week number was tapped, callers pass -1.
            this.WeekNumber = weekNumber;
            this.Resource = resource;
        }

        /// <summary>
        /// Gets the date and time tapped.
        /// </summary>
        public DateTime? Date { get; }

        /// <summary>
        /// Gets the appointments tapped (the business objects when the appointments are mapped).
        /// </summary>
        public IEnumerable<object>? Appointments { get; }

        /// <summary>
        /// Gets the element tapped.
        /// </summary>
        public SchedulerElement Element { get; }

        /// <summary>
        /// Gets the week number tapped, or -1.
        /// </summary>
        public int WeekNumber { get; }

        /// <summary>
        /// Gets the resource tapped, if any.
        /// </summary>
        public SchedulerResource? Resource { get; }
    }
}
