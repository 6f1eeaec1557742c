namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Provides data for the <see cref="SfScheduler.ViewChanged"/> event: the visible dates and the view before and after.
    /// </summary>
    public class SchedulerViewChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SchedulerViewChangedEventArgs"/> class.
        /// </summary>
        /// <param name="oldVisibleDates">The visible dates before the change.</param>
        /// <param name="newVisibleDates">The visible dates after the change.</param>
        /// <param name="oldView">The view before the change.</param>
        /// <param name="newView">The view after the change.</param>
        public SchedulerViewChangedEventArgs(List<DateTime>? oldVisibleDates, List<DateTime> newVisibleDates, SchedulerView oldView, SchedulerView newView)
        {
            // Only the old visible dates may be null. Both lists are stored by reference, not
            // copied, so later changes made by the caller show through these properties.
            this.OldVisibleDates = oldVisibleDates;
            this.NewVisibleDates = newVisibleDates;
            // The old and new view may be equal; nothing here checks that the view changed.
            this.OldView = oldView;
            this.NewView = newView;
        }

        /// <summary>
        /// Gets the visible dates before the change.
        /// </summary>
        public List<DateTime>? OldVisibleDates { get; }

        /// <summary>
        /// Gets the visible dates after the change.
        /// </summary>
        public List<DateTime> NewVisibleDates { get; }

        /// <summary>
        /// Gets the view before the change.
        /// </summary>
        public SchedulerView OldView { get; }

        /// <summary>
        /// Gets the view after the change.
        /// </summary>
        public SchedulerView NewView { get; }
    }
}
