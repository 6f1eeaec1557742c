using System.ComponentModel;

namespace Syncfusion.Maui.ProgressBar
{
    /// <summary>
    /// Provides data when a property of a step, a step setting or the tooltip settings changes.
    /// </summary>
    internal class StepProgressBarPropertyChangedEventArgs : PropertyChangedEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StepProgressBarPropertyChangedEventArgs"/> class.
        /// </summary>
        /// <param name="propertyName">The name of the changed property.</param>
        public StepProgressBarPropertyChangedEventArgs(string propertyName)
            : base(propertyName)
        {
        }

        /// <summary>
        /// Gets or sets the value before the change.
        /// </summary>
        public object? OldValue { get; set; }
    }
}
