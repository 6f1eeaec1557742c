/*
 * Contract through which a view layout receives changes: visible appointments, selection by date,
 * appointment or tap point, today timer and style, view header, redraw and relayout requests, busy
 * interaction state, key input, drag auto-scroll and drag hit-testing, and handler removal.
 * Extending ISchedulerView, each layout also exposes its visible dates and view info, and takes
 * visible- and disabled-date updates.
 */
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.Scheduler
{
    internal interface INotifySchedulerLayout : ISchedulerView
    {
        void UpdateVisibleAppointments(List<SchedulerAppointment> appointments, bool isCurrentView = false);

        /// <summary>
        /// Method to update selection.
        /// </summary>
        /// <param name="selectedDate">Selected date.</param>
        /// <param name="appointment">Selected appointment</param>
        /// <param name="selectedResource">Selected appointment resource</param>
        /// <returns>Returns whether to select or not.</returns>
        bool UpdateSelection(DateTime? selectedDate, SchedulerAppointment? appointment = null, SchedulerResource? selectedResource = null);

        void UpdateTodayTimer();

        void UpdateViewHeader(bool isHeightChange);

        void InvalidateAppointmentsDraw();

        void InvalidateDrawView(string? propertyName = null);

        void InvalidateLayout();

        void UpdateTodayStyleChange();

        void UpdateLayoutInteraction(bool showBusyIndicator);

        void RemoveHandler();

        void OnKeyDown(KeyEventArgs args, DateTime oldSelectedDate, bool isAfterSwipe, SchedulerResource? schedulerResource = null);

        void UpdateScrollOnDrag(AutoScrollPosition autoScrollPosition);

        (DateTime, SchedulerResource?) GetPositionToDateTime(Rect appViewRect, Point dragStartPoint, Point draggingPoint);

        AutoScrollPosition GetAutoScrollPosition(AppointmentViewInfo appViewInfo, Point dragStartPoint, Point draggingPoint);

        /// <summary>
        /// Selection overload driven by a touch point instead of a date, with the tap count and an
        /// all-day flag describing the gesture.
        /// </summary>
        void UpdateSelection(Point tapPoint, bool isTapped, int tapCount = 1, bool isAllday = false);
    }
}
