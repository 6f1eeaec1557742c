using System.ComponentModel;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Provides data for the <see cref="SfScheduler.AppointmentDrop"/> event; cancel it to keep the appointment in place.
    /// </summary>
    public class AppointmentDropEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Gets or sets the appointment dropped.
        /// </summary>
        public object? Appointment { get; set; }

        /// <summary>
        /// Gets or sets the time at which the appointment is dropped.
        /// </summary>
        public DateTime DropTime { get; set; }

        /// <summary>
        /// Gets or sets the resource the appointment comes from, if any.
        /// </summary>
        public SchedulerResource? SourceResource { get; set; }

        /// <summary>
        /// Gets or sets the resource on which the appointment is dropped, if any.
        /// </summary>
        public SchedulerResource? TargetResource { get; set; }
    }
}
