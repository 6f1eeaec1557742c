using System.ComponentModel;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Provides data for the <see cref="SfScheduler.ReminderAlertOpening"/> event: the reminders that are due.
    /// </summary>
    public class ReminderAlertOpeningEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReminderAlertOpeningEventArgs"/> class.
        /// </summary>
        /// <param name="reminders">The reminders that are due.</param>
        public ReminderAlertOpeningEventArgs(IReadOnlyList<SchedulerReminder> reminders)
        {
            // The list is stored by reference. Handlers can set Cancel, inherited from
            // CancelEventArgs.
            this.Reminders = reminders;
        }

        /// <summary>
        /// Gets the reminders that are due.
        /// </summary>
        public IReadOnlyList<SchedulerReminder> Reminders { get; }
    }
}
