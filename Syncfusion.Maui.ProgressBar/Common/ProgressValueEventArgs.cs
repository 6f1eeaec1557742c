namespace Syncfusion.Maui.ProgressBar
{
    /// <summary>
    /// Provides data for the progress changed event of a progress bar.
    /// </summary>
    public class ProgressValueEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the progress value the bar reached.
        /// </summary>
        public double Progress { get; set; }
    }
}
