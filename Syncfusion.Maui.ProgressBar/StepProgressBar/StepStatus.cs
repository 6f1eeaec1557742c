namespace Syncfusion.Maui.ProgressBar
{
    /// <summary>
    /// Specifies the status of a step in the <see cref="SfStepProgressBar"/>.
    /// </summary>
    public enum StepStatus
    {
        /// <summary>
        /// The step has not started.
        /// </summary>
        NotStarted,

        /// <summary>
        /// The step is in progress.
        /// </summary>
        InProgress,

        /// <summary>
        /// The step is completed.
        /// </summary>
        Completed,
    }
}
