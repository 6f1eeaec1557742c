using System.ComponentModel;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Provides data for the <see cref="SfScheduler.AppointmentDragStarting"/> event; cancel it to keep the appointment in place.
    /// </summary>
    public class AppointmentDragStartingEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Gets or sets the appointment about to be dragged.
        /// </summary>
        public object? Appointment { get; set; }

        /// <summary>
        /// Gets or sets the resource of the appointment, if any.
        /// </summary>
        public SchedulerResource? Resource { get; set; }
    }
}
