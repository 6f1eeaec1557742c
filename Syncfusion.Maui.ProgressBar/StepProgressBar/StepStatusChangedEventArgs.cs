namespace Syncfusion.Maui.ProgressBar
{
    /// <summary>
    /// Provides data for the <see cref="SfStepProgressBar.StepStatusChanged"/> event.
    /// </summary>
    public class StepStatusChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the step whose status changed.
        /// </summary>
        public StepProgressBarItem? StepItem { get; set; }

        /// <summary>
        /// Gets or sets the new status.
        /// </summary>
        public StepStatus NewStatus { get; set; }

        /// <summary>
        /// Gets or sets the previous status.
        /// </summary>
        public StepStatus OldStatus { get; set; }
    }
}
