namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Times of the scheduler's interactions.
    /// </summary>
    internal static class SchedulerDateTimeHelper
    {
        /// <summary>
        /// Gets how long a mouse button is held on an appointment before a move drags it.
        /// </summary>
        internal static double GetDragDropHoldTimeMilliseconds()
        {
            return 300;
        }
    }
}
