namespace Syncfusion.Maui.Scheduler
{

    /// <summary>
    /// Actions the days view exposes for its all-day panel and time slot selection.
    /// </summary>
    internal interface IDaysViewInteraction
    {
        /// <summary>
        /// To set expand and collapse action in alldaylayout
        /// </summary>
        void ExpandAndCollapseAllDay();

        /// <summary>
        /// To clear time slot selection
        /// </summary>
        void ClearTimeSlotSelection();

        /// <summary>
        /// To clear all day appointment selection
        /// </summary>
        void ClearAllDayAppointmentSelection();

        /// <summary>
        /// To Get AllDay appointment height
        /// </summary>
        double AllDayAppointmentHeight();

        /// <summary>
        /// To check for alldaycontrol panel is expanded.
        /// </summary>
        bool IsExpanded();

        /// <summary>
        /// To check for alldaycontrol panel is expandable.
        /// </summary>
        bool IsExpandable();

        /// <summary>
        /// Reports whether the all-day expand or collapse animation is still running.
        /// </summary>
        bool AllDayAnimationIsRunning();
    }
}
