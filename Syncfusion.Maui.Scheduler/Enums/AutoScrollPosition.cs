/*
 * Edge or swipe direction for drag auto-scroll; None means none.
 */
namespace Syncfusion.Maui.Scheduler
{
    internal enum AutoScrollPosition
    {
        None = 0,
        Left = 1,
        Top = 2,
        Right = 3,
        Bottom = 4,
        LeftSwipe = 5,
        RightSwipe = 6,
    }
}
