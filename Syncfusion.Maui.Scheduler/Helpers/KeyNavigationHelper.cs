using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Where the arrow keys move the selected time slot.
    /// </summary>
    internal static class KeyNavigationHelper
    {
        /// <summary>
        /// Gets the slot an arrow key moves the selection to in the day views: a day left or right (mirrored right to left), a slot up or down.
        /// </summary>
        /// <returns>The new date and time (null for a key that moves nothing) and its resource.</returns>
        internal static (DateTime? date, SchedulerResource? resource) GetDaysKeyNavigationDate(ISchedulerViewInfo schedulerViewInfo, KeyEventArgs args, DateTime selectedDateTime, double timeInterval, List<DateTime> visibleDates, SchedulerResource? resource)
        {
            // In right-to-left layout the days are mirrored, so Right steps back a day and Left
            // steps forward.
            int direction = schedulerViewInfo.IsRTLLayout ? -1 : 1;
            // Up and Down move by the slot interval in minutes: with 30, 9:00 plus Down gives
            // 9:30. Any other key gives null.
            DateTime? date = args.Key switch
            {
                KeyboardKey.Right => selectedDateTime.AddDays(direction),
                KeyboardKey.Left => selectedDateTime.AddDays(-direction),
                KeyboardKey.Down => selectedDateTime.AddMinutes(timeInterval),
                KeyboardKey.Up => selectedDateTime.AddMinutes(-timeInterval),
                _ => null,
            };

            // The resource comes back unchanged; no key moves between resources.
            return (date, resource);
        }
    }
}
