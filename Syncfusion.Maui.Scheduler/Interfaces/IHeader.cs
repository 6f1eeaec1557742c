namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Header bar contract: which buttons are shown, plus navigation, today, view picker and date
    /// picker actions.
    /// </summary>
    internal interface IHeader : ISchedulerTouchGesture, ISchedulerCommon, IWeekHeader
    {
        /// <summary>
        /// Gets the HeaderView
        /// </summary>
        SchedulerHeaderView HeaderView { get; }

        /// <summary>
        /// Each Show flag below controls whether that header element is displayed.
        /// </summary>
        bool ShowNavigationArrows { get; }

        bool ShowDatePickerButton { get; }

        bool ShowAllowedViews { get; }

        bool ShowTodayButton { get; }

        /// <summary>
        /// Only applies when the view is SchedulerView.Month.
        /// </summary>
        SchedulerMonthNavigationDirection NavigationDirection { get; }

        /// <summary>
        /// Gets the visible days range.
        /// </summary>
        int NumberOfVisibleWeeks { get; }

        /// <summary>
        /// Gets the visible dates.
        /// </summary>
        List<DateTime> VisibleDates { get;  }

        /// <summary>
        /// Gets the number of days to be visible when <see cref="SchedulerView.Day"/> view is active.
        /// </summary>
        int DaysViewNumberOfVisibleDays { get; }

        /// <summary>
        /// Gets the number of days to be visible when <see cref="SchedulerView.TimelineDay"/> view is active.
        /// </summary>
        int TimelineViewNumberOfVisibleDays { get; }

        /// <summary>
        /// Moves to the next visible date range; Backward moves to the previous one.
        /// </summary>
        void Forward();

        void Backward();

        void OpenAllowedViews();

        void AddAllowedViewsDropDown();

        void MoveToToday();

        /// <summary>
        /// selectedView is a SchedulerViews flag value, not a SchedulerView.
        /// </summary>
        void AllowedViewsSelectionChanged(SchedulerViews selectedView);

        void UpdateAllowedViewDropDown();

        void AddCalendarViewDropDown();

        void CloseCalendarView();

        void OpenCalendarView();

        void CalendarViewDateChanged();

        /// <summary>
        /// Changes the date shown in the header text.
        /// </summary>
        void UpdateHeaderDisplayDate(DateTime date);
    }
}
