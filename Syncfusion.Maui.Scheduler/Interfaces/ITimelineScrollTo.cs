/*
 * Adds scrolling to a rectangle alongside the inherited position-based scroll.
 */
namespace Syncfusion.Maui.Scheduler
{
    internal interface ITimelineScrollTo : IScrollYPosition
    {
        void ScrollTo(Rect bounds);
    }
}
