namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Provides data for the <see cref="SfScheduler.SelectionChanged"/> event: the selected date before and after.
    /// </summary>
    public class SchedulerSelectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SchedulerSelectionChangedEventArgs"/> class.
        /// </summary>
        /// <param name="newValue">The selected date after the change.</param>
        /// <param name="oldValue">The selected date before the change.</param>
        public SchedulerSelectionChangedEventArgs(DateTime? newValue, DateTime? oldValue)
        {
            // Both values may be null, and nothing checks that they differ. The constructor takes
            // the new value first, then the old.
            this.NewValue = newValue;
            this.OldValue = oldValue;
        }

        /// <summary>
        /// Gets the selected date after the change.
        /// </summary>
        public DateTime? NewValue { get; }

        /// <summary>
        /// Gets the selected date before the change.
        /// </summary>
        public DateTime? OldValue { get; }
    }
}
