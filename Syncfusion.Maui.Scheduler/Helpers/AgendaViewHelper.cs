namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Sizes of the agenda view's day rows.
    /// </summary>
    internal static class AgendaViewHelper
    {
        /// <summary>
        /// Gets the width of the day header: the setting, or the view's own width when the setting is -1.
        /// </summary>
        internal static double GetAgendaDayHeaderWidth(double width, bool isDesktopUI)
        {
            // A negative width, such as -1, gives a fixed 150 on desktop and 60 otherwise. Zero
            // counts as a set width and is kept.
            return width >= 0 ? width : isDesktopUI ? 150 : 60;
        }

        /// <summary>
        /// Gets the height of an all-day appointment card.
        /// </summary>
        internal static float GetAgendaAllDayAppointmentHeight(bool isDesktopUI)
        {
            // On desktop an all-day card is as tall as any other card (50); elsewhere it is 25.
            return isDesktopUI ? GetAgendaAppointmentHeight() : 25;
        }

        /// <summary>
        /// Gets the height of an appointment card.
        /// </summary>
        internal static float GetAgendaAppointmentHeight()
        {
            return 50;
        }

        /// <summary>
        /// Gets the height of a day row whose appointments show through a template (without appointments, the height of its "No events" line).
        /// </summary>
        internal static double GetAgendaTemplateAppointmentHeight(float padding, List<SchedulerAppointment> appointments, Dictionary<SchedulerAppointment, View>? appointmentViews)
        {
            if (appointments.Count == 0)
            {
                return GetAgendaAppointmentHeight() + (2 * padding);
            }

            // Appointments with no measured view add nothing, not even padding. With two views of
            // heights 30 and 40 and padding 5, the row is 5 + 35 + 45 = 85.
            double height = padding;
            foreach (SchedulerAppointment appointment in appointments)
            {
                if (appointmentViews != null && appointmentViews.TryGetValue(appointment, out View? view))
                {
                    height += view.DesiredSize.Height + padding;
                }
            }

            return height;
        }

        /// <summary>
        /// Gets the height of a day row: its cards (or the "No events" line) with the padding between them, and no less than a row of one card, which its day header fills.
        /// </summary>
        internal static double GetAgendaAppointmentViewHeight(List<SchedulerAppointment> appointments, float appointmentHeight, float allDayAppointmentHeight, float padding, bool isDesktopUI)
        {
            if (appointments.Count == 0)
            {
                return appointmentHeight + (2 * padding);
            }

            double height = padding;
            foreach (SchedulerAppointment appointment in appointments)
            {
                // Off desktop, all-day cards use the smaller all-day height.
                height += (isDesktopUI || !appointment.IsAllDay ? appointmentHeight : allDayAppointmentHeight) + padding;
            }

            // With one all-day card off desktop, heights 50 and 25 and padding 5, the sum is 5 +
            // 30 = 35, which is raised to 50 + 10 = 60.
            return Math.Max(height, appointmentHeight + (2 * padding));
        }
    }
}
