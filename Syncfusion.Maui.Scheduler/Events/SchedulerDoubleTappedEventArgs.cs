namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Provides data for the <see cref="SfScheduler.DoubleTapped"/> event: what was double tapped.
    /// </summary>
    public class SchedulerDoubleTappedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SchedulerDoubleTappedEventArgs"/> class.
        /// </summary>
        /// <param name="date">The date and time double tapped.</param>
        /// <param name="appointments">The appointments double tapped.</param>
        /// <param name="element">The element double tapped.</param>
        /// <param name="weekNumber">The week number double tapped.</param>
        /// <param name="resource">The resource double tapped.</param>
        public SchedulerDoubleTappedEventArgs(DateTime? date, IEnumerable<object>? appointments, SchedulerElement element, int weekNumber, SchedulerResource? resource)
        {
            // Values are stored exactly as given and nothing is checked, so the date, appointments
            // and resource may each be null.
            this.Date = date;
            // The sequence is kept by reference, not copied, so a lazy sequence is evaluated again
            // each time a handler enumerates it.
            this.Appointments = appointments;
            this.Element = element;
            // Callers pass -1 when no week number was double tapped.
            this.WeekNumber = weekNumber;
            this.Resource = resource;
        }

        /// <summary>
        /// Gets the date and time double tapped.
        /// </summary>
        public DateTime? Date { get; }

        /// <summary>
        /// Gets the appointments double tapped (the business objects when the appointments are mapped).
        /// </summary>
        public IEnumerable<object>? Appointments { get; }

        /// <summary>
        /// Gets the element double tapped.
        /// </summary>
        public SchedulerElement Element { get; }

        /// <summary>
        /// Gets the week number double tapped, or -1.
        /// </summary>
        public int WeekNumber { get; }

        /// <summary>
        /// Gets the resource double tapped, if any.
        /// </summary>
        public SchedulerResource? Resource { get; }
    }
}
