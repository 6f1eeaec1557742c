namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Scrolls to yPosition; nodeHeight gives the height of the target element.
    /// </summary>
    internal interface IScrollYPosition
    {
        /// <summary>
        /// Method to scroll to the specified position.
        /// </summary>
        void ScrollTo(double yPosition, double nodeHeight);
    }
}
