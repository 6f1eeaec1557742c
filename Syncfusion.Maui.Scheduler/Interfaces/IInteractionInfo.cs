using Microsoft.Maui;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Read by interaction and drawing code for the selection, text and border appearance of
    /// appointments, and used to report taps and key navigation back to the scheduler.
    /// </summary>
    internal interface IInteractionInfo
    {
        /// <summary>
        /// Gets the background of the selected appointment.
        /// </summary>
        Brush SelectedAppointmentBackground { get; }

        /// <summary>
        /// Gets the style for an appointment text.
        /// </summary>
        SchedulerTextStyle AppointmentTextStyle { get; }

        /// <summary>
        /// Gets the border appearance for an appointment.
        /// </summary>
        SchedulerAppointmentBorderStyle AppointmentBorderStyle { get; }

        /// <summary>
        /// Optional arguments default to no appointments, no resource, a week number of -1 and
        /// false flags, so a caller passes only what the interaction supplies.
        /// </summary>
        void TriggerSchedulerInteractionEvent(bool isTapped, int tapCount, DateTime? selectedDate, SchedulerElement element, List<object>? appointments = null, bool isAgendaDayHeader = false, SchedulerResource? selectedResource = null, bool isKeyNavigation = false, int weekNumber = -1, bool cellState = false);

        bool CanHighlightView();
    }
}
