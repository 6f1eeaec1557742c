namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// One week of the agenda view: its header and the rows of its days.
    /// </summary>
    internal class AgendaWeekViewLayout : View
    {
    }
}
