namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Changes the scheduler pushes into time slot layouts.
    /// </summary>
    internal interface INotifyTimeSlotLayout
    {
        /// <summary>
        /// Update when current time changed.
        /// </summary>
        void UpdateCurrentTimeIndicator();

        /// <summary>
        /// Method to Update the TimeslotCount changes.
        /// </summary>
        void UpdateTimeSlotCount(bool isViewChange = false);

        /// <summary>
        /// Method to update the timeregion.
        /// </summary>
        void UpdateTimeRegions();

        /// <summary>
        /// Method to update the ScrollPosition
        /// </summary>
        void UpdateScrollPosition(DateTime? displayDate = null, double? scrollOffset = null, double? timelineVerticalOffset = null);
        /// <summary>
        /// Applies the current scroll orientation to the time slot layout.
        /// </summary>
        void UpdateScrollOrientation();
    }
}
