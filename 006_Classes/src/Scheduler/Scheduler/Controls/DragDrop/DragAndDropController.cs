namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Holds the state of an appointment drag: the appointment being dragged, while there is one.
    /// </summary>
    internal class DragAndDropController
    {
        /// <summary>
        /// Gets or sets the appointment being dragged, or null.
        /// </summary>
        internal SchedulerAppointment? DraggingAppointment { get; set; }
    }
}
