namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// The platform handler of the scheduler's scroll views; on a platform it lets the native view pan in one or both directions.
    /// </summary>
    internal class SchedulerScrollViewHandler : IViewHandler
    {
        /// <summary>
        /// Gets a value indicating whether the native view may pan in both directions at once.
        /// </summary>
        internal bool CanManipulateAll { get; private set; }

        /// <inheritdoc/>
        public object? PlatformView => null;

        /// <inheritdoc/>
        public object? VirtualView => null;

        /// <summary>
        /// Sets whether the native view may pan in both directions at once.
        /// </summary>
        /// <param name="canManipulateAll">Whether both directions pan at once.</param>
        internal void SetManipulationState(bool canManipulateAll)
        {
            // The flag is only stored here. It stays false until the first call, so before that
            // the two directions do not pan at once.
            this.CanManipulateAll = canManipulateAll;
        }

        /// <inheritdoc/>
        public void DisconnectHandler()
        {
        }
    }
}
