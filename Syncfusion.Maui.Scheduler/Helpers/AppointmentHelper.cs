namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Time zones and colours of appointments.
    /// </summary>
    internal static class AppointmentHelper
    {
        /// <summary>
        /// Converts a time from an appointment's (or region's) time zone into the scheduler's; a time without a zone is already in the scheduler's.
        /// </summary>
        internal static DateTime ConvertTimeToAppointmentTimeZone(DateTime dateTime, TimeZoneInfo? itemTimeZone, TimeZoneInfo schedulerTimeZone)
        {
            // There is no conversion when the item has no zone or has the scheduler's zone.
            if (itemTimeZone == null || itemTimeZone.Equals(schedulerTimeZone))
            {
                return dateTime;
            }

            try
            {
                // The kind is reset to Unspecified because ConvertTime rejects a Utc or Local time
                // whose kind disagrees with the source zone.
                return TimeZoneInfo.ConvertTime(DateTime.SpecifyKind(dateTime, DateTimeKind.Unspecified), itemTimeZone, schedulerTimeZone);
            }
            catch (ArgumentException)
            {
                // A time that the source zone skips (a daylight-saving gap) stays as it is.
                return dateTime;
            }
        }

        /// <summary>
        /// Gets the colour of an appointment's text: its own colour, or black or white by the brightness of its background.
        /// </summary>
        internal static Color GetAppointmentForeground(Brush background, Color? textColor)
        {
            if (textColor != null && !textColor.Equals(Colors.Transparent))
            {
                return textColor;
            }

            Color color = SchedulerViewHelper.BrushToColorConverter(background);
            // Channels run from 0 to 1 and the weights sum to 1. Yellow gives 0.886 and black
            // text; pure blue gives 0.114 and white text. Exactly 0.5 gives white.
            double brightness = (0.299 * color.Red) + (0.587 * color.Green) + (0.114 * color.Blue);
            return brightness > 0.5 ? Colors.Black : Colors.White;
        }
    }
}
