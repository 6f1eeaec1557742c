namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Provides data for the <see cref="SfScheduler.AppointmentDragOver"/> event: where a dragged appointment is.
    /// </summary>
    public class AppointmentDragOverEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the appointment dragged.
        /// </summary>
        public object? Appointment { get; set; }

        /// <summary>
        /// Gets or sets the time under the dragged appointment.
        /// </summary>
        public DateTime DraggingTime { get; set; }

        /// <summary>
        /// Gets or sets the resource the appointment comes from, if any.
        /// </summary>
        public SchedulerResource? SourceResource { get; set; }

        /// <summary>
        /// Gets or sets the resource under the dragged appointment, if any.
        /// </summary>
        public SchedulerResource? TargetResource { get; set; }
    }
}
