/*
 * Host services an appointment view uses: the time zone, a busy indicator to start and stop, and,
 * for query, tap, double tap, long press, selection change and view change, a CanRaise check
 * paired with a Trigger member. It also exposes the appointment list with removal, insertion of a
 * changed occurrence at a drop time, and lookup of an appointment's parent.
 */
using System.Threading.Tasks;

namespace Syncfusion.Maui.Scheduler
{
    internal interface IAppointmentViewInfo
    {
        /// <summary>
        /// Gets the time zone information to work with a specific time zone.
        /// </summary>
        TimeZoneInfo TimeZone { get; }

        bool ShowBusyIndicator { get; }

        void StartBusyIndicator(LayoutOptions? verticalOption = null, bool showIndicator = false);

        void StopBusyIndicator();

        bool CanRaiseQueryAppointments();

        bool CanRaiseTapCommand();

        bool CanRaiseDoubleTapCommand();

        bool CanRaiseLongPressCommand();

        bool CanRaiseSelectionChangedCommand();

        bool CanRaiseViewChangedCommand();

        /// <summary>
        /// Returns a Task, so callers needing the queried appointments must await it.
        /// </summary>
        Task TriggerQueryAppointments(DateTime date);

        void TriggerTapCommand(SchedulerTappedEventArgs tappedEventArgs);

        void TriggerDoubleTapCommand(SchedulerDoubleTappedEventArgs doubleTappedEventArgs);

        void TriggerLongPressCommand(SchedulerLongPressedEventArgs longPressedEventArgs);

        void TriggerSelectionChangedCommand(SchedulerSelectionChangedEventArgs selectionchangedEventArgs);

        void TriggerViewChangedCommand(SchedulerViewChangedEventArgs viewChangedEventArgs);

        List<SchedulerAppointment> GetAppointments();

        void RemoveAppointment(SchedulerAppointment appointment);

        void AddChangedOcurrenceAppointment(SchedulerAppointment appointment, DateTime droppingTime, bool isAllDay);

        SchedulerAppointment? GetParentAppointment(SchedulerAppointment appointment);
    }
}
