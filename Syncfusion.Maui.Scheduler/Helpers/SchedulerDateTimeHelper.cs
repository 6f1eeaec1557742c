namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Times and dates of the scheduler's interactions and views.
    /// </summary>
    internal static class SchedulerDateTimeHelper
    {
        /// <summary>
        /// Gets the first date of the week of a date, the week starting on the given day.
        /// </summary>
        internal static DateTime GetWeekStartDate(DateTime date, DayOfWeek firstDayOfWeek)
        {
            // Adding 7 before the modulo keeps the offset between 0 and 6; a Sunday with weeks
            // starting Monday gives (0 - 1 + 7) % 7 = 6 days back.
            return date.AddDays(-(((int)date.DayOfWeek - (int)firstDayOfWeek + 7) % 7));
        }

        /// <summary>
        /// Gets how long a mouse button is held on an appointment before a move drags it.
        /// </summary>
        internal static double GetDragDropHoldTimeMilliseconds()
        {
            return 300;
        }
    }
}
