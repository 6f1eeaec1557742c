/*
 * Aggregate scheduler contract joining view, header, drag, reminder, resource, interaction and key
 * interfaces, plus visible-date updates, appointment refresh and a selectable-date check.
 */
namespace Syncfusion.Maui.Scheduler
{
    internal interface IScheduler : ISchedulerViewInfo, IViewHeader, ISchedulerCommon, IWeekHeader, IDragAndDropInfo, IReminderInfo, IHeader, ISchedulerTouchGesture, IAppointmentViewInfo, IInteractionInfo, IResourceViewInfo, ISchedulerKeyListener
    {
        void UpdateVisibleDates(List<DateTime> visibleDates, List<DateTime> previousVisibleDate, SchedulerView previousScheduleView, List<DateTime> nextViewVisibleDates, List<DateTime> previousViewVisibleDates);

        void UpdateVisibleAppointment();

        bool IsSelectableDayPredicate(DateTime date);
    }
}
