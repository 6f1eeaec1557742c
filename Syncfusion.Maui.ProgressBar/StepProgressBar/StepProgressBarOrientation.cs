namespace Syncfusion.Maui.ProgressBar
{
    /// <summary>
    /// Specifies the direction in which the steps of the <see cref="SfStepProgressBar"/> are laid out.
    /// </summary>
    public enum StepProgressBarOrientation
    {
        /// <summary>
        /// The steps are laid out from left to right.
        /// </summary>
        Horizontal,

        /// <summary>
        /// The steps are laid out from top to bottom.
        /// </summary>
        Vertical,
    }
}
