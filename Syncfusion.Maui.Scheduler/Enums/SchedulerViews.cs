using System;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Specifies the view mode to display in the scheduler view header through a multi-selection checkbox dropdown.
    /// </summary>
    [Flags]
    public enum SchedulerViews
    {
        /// <summary>
        /// Displays the default view which is represented by the Month view as <see cref="SchedulerViews.Month"/>, WorkWeek view as <see cref="SchedulerViews.WorkWeek"/>, and Week view as <see cref="SchedulerViews.Week"/>.
        /// </summary>
        Default = 1,

        /// <summary>
        /// Displays the Day view.
        /// </summary>
        Day = 0b_0000_0010,

        /// <summary>
        /// Displays the Week view.
        /// </summary>
        Week = 0b_0000_0100,

        /// <summary>
        /// Displays the Work Week view.
        /// </summary>
        WorkWeek = 0b_0000_1000,

        /// <summary>
        /// Displays the Month view.
        /// </summary>
        Month = 0b_0001_0000,

        /// <summary>
        /// Displays the Timeline Day view.
        /// </summary>
        TimelineDay = 0b_0010_0000,

        /// <summary>
        /// Displays the Timeline Week view.
        /// </summary>
        TimelineWeek = 0b_0100_0000,

        /// <summary>
        /// Displays the Timeline Work Week view.
        /// </summary>
        TimelineWorkWeek = 0b_1000_0000,

        /// <summary>
        /// Displays the Timeline Month view.
        /// </summary>
        TimelineMonth = 0b_0001_0000_0000,

        /// <summary>
        /// Displays the Agenda view.
        /// </summary>
        Agenda = 0b_0010_0000_0000
    }
}
