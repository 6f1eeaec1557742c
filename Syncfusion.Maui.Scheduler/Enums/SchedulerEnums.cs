namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Specifies the different occurrence types for an appointment.
    /// </summary>
    public enum SchedulerAppointmentType
    {
        /// <summary>
        /// Represents a normal appointment.
        /// </summary>
        Normal = 0,

        /// <summary>
        /// Represents an occurrence of a recurring appointment.
        /// </summary>
        Occurrence = 1,

        /// <summary>
        /// Represents an occurrence of a recurring appointment that has been modified.
        /// </summary>
        ChangedOccurrence = 2,

        /// <summary>
        /// Represents a recurring appointment pattern.
        /// </summary>
        Pattern = 3
    }

    /// <summary>
    /// Specifies an element of the scheduler.
    /// </summary>
    public enum SchedulerElement
    {
        /// <summary>
        /// Represents the header of the scheduler.
        /// </summary>
        Header = 0,

        /// <summary>
        /// Represents the view header of the scheduler.
        /// </summary>
        ViewHeader = 1,

        /// <summary>
        /// Represents the cell of the scheduler view.
        /// </summary>
        SchedulerCell = 2,

        /// <summary>
        /// Represents the appointment in the scheduler view.
        /// </summary>
        Appointment = 3,

        /// <summary>
        /// Represents the week number in the scheduler view.
        /// </summary>
        WeekNumber = 4,

        /// <summary>
        /// Represents the all-day area in the scheduler view.
        /// </summary>
        AllDayViewControl = 5,

        /// <summary>
        /// Represents the more appointment cell area in the scheduler view.
        /// </summary>
        MoreAppointmentRegion = 6,

        /// <summary>
        /// Represents the resource header area in the scheduler.
        /// </summary>
        ResourceHeader = 7,
    }

    /// <summary>
    /// Specifies how appointments are represented within the month cell.
    /// </summary>
    public enum SchedulerMonthAppointmentDisplayMode 
    {
        /// <summary>
        /// When using <see cref="SchedulerMonthAppointmentDisplayMode"/> enum, appointments are shown as text by default within the Scheduler month cell.
        /// </summary>
        Text =  0,

        /// <summary>
        /// When using <see cref="SchedulerMonthAppointmentDisplayMode"/> enum, appointments are represented as colored indicators.
        /// </summary>
        Indicator =  1,

        /// <summary>
        /// When using <see cref="SchedulerMonthAppointmentDisplayMode"/> enum, appointments are not displayed.
        /// </summary>
        None = 2,
    }

    /// <summary>
    /// Specifies the direction in which scheduler appointments are navigated when changing from one month to the next.
    /// </summary>
    public enum SchedulerMonthNavigationDirection 
    {
        /// <summary>
        /// Switches appointments horizontally when changing the month. You need to use <see cref="SchedulerView.Month"/> in order to view and modify the property.
        /// </summary>
        Horizontal = 0,

        /// <summary>
        /// Switches appointments vertically when changing the month. You need to use <see cref="SchedulerView.Month"/> in order to view and modify the property.
        /// </summary>
        Vertical = 1,
    }

    /// <summary>
    /// Specifies the recurrence pattern for a scheduler appointment.
    /// </summary>
    public enum SchedulerRecurrenceRange
    {
        /// <summary>
        /// Recurrence pattern with a specified end date.
        /// </summary>
        EndDate = 0,

        /// <summary>
        /// Recurrence pattern with no end date.
        /// </summary>
        NoEndDate = 1,

        /// <summary>
        /// Recurrence pattern with a specific number of occurrences.
        /// </summary>
        Count = 2,
    }

    /// <summary>
    /// Specifies the frequency of occurrences for recurring appointments in the scheduler.
    /// </summary>
    public enum SchedulerRecurrenceType
    {
        /// <summary>
        /// Recurring appointments that occur on a daily basis.
        /// </summary>
        Daily = 0,

        /// <summary>
        /// Recurring appointments that occur on a weekly basis.
        /// </summary>
        Weekly = 1,

        /// <summary>
        /// Recurring appointments that occur on a monthly basis.
        /// </summary>
        Monthly = 2,

        /// <summary>
        /// Recurring appointments that occur on a yearly basis.
        /// </summary>
        Yearly = 3,
    }

    /// <summary>
    /// Specifies the type of grouping for the resources within the resource view.
    /// </summary>
    public enum SchedulerResourceGroupType
    {
        /// <summary>
        /// Resources will be the parents with dates as the children.
        /// </summary>
        Resource = 0,

        /// <summary>
        /// Dates will be the parents with resources as the children.
        /// </summary>
        Date = 1,
    }

    /// <summary>
    /// Specifies the view options available in the scheduler.
    /// </summary>
    public enum SchedulerView 
    {
        /// <summary>
        /// Displays the Day view, which shows DaysViewNumberOfVisibleDays days. These values run
        /// from 0 to 8 and are not the bit values of SchedulerViews (Day is 0 here but 2 there), so
        /// converting between the two enums needs an explicit mapping, not a cast.
        /// </summary>
        Day = 0,
        /// <summary>
        /// Displays the Week view.
        /// </summary>
        Week = 1,
        /// <summary>
        /// Displays the Work Week view.
        /// </summary>
        WorkWeek = 2,
        /// <summary>
        /// Displays the Month view; SchedulerMonthNavigationDirection and
        /// SchedulerMonthAppointmentDisplayMode apply to this view.
        /// </summary>
        Month = 3,
        /// <summary>
        /// Displays the Timeline Day view, which shows TimelineViewNumberOfVisibleDays days.
        /// </summary>
        TimelineDay = 4,
        /// <summary>
        /// Displays the Timeline Week view.
        /// </summary>
        TimelineWeek = 5,
        /// <summary>
        /// Displays the Timeline Work Week view.
        /// </summary>
        TimelineWorkWeek = 6,
        /// <summary>
        /// Displays the Timeline Month view.
        /// </summary>
        TimelineMonth = 7,
        /// <summary>
        /// Displays the Agenda view.
        /// </summary>
        Agenda = 8, 
    }

    /// <summary>
    /// Represents the calendar type that can be set to the <see cref="SfScheduler"/> currently supports the below calendar types.
    /// </summary>
    public enum CalendarType
    {
        /// <summary>
        /// Represents gregorian calendar.
        /// </summary>
        Gregorian = 0,

        /// <summary>
        ///  Represents hebrew calendar.
        /// </summary>
        Hebrew = 1,

        /// <summary>
        ///  Represents hijri calendar.
        /// </summary>
        Hijri = 2,

        /// <summary>
        /// Represents korean calendar.
        /// </summary>
        Korean = 3,

        /// <summary>
        /// Represents persian calendar.
        /// </summary>
        Persian = 4,

        /// <summary>
        /// Represents taiwan calendar.
        /// </summary>
        Taiwan = 5,

        /// <summary>
        /// Represents thai buddhist calendar.
        /// </summary>
        ThaiBuddhist = 6,

        /// <summary>
        /// Represents japanese calendar.
        /// </summary>
        Japanese = 7,

        /// <summary>
        /// Represents umAlQura calendar.
        /// </summary>
        UmAlQura = 8,
    }
}
