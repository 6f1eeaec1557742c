namespace Syncfusion.Maui.ProgressBar
{
    /// <summary>
    /// Provides data for the <see cref="SfStepProgressBar.StepTapped"/> event.
    /// </summary>
    public class StepTappedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StepTappedEventArgs"/> class.
        /// </summary>
        /// <param name="index">The index of the tapped step.</param>
        /// <param name="item">The tapped step.</param>
        internal StepTappedEventArgs(int index, StepProgressBarItem item)
        {
            // Both values are fixed at construction. StepView passes the index it was given when
            // it was created, so the index is not updated later.
            this.Index = index;
            this.Item = item;
        }

        /// <summary>
        /// Gets the index of the tapped step.
        /// </summary>
        public int Index { get; }

        /// <summary>
        /// Gets the tapped step.
        /// </summary>
        public StepProgressBarItem Item { get; }
    }
}
