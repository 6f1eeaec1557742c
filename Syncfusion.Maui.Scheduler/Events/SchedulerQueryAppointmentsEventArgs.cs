namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Provides data for the <see cref="SfScheduler.QueryAppointments"/> event: the dates whose appointments are asked for.
    /// </summary>
    public class SchedulerQueryAppointmentsEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SchedulerQueryAppointmentsEventArgs"/> class.
        /// </summary>
        /// <param name="visibleDates">The dates that come into view.</param>
        public SchedulerQueryAppointmentsEventArgs(List<DateTime> visibleDates)
        {
            // The caller's list is kept, not copied, so a handler and the caller share one
            // instance and see each other's changes.
            this.VisibleDates = visibleDates;
        }

        /// <summary>
        /// Gets the dates that come into view.
        /// </summary>
        public List<DateTime> VisibleDates { get; }
    }
}
