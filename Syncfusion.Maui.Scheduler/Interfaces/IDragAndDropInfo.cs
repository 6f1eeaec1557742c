/*
 * Everything drag and drop needs from the scheduler: the controller and its settings, the platform
 * view, start, over and drop event raisers, disabled dates, all-day height, auto-scroll detection
 * and scrolling, mapping a dragged rect and pointer movement to a date and optional resource, and
 * adding or removing the dragged appointment's popup view. It also inherits the reminder, header,
 * gesture, common, week header and appointment contracts.
 */
namespace Syncfusion.Maui.Scheduler
{
    internal interface IDragAndDropInfo : IReminderInfo, IHeader, ISchedulerTouchGesture, ISchedulerCommon, IWeekHeader, IAppointmentViewInfo
    {
        /// <summary>
        /// Gets the dragAndDropController.
        /// </summary>
        DragAndDropController DragAndDropController { get; }

        DragDropSettings DragDropSettings { get; }

        object? PlatformView { get; }

        void RaiseAppointmentDragStartingEvent(AppointmentDragStartingEventArgs dragStartingEventArgs);

        void RaiseAppointmentDragOverEvent(AppointmentDragOverEventArgs dragOverEventArgs);

        void RaiseAppointmentDropEvent(AppointmentDropEventArgs dropEventArgs);
        void UpdateScrollOnDrag(AutoScrollPosition autoScrollPosition);
        double GetAllDayHeight(bool isAllDayAppDragged);

        List<DateTime> GetDisabledDates();

        /// <summary>
        /// Takes the dragged appointment's info with the drag start and current points and returns
        /// the edge or swipe direction to scroll toward, or None.
        /// </summary>
        AutoScrollPosition GetAutoScrollPosition(AppointmentViewInfo appViewInfo, Point dragStartPoint, Point draggingPoint);

        (DateTime, SchedulerResource?) GetPositionToDateTime(Rect appViewRect, Point dragStartPoint, Point draggingPoint);

        /// <summary>
        /// To add appointment view to popup view.
        /// </summary>
        /// <param name="popupView"></param>
        void AddDraggableAppointmentView(DragAppointmentView popupView);

        /// <summary>
        /// To remove children from popup view.
        /// </summary>
        /// <param name="popupView"></param>
        void RemoveDraggableAppointmentView(DragAppointmentView popupView);
    }
}
