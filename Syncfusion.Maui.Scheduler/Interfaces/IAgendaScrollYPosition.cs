namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Agenda form of IScrollYPosition that also reports where a given week layout starts.
    /// </summary>
    internal interface IAgendaScrollYPosition : IScrollYPosition
    {
        /// <summary>
        /// Method to get the target element position.
        /// </summary>
        Point GetStartPosition(AgendaWeekViewLayout weekLayout);
    }
}
