/*
 * View-level state: selected date, cell selection template settings, selection, disabled and
 * more-appointment colors, and the virtualization flag SelectionView checks for drawing order and
 * offsets. It also provides visible appointments for a date list, week number refresh, time slot
 * selection from a tap point, and timeline view updates.
 */
namespace Syncfusion.Maui.Scheduler
{
    internal interface ISchedulerViewInfo : IViewHeader, ISchedulerCommon, IWeekHeader, IDragAndDropInfo, IReminderInfo, IHeader, ISchedulerTouchGesture, IAppointmentViewInfo, IInteractionInfo, IResourceViewInfo, ISchedulerKeyListener
    {
        DateTime? SelectedDate { get; }

        SchedulerCellSelectionView CellSelectionView { get; }

        Brush SelectedCellBackground { get; }

        Brush DisabledDateBackground { get; }

        Color MoreAppointmentIndicatorColor { get; }

        bool IsVirtualizationNeeded { get; set; }

        List<SchedulerAppointment> GetVisibleAppointments(List<DateTime> visibleDates);

        void UpdateWeekNumberView();

        void UpdateTimeSlotSelection(Point tapPoint, bool isTapped, int tapCount = 1, bool isAllday = false);

        void UpdateTimelineView(bool canUpdate = false);
    }
}
