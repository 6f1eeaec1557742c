namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Settings shared by every view and the header.
    /// </summary>
    internal interface ISchedulerCommon
    {
        /// <summary>
        /// Gets or sets the type of the view to be displayed in scheduler.
        /// </summary>
        SchedulerView View { get; set; }

        SchedulerTextStyle TodayTextStyle { get; }

        /// <summary>
        /// MinimumDateTime to MaximumDateTime is the allowed date range.
        /// </summary>
        DateTime MinimumDateTime { get; }

        DateTime MaximumDateTime { get; }

        DateTime DisplayDate { get; }

        Brush TodayHighlightBrush { get; }

        /// <summary>
        /// True when the layout runs right to left.
        /// </summary>
        bool IsRTLLayout { get; }

        Brush CellBorderBrush { get; }

        bool AllowViewNavigation { get; }

        CalendarType CalendarType { get; }

        SchedulerViews AllowedViews { get; }

        DayOfWeek FirstDayOfWeek { get; }

        Color SchedulerHoverColor { get; }

        Color AgendaViewAppointmentTextColor { get; }
    }
}
