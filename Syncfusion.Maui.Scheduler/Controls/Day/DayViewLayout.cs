namespace Syncfusion.Maui.Scheduler
{
    using Microsoft.Maui;
    using Microsoft.Maui.Controls;
    using Microsoft.Maui.Dispatching;
    using Microsoft.Maui.Graphics;
    using Microsoft.Maui.Layouts;
    using Syncfusion.Maui.Core.Internals;
    using Syncfusion.Maui.Graphics.Internals;
    using System;
    using System.Collections.Generic;

    internal class DayViewLayout : SchedulerLayout, ITapGestureListener, IGestureListener, ILongPressGestureListener, IDoubleTapGestureListener, ITouchListener, IKeyboardListener
    {
        /// <summary>
        /// Storing the visible dates of dayview  layout..
        /// </summary>
        private List<DateTime>? visibleDates;

        /// <summary>
        /// A properties for scheduler view information.
        /// </summary>
        private ISchedulerViewInfo schedulerViewInfo;

        /// <summary>
        /// A properties for ScrollTo.
        /// </summary>
        private IScrollYPosition scrollTo;

        /// <summary>
        /// Represents the dayView.
        /// </summary>
        private DayView dayView;

        /// <summary>
        /// Represents the SpecialTimeRegionTemplateView.
        /// </summary>
        private SpecialTimeRegionTemplateView specialTimeRegionTemplateView;

        /// <summary>
        /// Represents the dayAppointment View.
        /// </summary>
        private DayAppointmentsView dayAppointmentsView;

        /// <summary>
        /// Represents the current time indicator..
        /// </summary>
        private CurrentTimeIndicatorView currentTimeIndicatorView;

        /// <summary>
        /// Represents the SelectionView.
        /// </summary>
        private SelectionView selectionView;

        /// <summary>
        /// Represents the DayView mouse hover.
        /// </summary>
        private SchedulerMouseHoverView? hoverView;

        /// <summary>
        /// Represents the visible time regions.
        /// </summary>
        private List<SchedulerTimeRegion>? visibleTimeRegions;

        /// <summary>
        /// Represents the disabled dates.
        /// </summary>
        private List<DateTime>? disabledDates;

        /// <summary>
        /// Represents the time slot count.
        /// </summary>
        private int timeSlotCount;

        /// <summary>
        /// A properties for IDaysViewInteraction.
        /// </summary>
        private IDaysViewInteraction dayViewInteraction;

        /// <summary>
        /// Represents the ViewPortHeight.
        /// </summary>
        private double viewPortHeight;

        /// <summary>
        /// Represents the ViewPortWidth.
        /// </summary>
        private double viewPortWidth = 0;

        #region Drag and Drop Variable
        /// <summary>
        /// Represents the first Touch Time.
        /// </summary>
        private DateTime? firstTouchTime;

        /// <summary>
        /// Represents the delta.
        /// </summary>
        private double? delta;

        /// <summary>
        /// Represents the view port y position.
        /// </summary>
        private double scrollYPosition = 0;

        /// <summary>
        /// Represents the view port x position.
        /// </summary>
        private double scrollXPosition = 0;
        #region LongPress Appointment Selection
        private Point longPressedPoint;
        private IDispatcherTimer? longPressTimer;
        private bool isHoldingTriggered = false;
        #endregion
        #region Horizontal Virtualization
        private double scrollXOffset = 0.0;
        #endregion Horizontal Virtualization
        #endregion Drag and Drop Variable

        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="DayViewLayout"/> class.
        /// </summary>
        /// <param name="schedulerViewInfo">View Information about the scheduler.</param>
        /// <param name="visibleDates">Represents the visible dates.</param>
        /// <param name="disabledDates">Represents the disabled dates.</param>
        /// <param name="visibleAppointment">Represents the visible appointments.</param>
        /// <param name="selectedDate">Represents the selected date.</param>
        /// <param name="dayViewInteraction">Handle interaction in dayview.</param>
        /// <param name="scrollTo">Handle scroll to for scheduler.</param>
        internal DayViewLayout(ISchedulerViewInfo schedulerViewInfo, List<DateTime> visibleDates, List<DateTime> disabledDates, List<SchedulerAppointment> visibleAppointment, DateTime? selectedDate, IDaysViewInteraction dayViewInteraction, IScrollYPosition scrollTo)
        {
            this.schedulerViewInfo = schedulerViewInfo;
            this.scrollTo = scrollTo;
            this.dayViewInteraction = dayViewInteraction;
            this.visibleDates = visibleDates;
            this.disabledDates = disabledDates;
            this.timeSlotCount = SchedulerViewHelper.GetHorizontalLinesCount(this.schedulerViewInfo.DaysView, this.schedulerViewInfo.View);
            this.MinimumHeightRequest = 50;
            this.MinimumWidthRequest = 100;

            // Initializing the dayView, selection view and dayAppointment view
            this.dayView = new DayView(visibleDates, this.disabledDates, schedulerViewInfo, this.timeSlotCount, ScrollToCore, this.OnSemanticsNodeClick);

            this.Add(this.dayView);

            this.dayAppointmentsView = new DayAppointmentsView(this.visibleDates, visibleAppointment, this.schedulerViewInfo, this.timeSlotCount, ScrollToCore, this.OnAppointmentSemanticsNodeClick, this.dayView.GetSemanticsNodes);

            this.Add(this.dayAppointmentsView);
            if (selectedDate != null && !SelectionHelper.CanSelectTimeSlot(selectedDate.Value, disabledDates, this.schedulerViewInfo.MinimumDateTime, this.schedulerViewInfo.MaximumDateTime, this.schedulerViewInfo.View, this.schedulerViewInfo.DaysView))
            {
                selectedDate = null;
            }

            this.selectionView = new SelectionView(this.schedulerViewInfo, this.visibleDates, selectedDate, this.timeSlotCount);
            this.currentTimeIndicatorView = new CurrentTimeIndicatorView(schedulerViewInfo, this.visibleDates, this.timeSlotCount);
            this.Add(this.selectionView);
            this.selectionView.InputTransparent = true;
            this.hoverView = new SchedulerMouseHoverView(this.schedulerViewInfo, this.visibleDates, this.timeSlotCount, false);
            this.Add(this.hoverView!);
            this.hoverView!.InputTransparent = true;
            this.AddKeyboardListener(this);

            // Register the touch event for PlatformInteraction and Tap. 
            this.AddTouchListener(this);

            // Register the touch event for PlatformInteraction.
            this.AddGestureListener(this);

            // Add the current time indicator based on property value.
            this.AddCurrentTimeIndicatorView();

            this.currentTimeIndicatorView.InputTransparent = true;
            this.UpdateVisibleTimeRegions();

            this.longPressTimer = this.Dispatcher.CreateTimer();
            this.longPressTimer.Interval = TimeSpan.FromMilliseconds(300);

            if (selectedDate != null && (this.schedulerViewInfo.CellSelectionView.Background != null || this.schedulerViewInfo.CellSelectionView.Template != null))
            {
                this.UpdateSelectionViewsZIndex(null);
            }
        }
        #endregion

        /// <inheritdoc/>
        bool IGestureListener.IsRequiredSingleTapGestureRecognizerToFail => false;

        /// <inheritdoc/>
        void ITapGestureListener.OnTap(TapEventArgs e)
        {
            if (!this.isHoldingTriggered)
            {
                this.OnInteractionEvent(e.TapPoint, true, e.TapCount);
            }
        }

        /// <inheritdoc/>
        void IDoubleTapGestureListener.OnDoubleTap(TapEventArgs e)
        {
            this.StopLongPressTimer();
            this.OnInteractionEvent(e.TapPoint, true, e.TapCount);
        }

        /// <inheritdoc/>
        void ILongPressGestureListener.OnLongPress(LongPressEventArgs e)
        {
            this.OnInteractionEvent(e.TouchPoint, false, 1);

            this.dayAppointmentsView?.EnableAppointmentDragging();

#if WINDOWS
            if (AppointmentsViewHelper.IsAppointmentDragging(this.schedulerViewInfo.DragAndDropController) && this.Handler != null && (this.Handler as IViewHandler)?.PlatformView is Microsoft.UI.Xaml.UIElement uIElement)
            {
                uIElement.CancelDirectManipulations();
            }
#endif
        }

        /// <inheritdoc/>
        bool ITouchListener.IsTouchHandled
        {
            get
            {
                if (AppointmentsViewHelper.IsAppointmentDragging(this.schedulerViewInfo.DragAndDropController))
                {
                    return true;
                }

                return false;
            }
        }

        /// <inheritdoc/>
        void ITouchListener.OnTouch(PointerEventArgs e)
        {
            double childXPos = SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.schedulerViewInfo) ? 0 : this.schedulerViewInfo.DaysView.TimeRulerWidth;
            this.HandleDragDropOperation(e, childXPos, SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.schedulerViewInfo) ? this.schedulerViewInfo.DaysView.TimeRulerWidth : 0);

            #region LongPressAppointment Selection
            if (e.PointerDeviceType == PointerDeviceType.Touch)
            {
                if (e.Action == PointerActions.Pressed)
                {
                    this.longPressedPoint = e.TouchPoint;
                    this.StartLongPressTimer();
                    this.isHoldingTriggered = false;
                }
                else if (e.Action == PointerActions.Moved)
                {
                    if (!AppointmentsViewHelper.IsAppointmentDragging(schedulerViewInfo.DragAndDropController))
                    {
                        this.StopLongPressTimer();
                    }
                }
                else if (e.Action == PointerActions.Cancelled || e.Action == PointerActions.Released)
                {
                    this.StopLongPressTimer();
                }
            }
            #endregion

            if (AppointmentsViewHelper.IsAppointmentDragging(schedulerViewInfo.DragAndDropController))
            {
                this.hoverView?.UpdateMouseHover();
            }
            else if (e.Action == PointerActions.Moved)
            {
                //// 945291-WRT Resource View- Issue with cell hovering.
                SchedulerResource? selectedResource = null;
                var timeIntervalSize = SchedulerViewHelper.GetTimeIntervalSize(this.schedulerViewInfo.DaysView.TimeIntervalHeight, this.schedulerViewInfo.View, this.Height, this.timeSlotCount);
                if (SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.schedulerViewInfo))
                {
                    selectedResource = ResourceViewHelper.GetSelectedHorizontalResourceView(this.schedulerViewInfo, e.TouchPoint.X, this.Width);
                }

                var selectedDate = SelectionHelper.GetDayViewSelectedDate(e.TouchPoint, this.schedulerViewInfo, this.visibleDates!, this.visibleTimeRegions, this.Width, timeIntervalSize, this.schedulerViewInfo.IsRTLLayout, childXPos, selectedResource);
                var appointmentCollection = this.dayAppointmentsView!.GetSelectedAppointmentViewRect(new Point(e.TouchPoint.X - (this.schedulerViewInfo.IsRTLLayout ? 0 : childXPos), e.TouchPoint.Y), out SchedulerAppointment childView, -1);
                if ((appointmentCollection == null && (selectedDate == null || !SelectionHelper.CanSelectTimeSlot(selectedDate.Value, this.disabledDates, this.schedulerViewInfo.MinimumDateTime, this.schedulerViewInfo.MaximumDateTime, this.schedulerViewInfo.View, this.schedulerViewInfo.DaysView))))
                {
                    this.hoverView?.UpdateMouseHover();
                }
                else
                {
                    if (this.schedulerViewInfo.CellSelectionView.Background != null || this.schedulerViewInfo.CellSelectionView.Template != null)
                    {
                        this.UpdateSelectionViewsZIndex(childView, true);
                    }

                    this.hoverView?.UpdateMouseHover(selectedDate, appointmentCollection, false, childView, selectedResource?.Id);
                }
            }
            else if (e.Action == PointerActions.Exited)
            {
                this.hoverView?.UpdateMouseHover();
            }
        }

        /// <inheritdoc/>
        void IKeyboardListener.OnKeyDown(KeyEventArgs args)
        {
            schedulerViewInfo.ProcessKeyDown(args);
        }

        /// <inheritdoc/>
        void IKeyboardListener.OnKeyUp(KeyEventArgs args)
        {
        }

        /// <summary>
        /// Updates the disabled dates when its changed.
        /// </summary>
        /// <param name="disabledDates">Represents the disabled dates.</param>
        internal void UpdateDisabledDatesChange(List<DateTime>? disabledDates)
        {
            if (this.disabledDates == disabledDates || ((this.disabledDates?.Count == 0) && (disabledDates?.Count == 0)))
            {
                return;
            }

            this.disabledDates = disabledDates;
            this.dayView.UpdateDisabledDatesChange(disabledDates);
            this.specialTimeRegionTemplateView?.UpdateDisabledDatesChange(disabledDates);
        }

        /// <summary>
        /// Updates the visible dates when its changed.
        /// </summary>
        /// <param name="visibleDates">Represents the visible dates.</param>
        /// <param name="isCurrentView">becomes true if the updation is triggered when switching to current view.</param>
        internal void UpdateVisibleDatesChange(List<DateTime>? visibleDates, bool isCurrentView = false)
        {
            if (this.visibleDates == visibleDates)
            {
                return;
            }

            this.visibleDates = visibleDates;
            this.dayView.UpdateVisibleDatesChange(visibleDates, isCurrentView);
            this.specialTimeRegionTemplateView?.UpdateVisibleDatesChange(visibleDates, isCurrentView);
            this.dayAppointmentsView?.UpdateVisibleDatesChange(visibleDates);
            this.UpdateVisibleTimeRegions();
            this.selectionView.UpdateVisibleDates(this.visibleDates);
            this.hoverView?.UpdateVisibleDates(this.visibleDates);
            this.currentTimeIndicatorView.UpdateVisibleDates(this.visibleDates);
        }

        /// <summary>
        /// Updates the appointments when its changed.
        /// </summary>
        /// <param name="appointments">Represents the visible appointments.</param>
        internal void UpdateVisibleAppointments(List<SchedulerAppointment> appointments)
        {
            // When appointments are changed [recurrence applied/editted] can restore the last selected appointment
            this.selectionView.ClearAppointmentSelection();
            this.dayAppointmentsView.UpdateVisibleAppointments(appointments);
        }

        /// <summary>
        /// Updates the layout interaction when busy indicator showing.
        /// </summary>
        /// <param name="showBusyIndicator">Represents the busy indicator showing.</param>
        internal void UpdateLayoutInteraction(bool showBusyIndicator)
        {
            this.IsEnabled = !showBusyIndicator;
        }

        /// <summary>
        /// Update the current time indicator based on <see cref="CurrentTimeIndicatorView"/>.
        /// </summary>
        internal void UpdateCurrentTimeIndicator()
        {
            if (!this.Contains(this.currentTimeIndicatorView))
            {
                this.AddCurrentTimeIndicatorView();
            }
            else
            {
                this.currentTimeIndicatorView.UpdateCurrentTimeIndicator();
            }
        }

        internal void UpdateTodayTimer()
        {
            this.currentTimeIndicatorView.UpdateCurrentTimeIndicator();
        }

        /// <summary>
        /// Updates the selection when its changed.
        /// </summary>
        /// <param name="selectedDate">Represents the selected date.</param>
        internal void UpdateSelection(DateTime? selectedDate)
        {
            if (selectedDate != null && !SelectionHelper.CanSelectTimeSlot(selectedDate.Value, this.disabledDates, this.schedulerViewInfo.MinimumDateTime, this.schedulerViewInfo.MaximumDateTime, this.schedulerViewInfo.View, this.schedulerViewInfo.DaysView))
            {
                selectedDate = null;
            }

            this.selectionView.UpdateSelection(selectedDate);
        }

        /// <summary>
        /// Sets the scroll viewPort offset.
        /// </summary>
        /// <param name="newOffset">Represents the view port offset.</param>
        /// <param name="newXOffset">Represents the view port x-offset.</param>
        internal void SetScrollOffset(double newOffset, double newXOffset)
        {
            if (this.scrollYPosition == newOffset && this.scrollXPosition == newXOffset)
            {
                return;
            }

            // Resetting the value on update layout.
            this.scrollYPosition = newOffset;
            this.scrollXPosition = newXOffset;
        }

        /// <summary>
        /// Invalidate appointments draw.
        /// </summary>
        internal void InvalidateAppointmentsDraw()
        {
            this.dayAppointmentsView.InvalidateViewMeasure();
        }

        /// <summary>
        /// Invalidate time region view.
        /// </summary>
        internal void InvalidateTimeRegionViewMeasure()
        {
            this.dayView.InvalidateTemplateMeasure();
            this.specialTimeRegionTemplateView?.InvalidateTemplateMeasure();
        }

        /// <summary>
        /// Invalidate drawview.
        /// </summary>
        internal void InvalidateDrawView()
        {
            this.dayView.InvalidateDrawable();
            this.currentTimeIndicatorView?.InvalidateDrawable();
            this.selectionView.UpdateSelection();
        }

        /// <summary>
        ///  Invalidate the layout.
        /// </summary>
        internal void InvalidateLayout()
        {
            this.UpdateVisibleTimeRegions();
            this.InvalidateMeasure();
        }

        /// <summary>
        /// Updates the time slot count when its changed.
        /// </summary>
        internal void UpdateTimeSlotCount()
        {
            int timeSlotCount = SchedulerViewHelper.GetHorizontalLinesCount(this.schedulerViewInfo.DaysView, this.schedulerViewInfo.View);
            if (this.timeSlotCount == timeSlotCount)
            {
                return;
            }

            this.timeSlotCount = timeSlotCount;
            this.dayView.UpdateTimeSlotCount(timeSlotCount);
            this.specialTimeRegionTemplateView?.UpdateTimeSlotCount(timeSlotCount);
            this.dayAppointmentsView?.UpdateTimeSlotCount(timeSlotCount);
            this.selectionView.UpdateTimeSlotCount(timeSlotCount);
            this.hoverView?.UpdateTimeSlotCount(timeSlotCount);
            this.currentTimeIndicatorView.UpdateTimeSlotCount(timeSlotCount);
        }

        /// <summary>
        /// Interaction performed in Dayview.
        /// </summary>
        internal void OnInteractionEvent(Point interactionPoint, bool isTapped, int tapCount = 1)
        {
            float childXPos = (float)(this.schedulerViewInfo.DaysView.TimeRulerWidth);
            if (SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.schedulerViewInfo))
            {
                childXPos = 0;
            }

            bool isRTL = this.schedulerViewInfo.IsRTLLayout;
            SchedulerAppointment? childView = null;
            SchedulerResource? selectedResource = null;
            var appointmentCollection = this.dayAppointmentsView.GetSelectedAppointmentViewRect(new Point(interactionPoint.X - (isRTL ? 0 : childXPos), interactionPoint.Y), out childView, -1);

            // To draw selection when appointment highlighted.
            if (this.schedulerViewInfo.CellSelectionView.Background != null || this.schedulerViewInfo.CellSelectionView.Template != null)
            {
                this.UpdateSelectionViewsZIndex(childView);
            }

            var timeIntervalSize = SchedulerViewHelper.GetTimeIntervalSize(this.schedulerViewInfo.DaysView.TimeIntervalHeight, this.schedulerViewInfo.View, this.Height, this.timeSlotCount);
            if (SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.schedulerViewInfo))
            {
                selectedResource = ResourceViewHelper.GetSelectedHorizontalResourceView(this.schedulerViewInfo, interactionPoint.X, this.Width);
            }

            var selectedDate = SelectionHelper.GetDayViewSelectedDate(interactionPoint, this.schedulerViewInfo, this.visibleDates!, this.visibleTimeRegions, this.Width, timeIntervalSize, this.schedulerViewInfo.IsRTLLayout, childXPos);
            if (childView != null && appointmentCollection != null && appointmentCollection.Count > 0)
            {
                Color selectionColor = SchedulerViewHelper.BrushToColorConverter(this.schedulerViewInfo.SelectedAppointmentBackground);

                // Clear all day appointment selection on appointment click.
                this.dayViewInteraction.ClearAllDayAppointmentSelection();

                this.schedulerViewInfo.TriggerSchedulerInteractionEvent(isTapped, tapCount, selectedDate, SchedulerElement.Appointment, new List<object> { childView }, selectedResource: selectedResource);

                if (isTapped)
                {
                    this.selectionView.UpdateSelection(null, appointmentCollection, this.schedulerViewInfo.SelectedAppointmentBackground == null ? SelectionHelper.GetAppointmentSelectionColor(childView.Background) : selectionColor);
                }
            }
            else
            {
                if (selectedDate == null || !SelectionHelper.CanSelectTimeSlot(selectedDate.Value, this.disabledDates, this.schedulerViewInfo.MinimumDateTime, this.schedulerViewInfo.MaximumDateTime, this.schedulerViewInfo.View, this.schedulerViewInfo.DaysView))
                {
                    return;
                }

                if (AppointmentsViewHelper.IsAppointmentDragging(schedulerViewInfo.DragAndDropController))
                {
                    return;
                }

                // Clear all day appointment selection on appointment click.
                this.dayViewInteraction.ClearAllDayAppointmentSelection();

                this.schedulerViewInfo.TriggerSchedulerInteractionEvent(isTapped, tapCount, selectedDate, SchedulerElement.SchedulerCell, selectedResource: selectedResource);

                if (isTapped)
                {
                    this.UpdateSelection(selectedDate);
                }
            }
        }

        /// <summary>
        /// An internal method to remove the handler on handler changed.
        /// </summary>
        internal void RemoveHandler()
        {
            if (this.dayView != null)
            {
                this.dayView.RemoveTimeRegionTemplateViews();
                this.Remove(this.dayView);
                if (this.dayView.Handler != null && this.dayView.Handler.PlatformView != null)
                {
                    this.dayView.Handler.DisconnectHandler();
                }
            }

            this.RemoveSpecialTimeTemplateViewHandler();

            if (this.dayAppointmentsView != null)
            {
                this.dayAppointmentsView.RemoveTemplateViews();
                this.Remove(this.dayAppointmentsView);
                if (this.dayAppointmentsView.Handler != null && this.dayAppointmentsView.Handler.PlatformView != null)
                {
                    this.dayAppointmentsView.Handler.DisconnectHandler();
                }
            }

            if (this.selectionView != null)
            {
                this.Remove(this.selectionView);
                if (this.selectionView.Handler != null && this.selectionView.Handler.PlatformView != null)
                {
                    this.selectionView.Handler.DisconnectHandler();
                }
            }

            if (this.hoverView != null)
            {
                this.Remove(this.hoverView);
                if (this.hoverView.Handler != null && this.hoverView.Handler.PlatformView != null)
                {
                    this.hoverView.Handler.DisconnectHandler();
                }

                this.hoverView = null;
            }

            this.RemoveKeyboardListener(this);

            if (this.currentTimeIndicatorView != null)
            {
                this.Remove(this.currentTimeIndicatorView);
                if (this.currentTimeIndicatorView.Handler != null && this.currentTimeIndicatorView.Handler.PlatformView != null)
                {
                    this.currentTimeIndicatorView.Handler.DisconnectHandler();
                }
            }
        }

        /// <summary>
        /// An internal method to update the time regions if its changed.
        /// </summary>
        internal void UpdateTimeRegions()
        {
            var timeRegionCount = this.visibleTimeRegions?.Count;
            this.UpdateVisibleTimeRegions();
            if (!(timeRegionCount != null && timeRegionCount > 0) && (this.visibleTimeRegions == null || this.visibleTimeRegions.Count <= 0))
            {
                return;
            }

            //// When timeRegion is removed, to clear last time region if template not set.
            if (this.schedulerViewInfo.DaysView.TimeRegionTemplate == null)
            {
                this.dayView.InvalidateDrawable();
            }
            else
            {
                this.dayView.InvalidateTemplateMeasure();
                this.specialTimeRegionTemplateView?.InvalidateTemplateMeasure();
            }
        }

        /// <summary>
        /// Update the viewPort height  for layout.
        /// </summary>
        /// <param name="height">Height to update.</param>
        internal void UpdateViewPortHeight(double height)
        {
            this.viewPortHeight = height;
        }

        /// <summary>
        /// Gets the visible time regions.
        /// </summary>
        /// <returns>Returns the visible time regions.</returns>
        internal List<SchedulerTimeRegion>? GetVisibleTimeRegions()
        {
            return this.visibleTimeRegions;
        }

        /// <summary>
        /// Update the selection when the appointment is selected externaly.
        /// </summary>
        /// <param name="appointment">appointment which is being selected.</param>
        /// <param name="selectedResource">Selected resource which is being selected.</param>
        internal bool UpdateAppointmentSelection(SchedulerAppointment appointment, SchedulerResource? selectedResource = null)
        {
            int dateIndex = -1;
            if (SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.schedulerViewInfo) && this.schedulerViewInfo.SchedulerResources != null)
            {
                var visibleDateIndex = this.visibleDates!.FindIndex(date => date.Date == appointment.ActualStartTime.Date);
                var resourceIndex = schedulerViewInfo.SchedulerResources.FindIndex(resource => resource.Id == selectedResource?.Id);
                dateIndex = SchedulerViewHelper.GetHorizontalResourceDateIndex(this.schedulerViewInfo, visibleDateIndex, this.visibleDates!.Count, this.schedulerViewInfo.SchedulerResources.Count, resourceIndex);
            }

            if (this.dayAppointmentsView.CanSelectAppointment(appointment, out List<Rect>? rectCollection, selectedResource: selectedResource, dateIndex: dateIndex))
            {
                Color selectionColor = SchedulerViewHelper.BrushToColorConverter(this.schedulerViewInfo.SelectedAppointmentBackground!);
                this.schedulerViewInfo.TriggerSchedulerInteractionEvent(false, 0, null, SchedulerElement.Appointment, new List<object> { appointment }, selectedResource: selectedResource);
                this.selectionView.UpdateSelection(null, rectCollection!, this.schedulerViewInfo.SelectedAppointmentBackground == null ? SelectionHelper.GetAppointmentSelectionColor(appointment.Background) : selectionColor);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Update the viewport width on the layout.
        /// </summary>
        /// <param name="width">Width to update.</param>
        internal void UpdateViewPortWidth(double width)
        {
            this.viewPortWidth = width;
            this.dayAppointmentsView?.UpdateViewPortWidth(width);

            this.InvalidateMeasure();
        }

        /// <summary>
        /// Update the scroll offset in the layout.
        /// </summary>
        /// <param name="hOffset">Width to update.</param>
        internal void UpdateScrollOffset(double hOffset)
        {
            this.scrollXOffset = hOffset;
            this.dayView?.UpdateScrollOffset(hOffset);
            this.dayAppointmentsView?.UpdateScrollOffset(hOffset);
            this.selectionView?.UpdateScrollOffset(hOffset);
            this.currentTimeIndicatorView?.UpdateScrollOffset(hOffset);
            this.hoverView?.UpdateScrollOffset(hOffset);
        }

        /// <summary>
        /// Update the scroll offset in the layout.
        /// </summary>
        /// <param name="width">Width to update.</param>
        internal void UpdateTotalDayViewWidth(double width)
        {
            this.dayView?.UpdateTotalDayViewWidth(width);
            this.dayAppointmentsView?.UpdateTotalDayViewWidth(width);
            this.currentTimeIndicatorView?.UpdateTotalDayViewWidth(width);
            this.selectionView?.UpdateTotalDayViewWidth(width);
            this.hoverView?.UpdateTotalDayViewWidth(width);
        }

        /// <summary>
        /// Invalidates the view.
        /// </summary>
        internal void InvalidateLayoutDrawable()
        {
            this.dayView?.InvalidateDrawable();
            this.InvalidateAppointmentsDraw();
            this.selectionView?.InvalidateDrawable();
            this.currentTimeIndicatorView?.InvalidateDrawable();
            this.hoverView?.InvalidateDrawable();
        }

        /// <summary>
        /// Invalidate the arrange measure.
        /// </summary>
        internal void InvalidateArrange()
        {
            this.CalculateArrangeRectPosition(new Rect(0, 0, this.Width, this.Height), out double realXPosition, out double realStartXPosition, out double childWidth, out double height, out double timeRulerSize, out double startXPosition);
            foreach (var child in this.Children)
            {
                if (child == this.dayView)
                {
                    AbsoluteLayout.SetLayoutBounds(this.dayView, new Rect(realXPosition, 0, childWidth, height));
                }
                else if (child == this.currentTimeIndicatorView)
                {
                    AbsoluteLayout.SetLayoutBounds(this.currentTimeIndicatorView, new Rect(realXPosition, 0, childWidth, height));
                }
                else if (child == this.dayAppointmentsView)
                {
                    AbsoluteLayout.SetLayoutBounds(this.dayAppointmentsView, new Rect(realStartXPosition, 0, childWidth - timeRulerSize, height));
                }
                else if (child == this.selectionView)
                {
                    AbsoluteLayout.SetLayoutBounds(this.selectionView, new Rect(realStartXPosition, 0, childWidth - timeRulerSize, height));
                }
                else if (child == this.hoverView)
                {
                    AbsoluteLayout.SetLayoutBounds(this.hoverView, new Rect(realStartXPosition, 0, childWidth - timeRulerSize, height));
                }
            }
        }

        /// <inheritdoc/>
        internal override Size LayoutArrangeChildren(Rect bounds)
        {
            this.CalculateArrangeRectPosition(bounds, out double realXPosition, out double realStartXPosition, out double childWidth, out double height, out double timeRulerSize, out double startXPosition);
            foreach (var child in this.Children)
            {
                if (child == this.dayView || child == this.currentTimeIndicatorView)
                {
                    child.Arrange(new Rect(realXPosition, 0, childWidth, height));
                    continue;
                }
                else if (child == this.specialTimeRegionTemplateView)
                {
                    child.Arrange(new Rect(0, 0, bounds.Width, height));
                    continue;
                }
                else if (child == this.dayAppointmentsView)
                {
                    if (this.schedulerViewInfo.IsVirtualizationNeeded && this.schedulerViewInfo.DaysView.AppointmentTemplate != null)
                    {
                        child.Arrange(new Rect(startXPosition, 0, bounds.Width - timeRulerSize, height));
                    }
                    else
                    {
                        child.Arrange(new Rect(realStartXPosition, 0, childWidth - timeRulerSize, height));
                    }
                }
                else if (child == this.selectionView)
                {
                    if (this.schedulerViewInfo.IsVirtualizationNeeded && this.schedulerViewInfo.CellSelectionView.Template != null)
                    {
                        child.Arrange(new Rect(startXPosition, 0, bounds.Width - timeRulerSize, height));
                    }
                    else
                    {
                        child.Arrange(new Rect(realStartXPosition, 0, childWidth - timeRulerSize, height));
                    }
                }
                else
                {
                    child.Arrange(new Rect(realStartXPosition, 0, childWidth - timeRulerSize, height));
                }
            }

            return bounds.Size;
        }

        /// <summary>
        /// Calculates the rect positions for the arrange children..
        /// </summary>
        /// <param name="bounds">Bounds of the layout.</param>
        /// <param name="realXPosition">reaXposition to show for the view.</param>
        /// <param name="realStartXPosition">real Startposition of the time ruler in right to left.</param>
        /// <param name="childWidth">childWidth for the view.</param>
        /// <param name="height">height for the view.</param>
        /// <param name="timeRulerSize">timeRulerSize for the view.</param>
        /// <param name="startXPosition">startXPosition to start.</param>
        internal void CalculateArrangeRectPosition(Rect bounds, out double realXPosition, out double realStartXPosition, out double childWidth, out double height, out double timeRulerSize, out double startXPosition)
        {
            height = bounds.Height;

            if (this.schedulerViewInfo.DaysView.TimeIntervalHeight != -1)
            {
                height = this.timeSlotCount * SchedulerViewHelper.GetTimeIntervalSize(this.schedulerViewInfo.DaysView.TimeIntervalHeight, this.schedulerViewInfo.View, 0, 0);
            }

            timeRulerSize = SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.schedulerViewInfo) ? 0 : this.schedulerViewInfo.DaysView.TimeRulerWidth;
            bool isRtl = this.schedulerViewInfo.IsRTLLayout;
            startXPosition = isRtl ? 0 : timeRulerSize;
            childWidth = this.schedulerViewInfo.IsVirtualizationNeeded ? SchedulerViewHelper.GetViewPortWidth(this.viewPortWidth) : bounds.Width;
            realXPosition = this.schedulerViewInfo.IsVirtualizationNeeded ? (this.scrollXOffset - (childWidth / 3) > 0 ? this.scrollXOffset - (childWidth / 3) : 0) : 0;
            realStartXPosition = this.schedulerViewInfo.IsVirtualizationNeeded ? isRtl ? realXPosition : realXPosition + timeRulerSize : startXPosition;
        }

        /// <inheritdoc/>
        internal override Size LayoutMeasure(double widthConstraint, double heightConstraint)
        {
            double width = double.IsFinite(widthConstraint) ? widthConstraint : 0;
            double height = double.IsFinite(heightConstraint) ? heightConstraint : 0;
            double childWidth = width;

            if (this.schedulerViewInfo.DaysView.TimeIntervalHeight != -1)
            {
                height = this.timeSlotCount * SchedulerViewHelper.GetTimeIntervalSize(this.schedulerViewInfo.DaysView.TimeIntervalHeight, this.schedulerViewInfo.View, 0, 0);
            }
            else if (double.IsFinite(heightConstraint) == false)
            {
                height = this.viewPortHeight;
            }

            if (SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.schedulerViewInfo))
            {
                width = SchedulerViewHelper.HorizontalResourceViewDesktopViewPortWidth(this.schedulerViewInfo, this.viewPortWidth);
                this.schedulerViewInfo.IsVirtualizationNeeded = width > SchedulerViewHelper.GetViewPortWidth(this.viewPortWidth);

                // Special time region handler.
                if (this.schedulerViewInfo.DaysView.TimeRegionTemplate != null)
                {
                    if (this.schedulerViewInfo.IsVirtualizationNeeded)
                    {
                        if (this.specialTimeRegionTemplateView == null)
                        {
                            // remove the time region views from dayView
                            this.dayView?.RemoveTimeRegionTemplateViews();

                            this.specialTimeRegionTemplateView = new SpecialTimeRegionTemplateView(this.visibleDates!, this.disabledDates, this.schedulerViewInfo, this.timeSlotCount);
                            var specialTimeRegionViewIndex = this.Children.IndexOf(this.dayView);
                            this.Insert(specialTimeRegionViewIndex + 1, this.specialTimeRegionTemplateView);
                            this.specialTimeRegionTemplateView.UpdateVisibleTimeRegions(this.visibleTimeRegions);
                        }
                    }
                    else
                    {
                        // Reset the time region views to dayView
                        if (this.specialTimeRegionTemplateView != null)
                        {
                            this.RemoveSpecialTimeTemplateViewHandler();
                            this.dayView?.UpdateVisibleTimeRegions(this.visibleTimeRegions);
                        }
                    }
                }

                if (this.schedulerViewInfo.IsVirtualizationNeeded)
                {
                    childWidth = SchedulerViewHelper.GetViewPortWidth(this.viewPortWidth);
                    this.UpdateTotalDayViewWidth(width);
                }
                else
                {
                    childWidth = width;
                }
            }

            var timeRulerSize = SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.schedulerViewInfo) ? 0 : this.schedulerViewInfo.DaysView.TimeRulerWidth;
            var subChildXPos = width > 0 ? timeRulerSize : 0;

            foreach (var child in this.Children)
            {
                if (child == this.dayView || child == this.currentTimeIndicatorView)
                {
                    child.Measure(childWidth, height);
                }
                else if (child == this.specialTimeRegionTemplateView)
                {
                    child.Measure(width, height);
                }
                else if (child == this.dayAppointmentsView)
                {
                    if (this.schedulerViewInfo.IsVirtualizationNeeded && this.schedulerViewInfo.DaysView.AppointmentTemplate != null)
                    {
                        child.Measure(width - subChildXPos, height);
                    }
                    else
                    {
                        child.Measure(childWidth - subChildXPos, height);
                    }
                }
                else if (child == this.selectionView)
                {
                    if (this.schedulerViewInfo.IsVirtualizationNeeded && this.schedulerViewInfo.CellSelectionView.Template != null)
                    {
                        this.selectionView.UpdateDrawingOrder();
                        child.Measure(width - subChildXPos, height);
                    }
                    else
                    {
                        this.selectionView.UpdateDrawingOrder();
                        child.Measure(childWidth - subChildXPos, height);
                    }
                }
                else
                {
                    child.Measure(childWidth - subChildXPos, height);
                }
            }

            return new Size(width, height);
        }

        protected override ILayoutManager CreateLayoutManager()
        {
            return new SchedulerLayoutManager(this);
        }

        private void ScrollToCore(SemanticsNode node)
        {
            this.scrollTo.ScrollTo(node.Bounds.Top, node.Bounds.Height);
        }

        private void OnSemanticsNodeClick(SemanticsNode node)
        {
            this.OnDayViewSemanticsTapped(new Point(node.Bounds.Left + 1, node.Bounds.Top + 1));
        }

        private void OnAppointmentSemanticsNodeClick(SemanticsNode node, bool isDayView = false)
        {
            double childYPos = this.schedulerViewInfo.DaysView.TimeRulerWidth;
            Point interactionPoint = new(node.Bounds.Left + childYPos + 1, node.Bounds.Top + 1);
            if (isDayView)
            {
                this.OnDayViewSemanticsTapped(interactionPoint);
            }
            else
            {
                this.OnInteractionEvent(interactionPoint, true);
            }
        }

        private void OnDayViewSemanticsTapped(Point interactionPoint)
        {
            var timeIntervalSize = SchedulerViewHelper.GetTimeIntervalSize(this.schedulerViewInfo.DaysView.TimeIntervalHeight, this.schedulerViewInfo.View, this.Height, this.timeSlotCount);
            var childXPos = this.schedulerViewInfo.DaysView.TimeRulerWidth;
            var selectedDate = SelectionHelper.GetDayViewSelectedDate(interactionPoint, this.schedulerViewInfo, this.visibleDates!, this.visibleTimeRegions, this.Width, timeIntervalSize, this.schedulerViewInfo.IsRTLLayout, childXPos);
            if (selectedDate == null || !SelectionHelper.CanSelectTimeSlot(selectedDate.Value, this.disabledDates, this.schedulerViewInfo.MinimumDateTime, this.schedulerViewInfo.MaximumDateTime, this.schedulerViewInfo.View, this.schedulerViewInfo.DaysView))
            {
                return;
            }

            // Clear all day appointment selection on appointment click.
            this.dayViewInteraction.ClearAllDayAppointmentSelection();
            this.schedulerViewInfo.TriggerSchedulerInteractionEvent(true, 1, selectedDate, SchedulerElement.SchedulerCell);

            this.UpdateSelection(selectedDate);
        }

        /// <summary>
        /// Updates the visible time regions.
        /// </summary>
        private void UpdateVisibleTimeRegions()
        {
            this.visibleTimeRegions = TimeRegionHelper.GetVisbleTimeRegions(this.schedulerViewInfo.DaysView, this.visibleDates!, this.schedulerViewInfo.FirstDayOfWeek, false);
            this.dayView.UpdateVisibleTimeRegions(this.visibleTimeRegions);
            this.specialTimeRegionTemplateView?.UpdateVisibleTimeRegions(this.visibleTimeRegions);
        }

        /// <summary>
        /// Add's the current time indicator view based on property value.
        /// </summary>
        private void AddCurrentTimeIndicatorView()
        {
            if (this.schedulerViewInfo.DaysView.ShowCurrentTimeIndicator)
            {
                this.Add(this.currentTimeIndicatorView);
            }
            else if (this.Contains(this.currentTimeIndicatorView))
            {
                this.Remove(this.currentTimeIndicatorView);
                if (this.currentTimeIndicatorView.Handler != null && this.currentTimeIndicatorView.Handler.PlatformView != null)
                {
                    this.currentTimeIndicatorView.Handler.DisconnectHandler();
                }
            }
        }

        #region Drag And Drop
        /// <summary>
        /// DragAndDrop Interaction.
        /// </summary>
        /// <param name="e">Args of e.</param>
        /// <param name="timeRulerWidth">TimeRuler Width.</param>
        /// <param name="childXPos">Child X Pos.</param>
        private void HandleDragDropOperation(PointerEventArgs e, double timeRulerWidth, double childXPos = 0)
        {
            ISchedulerViewInfo sv = this.schedulerViewInfo;
            bool isRtl = sv.IsRTLLayout;
            bool isDayView = sv.View == SchedulerView.Day;
            var x = e.TouchPoint.X - (isRtl ? 0 : timeRulerWidth);
            var y = e.TouchPoint.Y;
            Point location = new Point(x, y);
            var allDayHeight = x < 0 || x > this.Width - timeRulerWidth ? sv.GetAllDayHeight(false) : 0;
            x = location.X + childXPos;
            var visibleContent = location.Y - this.scrollYPosition;
            y = (visibleContent <= this.delta + allDayHeight ? location.Y - this.scrollYPosition - allDayHeight : location.Y - allDayHeight);
            var newLocation = new Point(x, y);
            switch (e.Action)
            {
                case PointerActions.Pressed:
                    this.delta = this.dayAppointmentsView?.CalculatePressedTimeSlotPosition(location.Y);
                    this.firstTouchTime = DateTime.Now;
                    this.dayAppointmentsView?.OnTouch(location, Point.Zero, GestureStatus.Started);
                    break;
                case PointerActions.Moved:
                    var timeSpan = SchedulerDateTimeHelper.GetDragDropHoldTimeMilliseconds();

                    if (e.PointerDeviceType == PointerDeviceType.Touch)
                    {
                        this.dayAppointmentsView?.OnTouch(location, newLocation, GestureStatus.Running);
                    }
                    else if (e.PointerDeviceType == PointerDeviceType.Mouse && this.firstTouchTime.HasValue && DateTime.Now.Subtract(this.firstTouchTime!.Value).TotalMilliseconds > timeSpan)
                    {
                        this.dayAppointmentsView?.OnTouch(location, newLocation, GestureStatus.Running);
                    }

                    break;
                case PointerActions.Released:
                    this.dayAppointmentsView?.OnTouch(location, newLocation, GestureStatus.Completed);
                    this.hoverView?.UpdateMouseHover();  ////950165-Hover mouse not reset properly while dropping the appointment.
                    break;
            }
        }

        /// <summary>
        /// LongPress Timer
        /// .
        /// </summary>
        private void LongPressTimer_Tick(object sender, EventArgs e)
        {
            this.isHoldingTriggered = true;
            this.OnInteractionEvent(this.longPressedPoint, false, 1);
            this.dayAppointmentsView?.EnableAppointmentDragging();
            this.StopLongPressTimer();
        }

        /// <summary>
        /// Starts the Timer.
        /// </summary>
        private void StartLongPressTimer()
        {
            if (this.longPressTimer != null)
            {
                this.longPressTimer.Tick += this.LongPressTimer_Tick;
                this.longPressTimer.Start();
            }
        }

        /// <summary>
        /// Stops the Timer.
        /// </summary>
        private void StopLongPressTimer()
        {
            if (this.longPressTimer != null)
            {
                this.longPressTimer.Tick -= this.LongPressTimer_Tick;
                this.longPressTimer.Stop();
            }
        }
        #endregion

        /// <summary>
        /// Remove's the SpecialTimerRegionTemplateView and disconnect the handler.
        /// </summary>
        private void RemoveSpecialTimeTemplateViewHandler()
        {
            if (this.specialTimeRegionTemplateView != null)
            {
                this.specialTimeRegionTemplateView.RemoveTimeRegionTemplateViews();
                this.Remove(this.specialTimeRegionTemplateView);
                if (this.specialTimeRegionTemplateView.Handler != null && this.specialTimeRegionTemplateView.Handler.PlatformView != null)
                {
                    this.specialTimeRegionTemplateView.Handler.DisconnectHandler();
                }
            }
        }

        /// <summary>
        /// Update the schedulerview zindex based on the appointment views.
        /// </summary>
        private void UpdateSelectionViewsZIndex(SchedulerAppointment? appointmentView, bool isHover = false)
        {
            if (appointmentView != null)
            {
                if (isHover)
                {
                    if (this.hoverView != null)
                    {
                        this.hoverView.ZIndex = this.Children.Count;
                    }
                }
                else
                {
                    this.selectionView.ZIndex = this.Children.Count - 1;
                }
            }
            else
            {
                if (isHover)
                {
                    if (this.hoverView != null)
                    {
                        this.hoverView.ZIndex = -1;
                    }
                }
                else
                {
                    this.selectionView.ZIndex = -1;
                }
            }
        }
    }
}
