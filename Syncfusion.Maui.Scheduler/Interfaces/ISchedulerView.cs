/*
 * Minimal view contract: visible dates, scheduler view info, and updates when visible or disabled
 * dates change.
 */
namespace Syncfusion.Maui.Scheduler
{
    internal interface ISchedulerView
    {
        /// <summary>
        /// Gets the visible dates.
        /// </summary>
        List<DateTime> VisibleDates { get; }

        ISchedulerViewInfo SchedulerViewInfo { get; }

        void UpdateVisibleDatesChange(List<DateTime> visibleDates, bool isCurrentView = false);

        void UpdateDisabledDatesChange(List<DateTime> disabledDates);
    }
}
