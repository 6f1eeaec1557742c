using System.ComponentModel;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Provides data for a property change of a scheduler setting, with the value before the change.
    /// </summary>
    internal class SchedulerPropertyChangedEventArgs : PropertyChangedEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SchedulerPropertyChangedEventArgs"/> class.
        /// </summary>
        /// <param name="propertyName">The name of the property that changed.</param>
        internal SchedulerPropertyChangedEventArgs(string propertyName)
            : base(propertyName)
        {
        }

        /// <summary>
        /// Gets or sets the value before the change.
        /// </summary>
        internal object? OldValue { get; set; }
    }
}
