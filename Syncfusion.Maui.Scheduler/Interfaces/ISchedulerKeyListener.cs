/*
 * Keyboard hooks: raw key-down processing, key-driven swipe to a date and optional resource, and
 * clearing header button focus.
 */
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.Scheduler
{
    internal interface ISchedulerKeyListener
    {
        void SwipeOnKeyNavigation(KeyEventArgs args, DateTime selectedDateTime, SchedulerResource? schedulerResouece = null);

        void ProcessKeyDown(KeyEventArgs args);

        void RemoveHeaderButtonFocus();

    }
}
