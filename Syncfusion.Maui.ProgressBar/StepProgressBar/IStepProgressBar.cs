namespace Syncfusion.Maui.ProgressBar
{
    /// <summary>
    /// The step progress bar as its step views see it.
    /// </summary>
    internal interface IStepProgressBar
    {
        /// <summary>
        /// Gets a value indicating whether the layout runs from right to left.
        /// </summary>
        bool IsRTLLayout { get; }

        /// <summary>
        /// Raises the step tapped event.
        /// </summary>
        /// <param name="e">The event data.</param>
        void OnStepTapped(StepTappedEventArgs e);

        /// <summary>
        /// Shows the tooltip of a step.
        /// </summary>
        /// <param name="stepProgressBarItem">The step.</param>
        /// <param name="canAnimate">Whether the tooltip fades in.</param>
        void ShowTooltip(StepProgressBarItem stepProgressBarItem, bool canAnimate);

        /// <summary>
        /// Hides the tooltip.
        /// </summary>
        void HideTooltip();
    }
}
