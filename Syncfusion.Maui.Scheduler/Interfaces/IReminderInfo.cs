namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// What reminders need: appointments, mapping, property cache, time zone and the alert event.
    /// </summary>
    internal interface IReminderInfo
    {
        /// <summary>
        /// Field mapping used to read custom appointment data.
        /// </summary>
        SchedulerAppointmentMapping AppointmentMapping { get; }

        /// <summary>
        /// Gets the time zone information to work with a specific time zone.
        /// </summary>
        TimeZoneInfo SchedulerTimeZoneInfo { get; }

        /// <summary>
        /// Gets list of appointments.
        /// </summary>
        List<SchedulerAppointment> Appointments { get; }

        /// <summary>
        /// Gets the scheduler appointment property info cache.
        /// </summary>
        Dictionary<string, AppointmentPropertyInfo> PropertyInfoCache { get; }

        /// <summary>
        /// For internal use only.
        /// Gets a value indicating whether to enable the reminder.
        /// </summary>
        bool EnableReminder { get; }

        /// <summary>
        /// Raised before a reminder alert opens.
        /// </summary>
        void RaiseReminderAlertOpening(ReminderAlertOpeningEventArgs args);
    }
}
