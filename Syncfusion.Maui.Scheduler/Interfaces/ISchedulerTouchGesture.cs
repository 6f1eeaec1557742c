/*
 * Callbacks receiving tap, double tap and long press event arguments, plus a days view scroll
 * notice carrying its offset and visible date.
 */
namespace Syncfusion.Maui.Scheduler
{
    internal interface ISchedulerTouchGesture
    {
        void OnTappedCallBack(SchedulerTappedEventArgs tappedEventArgs, bool isAgendaDayHeader = false);

        void OnDoubleTappedCallBack(SchedulerDoubleTappedEventArgs doubleTappedEventArgs);

        void OnLongPressedCallBack(SchedulerLongPressedEventArgs longPressEventArgs);

        void OnDaysViewScrolled(double scrollOffset, DateTime visibleDate);
    }
}
