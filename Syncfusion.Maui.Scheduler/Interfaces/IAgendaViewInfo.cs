/*
 * Agenda view contract adding agenda settings, appointment lookup over a date range, and agenda
 * header updates to appointment, common and interaction members.
 */
namespace Syncfusion.Maui.Scheduler
{
    internal interface IAgendaViewInfo : IAppointmentViewInfo, ISchedulerCommon, IInteractionInfo
    {
        /// <summary>
        /// Gets the agenda view settings.
        /// </summary>
        SchedulerAgendaView AgendaView { get; }

        List<SchedulerAppointment> GetVisibleAppointments(DateTime startDate, DateTime endDate);

        void UpdateAgendaHeader(DateTime dateTime);
    }
}
