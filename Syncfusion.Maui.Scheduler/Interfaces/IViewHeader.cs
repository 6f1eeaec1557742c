/*
 * View header settings: disabled date text style plus the days, timeline and month view settings.
 */
namespace Syncfusion.Maui.Scheduler
{
    internal interface IViewHeader : ISchedulerCommon, IWeekHeader
    {
        SchedulerTextStyle DisabledDateTextStyle { get; }

        SchedulerDaysView DaysView { get; }

        SchedulerTimelineView TimelineView { get; }

        SchedulerMonthView MonthView { get;  }
    }
}
