namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Holds an appointment and the rectangle it is drawn in.
    /// </summary>
    internal class AppointmentViewInfo
    {
        /// <summary>
        /// Gets or sets the appointment.
        /// </summary>
        internal SchedulerAppointment? Appointment { get; set; }

        /// <summary>
        /// Gets or sets the rectangle the appointment is drawn in.
        /// </summary>
        internal Rect AppointmentViewRect { get; set; }
    }
}
