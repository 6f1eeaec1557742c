using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Graphics.Internals;
using PointerEventArgs = Syncfusion.Maui.Core.Internals.PointerEventArgs;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// SchedulerLayout handles how the scheduler displays its children.
    /// </summary>
    internal class DayViewControl : SchedulerLayout, INotifySchedulerLayout, ISchedulerView, INotifyTimeSlotLayout, ITapGestureListener, IGestureListener, IDoubleTapGestureListener, ILongPressGestureListener, IDaysViewInteraction, ITouchListener, IScrollYPosition
    {
        #region Fields
        /// <summary>
        /// Holds the <see cref="ResourceHeaderLayout"/> initialization.
        /// </summary>
        private ResourceHeaderLayout? resourceHeaderLayout;

        /// <summary>
        /// Holds the <see cref="ScrollViewExt"/> initialization.
        /// </summary>
        private ScrollViewExt? timeRulerScrollView;

        /// <summary>
        /// Holds the day view left border <see cref="Line"/>.
        /// </summary>
        private Line? dayViewLeftBorder;

        /// <summary>
        /// Holds the time ruler <see cref="View"/> initialization.
        /// </summary>
        private Grid? timeRulerGrid;

        /// <summary>
        /// Holds the time ruler <see cref="View"/> initialization.
        /// </summary>
        private DayViewTimeRulerView? dayViewTimeRulerView;

        /// <summary>
        /// Holds the resource header <see cref="Grid"/> initialization.
        /// </summary>
        private Grid? resourceHeaderGrid;

        /// <summary>
        /// Holds the <see cref="ScrollViewExt"/> initialization.
        /// </summary>
        private ScrollViewExt? resourceViewScrollView;

        /// <summary>
        /// Holds the <see cref="ExpandedIcon"/> initialization.
        /// </summary>
        private ExpandedIcon? expandedIcon;

        /// <summary>
        /// Holds the <see cref="ScrollViewExt"/> initialization.
        /// </summary>
        private ScrollViewExt scrollView;

        /// <summary>
        /// Holds the <see cref="Grid"/> initialization.
        /// </summary>
        private Grid grid;

        /// <summary>
        /// Holds the <see cref="DayHeaderView"/> initialization.
        /// </summary>
        private DayHeaderView? viewHeader;

        /// <summary>
        /// Holds the <see cref="SchedulerMouseHoverView"/> initialization.
        /// </summary>
        private SchedulerMouseHoverView? hoverView;

        /// <summary>
        /// Holds the <see cref="DayViewLayout"/> initialization.
        /// </summary>
        private DayViewLayout dayViewLayout;

        /// <summary>
        /// Holds the <see cref="AllDayAppointmentsLayout"/> initialization.
        /// </summary>
        private AllDayAppointmentsLayout? allDayAppointmentsLayout;

        /// <summary>
        /// Holds the day view top border <see cref="Line"/>.
        /// </summary>
        private Line dayViewTopBorder;

        /// <summary>
        /// Holds the visible appointments in this schedule.
        /// </summary>
        private List<SchedulerAppointment>? visibleAppointments;

        /// <summary>
        /// Holds the appointments collection for view
        /// </summary>
        private List<SchedulerAppointment> appointments;

        /// <summary>
        /// Holds the all-day appointments collection for view.
        /// </summary>
        private List<SchedulerAppointment> allDayAppointments;

        /// <summary>
        /// Holds the all-day layout height.
        /// </summary>
        private double allDayLayoutHeight;

        /// <summary>
        /// Holds the scrollview scroll offset value
        /// </summary>
        private double scrollOffset;

        /// <summary>
        /// Holds the scrollview scroll x offset value
        /// </summary>
        private double scrollXOffset;

        /// <summary>
        /// Holds the Hold tapped point.
        /// </summary>
        private Point longPressedPoint;

        /// <summary>
        /// <para>
        /// Hold the Hold time as follows :
        /// When user press tap event before 300ms, that triggered only tapped event.
        /// When user not press tap event before 300ms,that change to hold event.
        /// </para>
        /// </summary>
        private IDispatcherTimer? longPressTimer;

        /// <summary>
        /// Holds whether the long press triggered into the view.
        /// </summary>
        private bool isHoldingTriggered;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of <see cref="DayViewControl"/> class.
        /// </summary>
        /// <param name="schedulerViewInfo">Represents the scheduler view information.</param>
        /// <param name="visibleDates">Represents the visible dates.</param>
        /// <param name="disabledDates">Represents the disabled dates.</param>
        /// <param name="visibleAppointments">Represents the visible appointments.</param>
        /// <param name="selectedDate">Represents the selected date and time.</param>
        internal DayViewControl(ISchedulerViewInfo schedulerViewInfo, List<DateTime> visibleDates, List<DateTime> disabledDates, List<SchedulerAppointment> visibleAppointments, DateTime? selectedDate)
        {
            this.visibleAppointments = visibleAppointments;
            this.VisibleDates = visibleDates;
            this.DisabledDates = disabledDates;
            SchedulerViewInfo = schedulerViewInfo;
            this.appointments = new List<SchedulerAppointment>();
            this.allDayAppointments = new List<SchedulerAppointment>();
            this.UpdateViewAppointments();
            this.scrollView = new ScrollViewExt();
            scrollView.SchedulerInfo = SchedulerViewInfo;
            this.SetTimeSlotScrollOrientation();

            if (SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.SchedulerViewInfo))
            {
                this.AddHorizontalResourceViewHeaderLayout();
            }
            else
            {
                this.AddAllDayAppointmentsLayoutAndViewHeader();
            }

            this.dayViewTopBorder = new Line() { StrokeThickness = 1, Stroke = this.SchedulerViewInfo.CellBorderBrush };
            this.dayViewTopBorder.HeightRequest = 1;
            this.Add(this.dayViewTopBorder);

            this.dayViewLayout = new DayViewLayout(schedulerViewInfo, visibleDates, disabledDates, this.appointments, selectedDate, this, this);
            this.grid = new Grid();
            this.grid.Add(this.scrollView);
            this.Add(this.grid);
            scrollView.Scrolled += OnScrollViewScrolled;
            this.scrollView.Content = this.dayViewLayout;
            this.AddGestureListener(this);
            this.AddTouchListener(this);
            longPressTimer = Dispatcher.CreateTimer();
            longPressTimer.Interval = TimeSpan.FromMilliseconds(300);
            scrollOffset = 0;
            scrollXOffset = 0;
        }
        #endregion

        #region Property
        /// <summary>
        /// Interaction logic for visible dates property. 
        /// </summary>
        public List<DateTime> VisibleDates { get; set; }

        /// <summary>
        /// Interaction logic for DisabledDates.
        /// </summary>
        public List<DateTime> DisabledDates { get; set; }

        /// <summary>
        /// Interaction logic for the scheduler view information.
        /// </summary>
        public ISchedulerViewInfo SchedulerViewInfo { get; set; }

        /// <summary>
        /// Interaction logic for whether this requires single tap to fail.
        /// </summary>
        bool IGestureListener.IsRequiredSingleTapGestureRecognizerToFail => false;
        #endregion

        #region Methods

        /// <summary>
        /// Method to update the disabled dates change.
        /// </summary>
        /// <param name="disabledDates">Represents the disabled dates collection.</param>
        public void UpdateDisabledDatesChange(List<DateTime> disabledDates)
        {
            this.DisabledDates = disabledDates;
            this.viewHeader?.UpdateDisabledDatesChange(disabledDates);
            this.resourceHeaderLayout?.UpdateDisabledDatesChange(disabledDates);
            this.dayViewLayout.UpdateDisabledDatesChange(disabledDates);
            this.allDayAppointmentsLayout?.UpdateDisabledDatesChange(disabledDates);
        }
        #endregion

        #region Interface Implementation

        /// <summary>
        /// Refresh the scheduler visible area.
        /// </summary>
        void INotifySchedulerLayout.UpdateLayoutInteraction(bool showBusyIndicator)
        {
            this.IsEnabled = !showBusyIndicator;
            this.dayViewLayout.UpdateLayoutInteraction(showBusyIndicator);
        }

        /// <summary>
        /// Update the timer of today.
        /// </summary>
        void INotifySchedulerLayout.UpdateTodayTimer()
        {
            this.viewHeader?.UpdateTodayTimer();
            this.resourceHeaderLayout?.UpdateTodayTimer();
            this.dayViewLayout.UpdateCurrentTimeIndicator();
        }

        /// <summary>
        /// The method that processes touch events.
        /// </summary>
        /// <param name="e">Represents the status of a pointer event.</param>
        void ITouchListener.OnTouch(PointerEventArgs e)
        {
            if (AppointmentsViewHelper.IsAppointmentDragging(SchedulerViewInfo.DragAndDropController))
            {
                return;
            }

            if (!SelectionHelper.IsViewHeaderMouseHover(SchedulerViewInfo.CanHighlightView, SchedulerViewInfo.AllowViewNavigation, SchedulerViewInfo.AllowedViews, SchedulerViewInfo.View) || hoverView == null)
            {
                return;
            }

            bool isSingleDayView = SchedulerViewHelper.IsSingleNumberOfDay(this.SchedulerViewInfo.View, this.SchedulerViewInfo.DaysView.NumberOfVisibleDays);
            double viewHeaderHeight = SchedulerViewHelper.GetViewHeaderHeight(this.SchedulerViewInfo.View, SchedulerViewInfo.DaysView.ViewHeaderSettings.Height);
            double viewHoverMargin = isSingleDayView && viewHeaderHeight < allDayLayoutHeight ? allDayLayoutHeight : viewHeaderHeight;

            if (e.PointerDeviceType == PointerDeviceType.Mouse && e.Action == PointerActions.Pressed)
            {
                this.isHoldingTriggered = false;
            }

            if (e.TouchPoint.Y > viewHoverMargin)
            {
                this.hoverView.UpdateViewHeaderHover(-1, null, null, false, 0);
                return;
            }

            if (e.Action == PointerActions.Moved)
            {
                DateTime? hoverDate = SelectionHelper.GetDaysViewHoverDate(e.TouchPoint, VisibleDates, SchedulerViewInfo, Width);

                if (hoverDate == null || viewHeader == null)
                {
                    return;
                }

                if (!SelectionHelper.CanSelectTimeSlot(hoverDate.Value, DisabledDates, SchedulerViewInfo.MinimumDateTime, SchedulerViewInfo.MaximumDateTime, SchedulerViewInfo.View, SchedulerViewInfo.DaysView))
                {
                    this.hoverView.UpdateViewHeaderHover(-1, null, null, false, 0);
                    return;
                }

                double hoverTouchPoint = e.TouchPoint.X;
                if (isSingleDayView && SchedulerViewInfo.IsRTLLayout)
                {
                    hoverTouchPoint = Width - e.TouchPoint.X;
                }

                this.hoverView.UpdateViewHeaderHover((int)hoverTouchPoint, hoverDate.Value, null, false, 0);
            }

            if (e.Action == PointerActions.Exited)
            {
                this.hoverView.UpdateViewHeaderHover(-1, null, null, false, 0);
            }
            if (e.PointerDeviceType == PointerDeviceType.Mouse)
            {
                if (e.Action == PointerActions.Pressed)
                {
                    this.longPressedPoint = e.TouchPoint;
                    this.StartLongPressTimer();
                    this.isHoldingTriggered = false;
                }
                else if ((e.Action == PointerActions.Released || e.Action == PointerActions.Cancelled))
                {
                    this.StopLongPressTimer();
                }
            }
        }

        /// <summary>
        /// Updates the selection on keyboard actions.
        /// </summary>
        /// <param name="args">Represents the boarding key args.</param>
        /// <param name="selectedDate">Represents the selected date.</param>
        /// <param name="isAfterSwipe">Indicates whether it is after swipe selection.</param>
        /// <param name="schedulerResource">Represents the selected scheduler resource.</param>
        void INotifySchedulerLayout.OnKeyDown(KeyEventArgs args, DateTime selectedDate, bool isAfterSwipe, SchedulerResource? schedulerResource)
        {
            if (!isAfterSwipe)
            {
                double leftOverDuration = selectedDate.TimeOfDay.TotalMinutes;
                double timeInterval = SchedulerViewHelper.GetTimeInterval(SchedulerViewInfo.DaysView);
                int  leftOverPixel = (int)(leftOverDuration / timeInterval);
                selectedDate = selectedDate.Date.AddMinutes(leftOverPixel * timeInterval);

                int index = ResourceViewHelper.GetResourceIndex(this.SchedulerViewInfo.SchedulerResources, SchedulerViewInfo.ResourceView.SelectedResourceId);
                schedulerResource = index < 0 ? null : this.SchedulerViewInfo.SchedulerResources?[index];

                this.UpdateSelectionOnKeyNavigation(args, selectedDate, timeInterval,schedulerResource);
            }
            else
            {
                this.ValidateDateOnKeyNavigation(args, SchedulerViewHelper.GetTimeInterval(SchedulerViewInfo.DaysView), selectedDate, schedulerResource);
            }
        }

        /// <summary>
        /// Updates the visible dates changes.
        /// </summary>
        /// <param name="visibleDates">Represents the visible dates</param>
        /// <param name="isCurrentView">Specifies whether the view is current view or not.</param>
        public void UpdateVisibleDatesChange(List<DateTime> visibleDates, bool isCurrentView = false)
        {
            if (this.VisibleDates == visibleDates)
            {
                return;
            }

            bool isVisibleDatesCountChanged = this.VisibleDates.Count != visibleDates.Count;
            this.VisibleDates = visibleDates;
            viewHeader?.UpdateVisibleDates(visibleDates);
            this.resourceHeaderLayout?.UpdateViewHeaderVisiblesDates(visibleDates);
            this.resourceHeaderLayout?.UpdateHoverViewVisiblesDates(visibleDates);
            this.resourceHeaderLayout?.UpdateVisibleDatesChange(visibleDates);
            this.hoverView?.UpdateVisibleDates(visibleDates);
            this.dayViewLayout.UpdateVisibleDatesChange(visibleDates, isCurrentView);
            this.allDayAppointmentsLayout?.UpdateVisibleDatesChange(visibleDates);

            if (isVisibleDatesCountChanged)
            {
                ((IView?)this.resourceHeaderLayout)?.InvalidateMeasure();
                this.InvalidateMeasure();
            }

            if (SchedulerViewHelper.IsHorizontalResourceViewDesktop(SchedulerViewInfo))
            {
                double horizontalScroll = SchedulerViewInfo.IsRTLLayout ? this.scrollView.ContentSize.Width : 0;
                this.scrollView.ScrollToAsync(horizontalScroll, this.scrollView.ScrollY, false);
            }
        }

        /// <summary>
        /// Method that update the current time indicator.
        /// </summary>
        void INotifyTimeSlotLayout.UpdateCurrentTimeIndicator()
        {
            this.dayViewLayout.UpdateCurrentTimeIndicator();
        }

        /// <summary>
        /// Invokes when interval height changes.
        /// </summary>
        void INotifyTimeSlotLayout.UpdateTimeSlotCount(bool isViewChange)
        {
            this.dayViewLayout.UpdateTimeSlotCount();
            this.dayViewTimeRulerView?.InvalidateLayout();
            ((IView?)this.timeRulerScrollView)?.InvalidateMeasure();
        }

        /// <summary>
        /// Invokes when update regions in the scheduler.
        /// </summary>
        void INotifyTimeSlotLayout.UpdateTimeRegions()
        {
            this.dayViewLayout.UpdateTimeRegions();
        }

        /// <summary>
        /// Sets the cell selection based upon the tap point.
        /// </summary>
        /// <param name="tapPoint">Represents the tap point.</param>
        /// <param name="isTapped">Represents whether the selection is done through tap or through method.</param>
        /// <param name="tapCount">Indicates the tap count value.</param>
        void INotifySchedulerLayout.UpdateSelection(Point tapPoint, bool isTapped, int tapCount, bool isAllday)
        {
        }

        /// <summary>
        /// Invokes while appointment collection change.
        /// </summary>
        /// <param name="visibleAppointments">Represents the visible appointment collection.</param>
        /// <param name="isCurrentView">Specifies whether the view is current view or not.</param>
        public void UpdateVisibleAppointments(List<SchedulerAppointment> visibleAppointments, bool isCurrentView = false)
        {
            this.visibleAppointments = visibleAppointments;
            int value = this.allDayAppointments.Count;
            this.UpdateViewAppointments();
            this.allDayAppointmentsLayout?.UpdateVisibleAppointments(this.allDayAppointments);
            this.resourceHeaderLayout?.UpdateVisibleAppointments(this.allDayAppointments);
            this.expandedIcon?.UpdateVisibleAppointments(this.allDayAppointments);

            if (this.allDayAppointments.Count > 0 || value > 0)
            {

                ((IView?)this.resourceHeaderLayout)?.InvalidateMeasure();
                this.InvalidateMeasure();
            }

            this.dayViewLayout.UpdateVisibleAppointments(this.appointments);
        }

        /// <summary>
        /// Updates the selection based the date.
        /// </summary>
        /// <param name="selectedDate">Represents the selected date.</param>
        /// <param name="appointment">Represnets the selected appointment.</param>
        /// <param name="selectedResource">Represnets the selected resource.</param>
        /// <returns>
        /// It returns true or false, if the appointment or date is selected or not.
        /// </returns>
        bool INotifySchedulerLayout.UpdateSelection(DateTime? selectedDate, SchedulerAppointment? appointment, SchedulerResource? selectedResource)
        {
            if (appointment == null)
            {
                this.dayViewLayout.UpdateSelection(selectedDate);
                ((IDaysViewInteraction)this).ClearAllDayAppointmentSelection();
            }
            else
            {
                if (appointment.IsAllDay || appointment.IsSpanned)
                {
                    ((IDaysViewInteraction)this).ClearTimeSlotSelection();

                    if (SchedulerViewHelper.IsHorizontalResourceViewDesktop(SchedulerViewInfo))
                        return this.resourceHeaderLayout?.UpdateAppointmentSelection(appointment, selectedResource) ?? false;
                    else
                        return this.allDayAppointmentsLayout?.UpdateAppointmentSelection(appointment, null) ?? false;
                }
                else
                {
                    ((IDaysViewInteraction)this).ClearAllDayAppointmentSelection();

                    if (this.dayViewLayout.UpdateAppointmentSelection(appointment, selectedResource))
                    {
                        this.UpdateScrollOnKeyNavigation(appointment.ActualStartTime, SchedulerViewHelper.GetTimeInterval(this.SchedulerViewInfo.DaysView), true);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Expanded or collpased the allday layout.
        /// </summary>
        void IDaysViewInteraction.ExpandAndCollapseAllDay()
        {
            if (this.resourceHeaderLayout != null)
            {
                if (this.resourceHeaderLayout.IsExpaned())
                {
                    this.CollapseAllDayLayout();
                }
                else
                {
                    this.ExpandAllDayLayout();
                }
            }

            if (this.allDayAppointmentsLayout == null)
            {
                return;
            }
            if (this.allDayAppointmentsLayout.IsExpaned())
            {
                this.CollapseAllDayLayout();
            }
            else
            {
                this.ExpandAllDayLayout();
            }
        }

        /// <summary>
        /// true if an animation is currently running
        /// </summary>
        bool IDaysViewInteraction.AllDayAnimationIsRunning()
        {
            if (SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.SchedulerViewInfo))
            {
                if (this.resourceHeaderLayout == null)
                    return false;
            }
            else
            {
                if (this.allDayAppointmentsLayout == null)
                    return false;
            }

            return this.AnimationIsRunning("AllDayExpand") || this.AnimationIsRunning("AllDayCollapsed");
        }

        /// <summary>
        /// Returns the appointment height.
        /// </summary>
        double IDaysViewInteraction.AllDayAppointmentHeight()
        {
            return 20;
        }

        /// <summary>
        /// Return the allday layout expand state.
        /// </summary>
        bool IDaysViewInteraction.IsExpanded()
        {
            if (SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.SchedulerViewInfo))
            {
                if (this.resourceHeaderLayout != null)
                {
                    return this.resourceHeaderLayout.IsExpaned();
                }
            }

            return this.allDayAppointmentsLayout?.IsExpaned() ?? false;
        }

        /// <summary>
        /// Return the allday layout should be expandable.
        /// </summary>
        bool IDaysViewInteraction.IsExpandable()
        {
            if (SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.SchedulerViewInfo))
            {
                if (this.resourceHeaderLayout != null)
                {
                    return this.resourceHeaderLayout.IsExpandable();
                }
            }

            return this.allDayAppointmentsLayout?.IsExpandable() ?? false;
        }

        /// <summary>
        /// It performs tap event action with the given touch points.
        /// </summary>
        /// <param name="e">Represents the tap event arguments.</param>
        public void OnTap(TapEventArgs e)
        {
            if (!this.isHoldingTriggered)
            {
                this.OnInteractionEvent(e.TapPoint, true, e.TapCount);
            }
        }

        /// <summary>
        /// It performs double tap event action with the given touch points.
        /// </summary>
        /// <param name="e">Represents the double tap event arguments.</param>
        public void OnDoubleTap(TapEventArgs e)
        {
            this.StopLongPressTimer();
            this.OnInteractionEvent(e.TapPoint, true, e.TapCount);
        }

        /// <summary>
        /// It performs long press event action with the given touch points.
        /// </summary>
        /// <param name="e">Represents the long press event arguments.</param>
        public void OnLongPress(LongPressEventArgs e)
        {
            this.OnInteractionEvent(e.TouchPoint, false);
        }

        /// <summary>
        /// Clears the all day appointment selection.
        /// </summary>
        void IDaysViewInteraction.ClearAllDayAppointmentSelection()
        {
            this.allDayAppointmentsLayout?.ClearAppointmentSelection();
            this.resourceHeaderLayout?.ClearAppointmentSelection();
        }

        /// <summary>
        /// Clears the time slot selection.
        /// </summary>
        void IDaysViewInteraction.ClearTimeSlotSelection()
        {
            this.dayViewLayout.UpdateSelection(null);
        }

        /// <summary>
        /// Invokes while view header height changes.
        /// </summary>
        /// <param name="isHeightChange">Indicates whether the view header height is changed or not.</param>
        void INotifySchedulerLayout.UpdateViewHeader(bool isHeightChange)
        {
            if (isHeightChange)
            {
                if (SchedulerViewHelper.GetViewHeaderHeight(this.SchedulerViewInfo.View, SchedulerViewInfo.DaysView.ViewHeaderSettings.Height) == 0)
                {
                    if (this.viewHeader != null)
                    {
                        this.RemoveViewHeaderHandler();
                    }
                    else if (this.hoverView != null)
                    {
                        this.RemoveHoverViewHandler();
                    }
                }
                else if (!(SchedulerViewHelper.GetViewHeaderHeight(this.SchedulerViewInfo.View, SchedulerViewInfo.DaysView.ViewHeaderSettings.Height) == 0))
                {
                    this.CreateViewHeader();
                }

                this.allDayAppointmentsLayout?.UpdateViewHeaderHeight();
                this.resourceHeaderLayout?.UpdateViewHeaderHeight();
                ((IView?)this.resourceHeaderLayout)?.InvalidateMeasure();
                this.InvalidateMeasure();
            }
            else
            {
                if (!(SchedulerViewHelper.GetViewHeaderHeight(this.SchedulerViewInfo.View, SchedulerViewInfo.DaysView.ViewHeaderSettings.Height) == 0))
                {
                    this.viewHeader?.InvalidateDrawable();
                    this.resourceHeaderLayout?.UpdateViewHeaderDrawableView();
                    this.hoverView?.InvalidateDrawable();
                }
            }
        }

        /// <summary>
        /// Invokes for the appointments draw area invalidate.
        /// </summary>
        void INotifySchedulerLayout.InvalidateAppointmentsDraw()
        {
            this.allDayAppointmentsLayout?.InvalidateAllDayAppointmentsDraw();
            this.resourceHeaderLayout?.InvalidateAllDayAppointmentsDraw();
            this.dayViewLayout.InvalidateAppointmentsDraw();
        }

        /// <summary>
        /// Invokes while drawing area invalidates.
        /// </summary>
        /// <param name="propertyName">propertyName</param>
		void INotifySchedulerLayout.InvalidateDrawView(string propertyName)
        {
            if (propertyName == "CellBorderBrush")
            {
                this.dayViewTopBorder.Stroke = this.SchedulerViewInfo.CellBorderBrush;
            }
            else if (propertyName == "TimeRulerWidth")
            {
                this.dayViewLayout.UpdateCurrentTimeIndicator();
                this.viewHeader?.InvalidateTemplateMeasure();
                this.resourceHeaderLayout?.UpdateViewHeaderLayout();
                this.dayViewLayout.InvalidateTimeRegionViewMeasure();
                this.allDayAppointmentsLayout?.InvalidateAllDayAppointmentsDraw() ;
                this.resourceHeaderLayout?.InvalidateAllDayAppointmentsDraw() ;
            }
            else if (propertyName == "MinimumDateTime")
            {
                this.viewHeader?.InvalidateTemplateMeasure();
                this.resourceHeaderLayout?.UpdateViewHeaderLayout();
            }

            this.viewHeader?.InvalidateDrawable();
            this.resourceHeaderLayout?.UpdateViewHeaderDrawableView();
            this.dayViewTimeRulerView?.InvalidateDrawable();
            this.dayViewLayout.InvalidateDrawView();
        }

        /// <summary>
        /// Invokes while scheduler view area invalidates.
        /// </summary>
		void INotifySchedulerLayout.InvalidateLayout()
        {
            this.resourceHeaderLayout?.InvalidateLayoutMeasure(false);
            this.dayViewTimeRulerView?.InvalidateLayout();
            this.InvalidateMeasure();
            this.dayViewLayout.InvalidateLayout();
        }

        /// <summary>
        /// Invokes while today style change through options.
        /// </summary>
        void INotifySchedulerLayout.UpdateTodayStyleChange()
        {
            if (this.VisibleDates.Contains(DateTime.Now.Date))
            {
                this.viewHeader?.InvalidateDrawable();
                this.resourceHeaderLayout?.UpdateViewHeaderDrawableView();
            }
        }

		/// <summary>
        /// Method that handle the native events.
        /// </summary>
		#region GestureHandler
		public void RemoveHandler()
        {
#if WINDOWS
            if (Handler != null && Handler.PlatformView is Microsoft.UI.Xaml.UIElement view)
            {
                view.PointerMoved -= Content_PointerMoved;
            }
#endif
            if (SchedulerViewHelper.IsHorizontalResourceViewDesktop(SchedulerViewInfo))
            {
                this.resourceHeaderLayout?.RemoveViewHeaderHandler();
            }

            if (this.viewHeader != null)
            {
                this.RemoveViewHeaderHandler();
            }

            if (this.hoverView != null)
            {
                this.RemoveHoverViewHandler();
            }

            if (this.dayViewLayout != null)
            {
                this.dayViewLayout.RemoveHandler();

                if (this.dayViewLayout.Handler != null && this.dayViewLayout.Handler.PlatformView != null)
                {
                    this.dayViewLayout.Handler.DisconnectHandler();
                }
            }

            if (this.scrollView != null)
            {
                this.Remove(this.scrollView);

                if (this.scrollView.Handler != null && this.scrollView.Handler.PlatformView != null)
                {
                    this.scrollView.Handler.DisconnectHandler();
                }
            }

            if (this.allDayAppointmentsLayout != null)
            {
                this.allDayAppointmentsLayout.RemoveHandlers();
                this.Remove(this.allDayAppointmentsLayout);

                if (this.allDayAppointmentsLayout.Handler != null && this.allDayAppointmentsLayout.Handler.PlatformView != null)
                {
                    this.allDayAppointmentsLayout.Handler.DisconnectHandler();
                }
            }

            this.resourceHeaderLayout?.RemoveHandler();
        }
        #endregion
		
		/// <summary>
		/// Interaction logic for view to update scroll position.
		/// </summary>
		void INotifyTimeSlotLayout.UpdateScrollPosition(DateTime? displayDate, double? scrollOffset, double? timelineOffset)
		{
			if (this.SchedulerViewInfo.DaysView.TimeIntervalHeight == -1)
			{
				return;
			}

			if (!scrollOffset.HasValue)
			{
				if (displayDate != null)
				{
					displayDate = SchedulerViewHelper.GetMoveToDateTime(displayDate.Value, SchedulerViewInfo);
				}

				float timeIntervalSize = SchedulerViewHelper.GetTimeIntervalSize(SchedulerViewInfo.DaysView.TimeIntervalHeight, SchedulerView.Day, 0, 0);
				scrollOffset = SchedulerViewHelper.GetDateTimeVerticalPosition(timeIntervalSize, displayDate ?? SchedulerViewInfo.DisplayDate, SchedulerViewHelper.GetTimeInterval(SchedulerViewInfo.DaysView), this.SchedulerViewInfo.DaysView.StartHour);
			}

			if (!timelineOffset.HasValue)
			{
				if (SchedulerViewHelper.IsHorizontalResourceViewDesktop(SchedulerViewInfo))
				{
					int dateIndex = VisibleDates.IndexOf((displayDate ?? SchedulerViewInfo.DisplayDate).Date);

					int selectedResource = SchedulerViewInfo.SchedulerResources?.FindIndex(r => (r.Id).Equals(SchedulerViewInfo.ResourceView.SelectedResourceId)) ?? 0;
					selectedResource = selectedResource < 0 ? 0 : selectedResource;
					if (dateIndex >= 0)
					{
						int totalDatesCount = VisibleDates.Count;
						int resourceCount = this.SchedulerViewInfo.SchedulerResources?.Count ?? 1;
						int currentGridCellIndex = SchedulerViewHelper.GetHorizontalResourceDateIndex(this.SchedulerViewInfo, dateIndex, totalDatesCount, resourceCount, selectedResource);
						double timeRulerWidth = this.SchedulerViewInfo.DaysView.TimeRulerWidth < 0 ? 0 : this.SchedulerViewInfo.DaysView.TimeRulerWidth;
						double dayViewLayoutWidth = (DesiredSize.Width > 0 ? DesiredSize.Width : Width) - timeRulerWidth;
						timelineOffset = SchedulerViewHelper.GetDateTimeHorizontalPosition(this.SchedulerViewInfo, this.SchedulerViewInfo.DisplayDate, currentGridCellIndex, totalDatesCount, dayViewLayoutWidth);
					}
					else
					{
						timelineOffset = (this.SchedulerViewInfo.IsRTLLayout ? this.scrollView.ContentSize.Width : 0);
					}
				}
				else
				{
					timelineOffset = 0;
				}
			}

			if (this.scrollView.ScrollY != scrollOffset || this.scrollView.ScrollX != timelineOffset)
			{
				this.scrollOffset = scrollOffset.Value;
				this.scrollXOffset = timelineOffset.Value;
				this.dayViewLayout.UpdateScrollOffset(timelineOffset.Value);

				if (this.scrollView.ContentSize.Width > timelineOffset)
				{
					if (this.SchedulerViewInfo.IsVirtualizationNeeded)
					{
						this.UpdateDayViewLayout();
					}
					this.scrollView.ScrollToAsync(timelineOffset.Value, scrollOffset.Value, false);
				}
			}
		}

		/// <summary>
		/// Interaction logic for view to update scroll orientation.
		/// </summary>
		void INotifyTimeSlotLayout.UpdateScrollOrientation()
		{
			this.SetTimeSlotScrollOrientation();
		}

		/// <summary>
		/// Method that return the position to date time.
		/// </summary>
		(DateTime, SchedulerResource?) INotifySchedulerLayout.GetPositionToDateTime(Rect appViewRect, Point dragStartPoint, Point draggingPoint)
		{
			bool isResourceType = SchedulerViewHelper.IsHorizontalResourceViewDesktop(SchedulerViewInfo);
			double rulerSize = isResourceType ? 0.0 : SchedulerViewInfo.DaysView.TimeRulerWidth;
			var dayViewLayoutWidth = dayViewLayout.Width - rulerSize;
			var dayViewLayoutHeight = dayViewLayout.Height;
			SchedulerResource? resource = ResourceViewHelper.GetSelectedHorizontalResourceView(SchedulerViewInfo, draggingPoint.X + this.scrollView.ScrollX, dayViewLayoutWidth);
			var timeInterval = SchedulerViewHelper.GetTimeInterval(this.SchedulerViewInfo?.DaysView);
			int horizontalLinesCount = SchedulerViewHelper.GetHorizontalLinesCount(SchedulerViewInfo.DaysView, SchedulerViewInfo.View);
			float timeIntervalHeight = SchedulerViewHelper.GetTimeIntervalSize(SchedulerViewInfo.DaysView.TimeIntervalHeight, SchedulerViewInfo.View, dayViewLayoutHeight, horizontalLinesCount);
			double heightFromTime = 60 / timeInterval * timeIntervalHeight;
			double timeRulerValue = SchedulerViewInfo.DaysView.StartHour * heightFromTime;
			var durationHours = ((appViewRect.Y + draggingPoint.Y - dragStartPoint.Y) + timeRulerValue) / (heightFromTime);
			var dragStartDuration = TimeSpan.FromHours(durationHours > 0 ? durationHours : 0);
			var activeDates = SchedulerViewInfo.VisibleDates;
			double columnWidth = dayViewLayoutWidth / activeDates.Count;
			int totalDatesCount = activeDates.Count;
			int columnIndex;
			DateTime date;
			if (isResourceType)
			{
				draggingPoint.X = draggingPoint.X + this.scrollView.ScrollX;
				var resourceCount = this.SchedulerViewInfo.SchedulerResources != null ? this.SchedulerViewInfo.SchedulerResources.Count : 0;
				columnWidth /= resourceCount;
				if (SchedulerViewHelper.IsResourceType(SchedulerViewInfo))
				{
					var draggedIndex = (int)(draggingPoint.X / columnWidth);
					columnIndex = draggedIndex % activeDates.Count;
				}
				else
				{
					var draggedIndex = (int)(draggingPoint.X / columnWidth);
					columnIndex = (draggedIndex) / resourceCount;
				}
			}
			else
			{
				columnIndex = (int)(draggingPoint.X / (dayViewLayoutWidth / activeDates.Count));
			}

			columnIndex = this.SchedulerViewInfo.IsRTLLayout ? totalDatesCount - 1 - columnIndex : columnIndex;
			if (columnIndex <= 0)
			{
				columnIndex = 0;
			}
			else if (columnIndex >= totalDatesCount)
			{
				columnIndex = totalDatesCount - 1;
			}

			date = activeDates[columnIndex];
			return (date.AddHours(dragStartDuration.Hours).AddMinutes(dragStartDuration.Minutes), resource);
		}

		/// <summary>
		/// Method that return auto scroll position.
		/// </summary>
		AutoScrollPosition INotifySchedulerLayout.GetAutoScrollPosition(AppointmentViewInfo appViewInfo, Point dragStartPoint, Point draggingPoint)
		{
			if (appViewInfo == null || SchedulerViewInfo == null || draggingPoint == Point.Zero)
			{
				return AutoScrollPosition.None;
			}

			var isRTL = SchedulerViewInfo.IsRTLLayout;
			bool isResourceView = SchedulerViewHelper.IsHorizontalResourceViewDesktop(SchedulerViewInfo);
			var appViewRect = appViewInfo.AppointmentViewRect;
			double timeRulerWidth = SchedulerViewInfo.DaysView.TimeRulerWidth;
			double layoutWidth = isResourceView ? dayViewLayout.Width : dayViewLayout.Width - timeRulerWidth;
			bool isSingleDayView = !isResourceView && SchedulerViewHelper.IsSingleNumberOfDay(SchedulerViewInfo.View, this.SchedulerViewInfo.DaysView.NumberOfVisibleDays);
			double viewHeaderHeight = SchedulerViewHelper.GetViewHeaderHeight(this.SchedulerViewInfo.View, SchedulerViewInfo.DaysView.ViewHeaderSettings.Height);
			double viewHoverMargin = isSingleDayView && viewHeaderHeight < allDayLayoutHeight ? allDayLayoutHeight : viewHeaderHeight;
			var verticalScroll = scrollView.ScrollY;
			var horizontalScroll = scrollView.ScrollX;
			var dragXScrollValue = draggingPoint.X + horizontalScroll;
			var viewPortHeight = scrollView.Frame.Height;
			var totalScroll = verticalScroll + viewPortHeight;

			//Temp values to used check the beyond bounds.
			var startPointValue = dragXScrollValue - (dragStartPoint.X - appViewRect.Left);
			var extendedPointValue = dragXScrollValue + (appViewRect.Right - dragStartPoint.X);
			double xEnd = draggingPoint.Y - (dragStartPoint.Y - appViewRect.Top);
			var minScrollBounds = 0d;
			var maxScrollBounds = 0d;

			minScrollBounds = (!isRTL) ?  timeRulerWidth : isResourceView ? 0 : 10;
			maxScrollBounds = isSingleDayView || isRTL ? timeRulerWidth : isResourceView ? 0 : 10;

			if (startPointValue <= -minScrollBounds)
			{
				return AutoScrollPosition.LeftSwipe;
			}
			else if (extendedPointValue >= layoutWidth + maxScrollBounds)
			{
				return AutoScrollPosition.RightSwipe;
			}
			else if (draggingPoint.X - (dragStartPoint.X - appViewRect.Left) <= -minScrollBounds)
			{
				return AutoScrollPosition.Left;
			}
			else if (draggingPoint.X + (appViewRect.Right - dragStartPoint.X) >= scrollView.Frame.Width + maxScrollBounds)
			{
				return AutoScrollPosition.Right;
			}
			else if (verticalScroll > xEnd)
			{
				return AutoScrollPosition.Top;
			}
			else if (draggingPoint.Y + viewHoverMargin > totalScroll)
			{
				return AutoScrollPosition.Bottom;
			}
			else if (draggingPoint.X > layoutWidth || draggingPoint.X < 0)
			{
				return AutoScrollPosition.None;
			}

			return AutoScrollPosition.None;
		}

		/// <summary>
		/// Invokes while drag and drop auto-scroll happen.
		/// </summary>
		/// <param name="autoScrollPosition">Indiactes the auto scroll position.</param>
		void INotifySchedulerLayout.UpdateScrollOnDrag(AutoScrollPosition autoScrollPosition)
		{
			if (autoScrollPosition == AutoScrollPosition.None)
			{
				return;
			}

			var info = SchedulerViewInfo;
			DragDropSettings dragDropController = info.DragDropSettings;
			double verticalScroll = scrollView.ScrollY;
			bool allowNavigation = dragDropController.AllowNavigation;
			bool allowScroll = dragDropController.AllowScroll;
			if (allowNavigation && autoScrollPosition == AutoScrollPosition.LeftSwipe)
			{
				info.Backward();
			}
			else if (allowNavigation && autoScrollPosition == AutoScrollPosition.RightSwipe)
			{
				info.Forward();
			}
			else if (allowScroll && autoScrollPosition == AutoScrollPosition.Bottom)
			{
				// Vertical scroll down
				scrollView.ScrollToAsync(scrollView.ScrollX, verticalScroll + 10, false);
			}
			else if (allowScroll && autoScrollPosition == AutoScrollPosition.Top)
			{
				// Vertical scroll up
				scrollView.ScrollToAsync(scrollView.ScrollX, verticalScroll - 10, false);
			}
			else if (allowScroll && autoScrollPosition == AutoScrollPosition.Left)
			{
				// Horizontal scroll left
				scrollView.ScrollToAsync(scrollView.ScrollX - 10, verticalScroll, false);
			}
			else if (allowScroll && autoScrollPosition == AutoScrollPosition.Right)
			{
				// Horizontal scroll right
				scrollView.ScrollToAsync(scrollView.ScrollX + 10, verticalScroll, false);
			}
		}

		/// <summary>
		/// Method that update the scroll position
		/// </summary>
		void IScrollYPosition.ScrollTo(double yPosition, double nodeHeight)
		{
			if (yPosition > this.scrollView.ScrollY && yPosition < this.scrollView.ScrollY + this.scrollView.Height || 
				(yPosition + nodeHeight) > this.scrollView.ScrollY && (yPosition + nodeHeight) < this.scrollView.ScrollY + this.scrollView.Height)
			{
				return;
			}

			var csHeight = this.scrollView.ContentSize.Height - this.scrollView.Height;
			if (csHeight > yPosition)
			{
				this.scrollView.ScrollToAsync(0, yPosition, false);
			}
			else
			{
				this.scrollView.ScrollToAsync(0, csHeight, false);
			}
		}

		/// <summary>
		/// Invokes while drawing resource view area invalidates.
		/// </summary>
		internal void ResourceViewInvalidateDrawView()
        {
            this.resourceHeaderLayout?.InvalidateDrawView();
        }

        /// <summary>
        /// Add the timeline resource view.
        /// </summary>
        internal void AddHorizontalResourceViewHeaderLayout()
        {
            this.RemoveAllDayAppointmentsLayoutAndViewHeader();

            if (this.expandedIcon == null)
            {
                this.expandedIcon = new ExpandedIcon(this.visibleAppointments, this.SchedulerViewInfo, this, OnSemanticsNodeClick);
                this.Add(this.expandedIcon);
            }

            this.CreateDayViewTimeRulerView();
            this.CreatedResourceHeaderView();

            if (this.dayViewLeftBorder == null)
            {
                this.dayViewLeftBorder = new Line() { StrokeThickness = 1, Stroke = this.SchedulerViewInfo.CellBorderBrush };
                this.dayViewLeftBorder.WidthRequest = 1;

                this.Add(this.dayViewLeftBorder);
            }

            this.SetTimeSlotScrollOrientation();
            this.SetSyncScrollView();
            this.scrollView?.SetManipulationState(true);

            this.resourceViewScrollView?.SetManipulationState(true);
            this.timeRulerScrollView?.SetManipulationState(true);
        }

        /// <summary>
        /// Remove the timeline resource view.
        /// </summary>
        internal void RemoveHorizontalResourceViewHeaderLayout()
        {
            this.SetSyncScrollView();
            this.scrollView?.SetManipulationState(false);

            this.resourceViewScrollView?.SetManipulationState(false);
            this.timeRulerScrollView?.SetManipulationState(false);

            this.SchedulerViewInfo.IsVirtualizationNeeded = false;
            this.dayViewLayout.UpdateScrollOffset(0);
            this.resourceHeaderLayout?.UpdateScrollOffset(0);

            if (expandedIcon != null)
            {
                this.Children.Remove(this.expandedIcon);
                this.expandedIcon = null;
            }

            if (this.timeRulerGrid != null)
            {
                if (this.timeRulerScrollView != null)
                {
                    this.timeRulerScrollView.Scrolled -= this.TimeRulerScrollView_Scrolled;
                    this.timeRulerScrollView.Content = null;
                }

                this.timeRulerGrid.Clear();
                this.Remove(this.timeRulerGrid);
                dayViewTimeRulerView = null;
                timeRulerScrollView = null;
                timeRulerGrid = null;
            }

            if (this.dayViewLeftBorder != null)
            {
                this.Children.Remove(this.dayViewLeftBorder);
                this.dayViewLeftBorder = null;
            }

            if (this.resourceViewScrollView != null)
            {
                this.resourceViewScrollView.Scrolled -= this.ResourceViewScrollView_Scrolled;
                this.resourceViewScrollView.Content = null;
            }
            if (this.resourceHeaderLayout != null)
            {
                this.resourceHeaderLayout = null;
            }

            if (this.resourceHeaderGrid != null)
            {
                this.resourceHeaderGrid.Clear();
                this.Remove(this.resourceHeaderGrid);
                this.resourceHeaderGrid = null;
            }

            this.resourceViewScrollView = null;
            this.SetTimeSlotScrollOrientation();
            this.AddAllDayAppointmentsLayoutAndViewHeader();
        }

        /// <summary>
        /// Invokes while appointment panel area layout change.
        /// </summary>
        internal void InvalidateLayoutMeasure(bool isCollectionChanged = false)
        {
            this.resourceHeaderLayout?.InvalidateLayoutMeasure(isCollectionChanged);
            ((IView)this.scrollView).InvalidateMeasure();
            SchedulerViewHelper.InvalidateMeasure(this);
            this.InvalidateMeasure();
            this.dayViewLayout.InvalidateLayout();
        }

        /// <summary>
        /// Invokes while resource grouping type changes
        /// </summary>
        internal void UpdateResourcegroupType()
        {
            ((IView)this.scrollView).InvalidateMeasure();
            SchedulerViewHelper.InvalidateMeasure(this);
            this.resourceHeaderLayout?.InvalidateLayoutMeasure(true);
            this.dayViewTimeRulerView?.InvalidateLayout();
            this.InvalidateMeasure();
            this.dayViewLayout.InvalidateLayout();
        }

        /// <summary>
        /// Invokes while resource header area layout change.
        /// </summary>
        internal void InvalidateResourceHeaderLayout()
        {
            this.resourceHeaderLayout?.InvalidateResourceHeaderLayout();
        }

        /// <summary>
        /// Gets the all-day layout height.
        /// </summary>
        /// <returns>Returns the all-day layout height.</returns>
        internal double GetAllDayLayoutHeight()
        {
            if (!(!SchedulerViewHelper.IsHorizontalResourceViewDesktop(SchedulerViewInfo) && SchedulerViewHelper.IsSingleNumberOfDay(this.SchedulerViewInfo.View, this.SchedulerViewInfo.DaysView.NumberOfVisibleDays))
                && this.scrollView.ScrollY >= scrollView.ContentSize.Height - scrollView.Height)
            {
                return 0;
            }

            return this.allDayLayoutHeight;
        }

        /// <summary>
        /// Invokes while resource group header measure mode changes.
        /// </summary>
        internal void UpdateResourceHeaderHeightChanged()
        {
            this.InvalidateMeasure();
            this.resourceHeaderLayout?.UpdateResourceHeaderLayout();
        }
        #endregion
        #region protected methods

        /// <summary>
        /// Arranges the children to their corresponding positions.
        /// </summary>
        /// <param name="bounds">Represents the layout boundaries.</param>
        /// <returns>Represents the actual arranged size of the layout.</returns>
        internal override Size LayoutArrangeChildren(Rect bounds)
        {
            double timeRulerWidth = this.SchedulerViewInfo.DaysView.TimeRulerWidth;
            double timeRulerBasedViewHeaderWidth = SchedulerViewHelper.GetTimeRulerBasedViewHeaderWidth(timeRulerWidth, this.SchedulerViewInfo.DaysView.NumberOfVisibleDays, this.SchedulerViewInfo.View, bounds.Width);
            double allDayTopPosition = SchedulerViewHelper.GetAllDayTopPosition(this.SchedulerViewInfo);
            double viewHeaderHeight = SchedulerViewHelper.GetViewHeaderHeight(this.SchedulerViewInfo.View, SchedulerViewInfo.DaysView.ViewHeaderSettings.Height);
            bool isSingleDayView = SchedulerViewHelper.IsSingleNumberOfDay(this.SchedulerViewInfo.View, this.SchedulerViewInfo.DaysView.NumberOfVisibleDays);
            double viewHoverMargin = isSingleDayView && viewHeaderHeight < allDayLayoutHeight ? allDayLayoutHeight : viewHeaderHeight;
            bool isResourceView = false;
            double viewProviderTop = 0;
            bool isRTL = this.SchedulerViewInfo.IsRTLLayout;
            double leftPositionOfresourceView = isRTL ? bounds.Width - timeRulerWidth : 0;
            double leftPositiontoResourceView = isRTL ? 0 : 0 + timeRulerWidth;
            double allDaySchedularBorderLeftPosition = isRTL ? (bounds.Width - timeRulerWidth) - 1 : (timeRulerWidth) - 1;
            
            if (SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.SchedulerViewInfo))
            {
                double resourceViewHeight = 0;
                isResourceView = true;
                resourceViewHeight = ResourceViewHelper.GetTimelineResourceTotalHeight(this.SchedulerViewInfo);
                viewProviderTop = allDayTopPosition + this.allDayLayoutHeight + resourceViewHeight;
            }

            foreach (var view in this.Children)
            {
                if (view == viewHeader)
                {
                    double viewHeaderWidth = isSingleDayView && this.SchedulerViewInfo.IsRTLLayout ? bounds.Width - timeRulerBasedViewHeaderWidth : 0;
                    view.Arrange(new Rect(viewHeaderWidth, 0, timeRulerBasedViewHeaderWidth, this.GetSingleDayViewHeaderHeight(viewHoverMargin)));
                }
                else if (view == hoverView)
                {
                    double viewHeaderWidth = isSingleDayView && this.SchedulerViewInfo.IsRTLLayout ? bounds.Width - timeRulerBasedViewHeaderWidth : 0;
                    view.Arrange(new Rect(viewHeaderWidth, 0, timeRulerBasedViewHeaderWidth, viewHoverMargin));
                }
                else if (view == allDayAppointmentsLayout)
                {
                    view.Arrange(new Rect(0, allDayTopPosition, bounds.Width, this.allDayLayoutHeight));
                }
                else if (view == dayViewTopBorder)
                {
                    dayViewTopBorder.X1 = 0;
                    dayViewTopBorder.X2 = bounds.Width;
                    dayViewTopBorder.Y1 = 0;
                    dayViewTopBorder.Y2 = 0;

                    if (isResourceView)
                    {
                        view.Arrange(new Rect(0, (viewProviderTop) - 1, bounds.Width, 1));
                    }
                    else
                    {
                        view.Arrange(new Rect(0, (allDayTopPosition + this.allDayLayoutHeight) - 1, bounds.Width, 1));
                    }
                }
                else if (view == this.grid)
                {
                    if (isResourceView)
                    {
                        view.Arrange(new Rect(leftPositiontoResourceView, viewProviderTop, bounds.Width - timeRulerWidth, bounds.Height - viewProviderTop));
                    }
                    else
                    {
                        view.Arrange(new Rect(0, allDayTopPosition + this.allDayLayoutHeight, bounds.Width, bounds.Height - allDayTopPosition - this.allDayLayoutHeight));
                    }
                }
                else if (view == this.resourceHeaderGrid)
                {
                    view.Arrange(new Rect(leftPositiontoResourceView, 0, bounds.Width - timeRulerWidth, viewProviderTop));
                }
                else if (view == dayViewLeftBorder)
                {
                    dayViewLeftBorder.X1 = 0;
                    dayViewLeftBorder.X2 = 0;
                    dayViewLeftBorder.Y1 = 0;
                    dayViewLeftBorder.Y2 = bounds.Height;

                    view.Arrange(new Rect(allDaySchedularBorderLeftPosition, 0, 1, bounds.Height));
                }
                else if (view == timeRulerGrid)
                {
                    view.Arrange(new Rect(leftPositionOfresourceView, viewProviderTop, timeRulerWidth, bounds.Height - viewProviderTop));
                }
                else if (view == expandedIcon)
                {
                    view.Arrange(new Rect(leftPositionOfresourceView, viewProviderTop - allDayLayoutHeight, timeRulerWidth, allDayLayoutHeight));
                }
            }

            if ((scrollOffset != scrollView.ScrollY || scrollXOffset != scrollView.ScrollX) && !AppointmentsViewHelper.IsAppointmentDragging(SchedulerViewInfo.DragAndDropController))
            {
                scrollView.ScrollToAsync(scrollXOffset, scrollOffset, false);
            }

            return bounds.Size;
        }

        /// <summary>
        /// Measures the child elements of a <see cref="SchedulerLayout"/>.
        /// </summary>
        /// <param name="widthConstraint">Represents a width constraint to apply when measuring.</param>
        /// <param name="heightConstraint">Represents a height constraint to apply when measuring.</param>
        /// <returns>Represents the size of the Scheduler.</returns>
        internal override Size LayoutMeasure(double widthConstraint, double heightConstraint)
        {
            var widthForHasUnboundConstraint = double.IsFinite(widthConstraint) ? widthConstraint : 0;
            var heightForHasUnboundConstraint = double.IsFinite(heightConstraint) ? heightConstraint : 0;
            double timeRulerWidth = SchedulerViewInfo.DaysView.TimeRulerWidth;
            double viewHeaderHeight = SchedulerViewHelper.GetViewHeaderHeight(this.SchedulerViewInfo.View, this.SchedulerViewInfo.DaysView.ViewHeaderSettings.Height);

            if (this.allDayAppointmentsLayout != null)
            {
                this.allDayLayoutHeight = this.allDayAppointmentsLayout.GetAllDayLayoutHeight(viewHeaderHeight);
            }

            int numberOfVisibleDays = this.SchedulerViewInfo.DaysView.NumberOfVisibleDays;
            double dayHeaderWidth = SchedulerViewHelper.GetTimeRulerBasedViewHeaderWidth(timeRulerWidth, numberOfVisibleDays, this.SchedulerViewInfo.View, widthForHasUnboundConstraint);

            var resourceHeaderLayoutHeight = 0.0d;
            double timeRulerOffset = 0;
            bool isResourceView = false;
            double dayViewLayoutTopPosition;
            double dayViewLayoutHeight;

            if (SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.SchedulerViewInfo))
            {
                if (this.resourceHeaderLayout != null)
                {
                    this.allDayLayoutHeight = this.resourceHeaderLayout.GetAllDayLayoutHeight(viewHeaderHeight);
                }

                isResourceView = true;
            }

            if (isResourceView)
            {
                double resourceViewHeight = ResourceViewHelper.GetTimelineResourceTotalHeight(this.SchedulerViewInfo);
                this.allDayLayoutHeight = this.allDayAppointments.Count == 0 ? 0 : this.allDayLayoutHeight;
                dayViewLayoutTopPosition = viewHeaderHeight;
                dayViewLayoutHeight = heightForHasUnboundConstraint - this.allDayLayoutHeight - viewHeaderHeight - resourceViewHeight;
                resourceHeaderLayoutHeight = heightForHasUnboundConstraint - dayViewLayoutHeight;
                timeRulerOffset = timeRulerWidth;

                var realViewPortWidth = SchedulerViewHelper.HorizontalResourceViewDesktopViewPortWidth(SchedulerViewInfo, widthForHasUnboundConstraint);
                SchedulerViewInfo.IsVirtualizationNeeded = realViewPortWidth > SchedulerViewHelper.GetViewPortWidth(widthForHasUnboundConstraint);

                var viewPortWidth = widthForHasUnboundConstraint - timeRulerWidth;
                if (((IDaysViewInteraction)this).AllDayAnimationIsRunning() && DesiredSize.Width > 0)
                {
                    viewPortWidth = DesiredSize.Width - timeRulerWidth;
                }

                resourceHeaderLayout?.UpdateViewPortWidth(viewPortWidth);
                dayViewLayout?.UpdateViewPortWidth(viewPortWidth);
                this.resourceHeaderLayout?.UpdateResourceViewGridHeight(allDayLayoutHeight, dayViewLayoutTopPosition, resourceViewHeight, resourceHeaderLayoutHeight);
                ((IView?)this.dayViewLayout)?.InvalidateMeasure();
                this.dayViewLeftBorder?.Measure(1, heightForHasUnboundConstraint);
                this.timeRulerGrid?.Measure(timeRulerWidth, dayViewLayoutHeight);
                this.expandedIcon?.Measure(timeRulerWidth, allDayLayoutHeight);
                this.resourceHeaderGrid?.Measure(widthForHasUnboundConstraint - timeRulerWidth, resourceHeaderLayoutHeight);
            }
            else
            {
                bool isSingleNumberOfDay = SchedulerViewHelper.IsSingleNumberOfDay(this.SchedulerViewInfo.View, this.SchedulerViewInfo.DaysView.NumberOfVisibleDays);
                this.allDayLayoutHeight = this.allDayAppointments.Count == 0 && !isSingleNumberOfDay ? 0 : this.allDayLayoutHeight;
                double viewHoverMargin = isSingleNumberOfDay && viewHeaderHeight < allDayLayoutHeight ? allDayLayoutHeight : viewHeaderHeight;
                dayViewLayoutTopPosition = viewHoverMargin + (isSingleNumberOfDay ? 0 : this.allDayLayoutHeight);
                dayViewLayoutHeight = heightForHasUnboundConstraint - dayViewLayoutTopPosition;

                foreach (var view in this.Children)
                {
                    if (view == viewHeader)
                    {
                        view.Measure(dayHeaderWidth, GetSingleDayViewHeaderHeight(viewHoverMargin));
                        break;
                    }
                }
                this.hoverView?.Measure(dayHeaderWidth, viewHoverMargin);
                this.allDayAppointmentsLayout?.Measure(widthForHasUnboundConstraint, this.allDayLayoutHeight);
            }

            this.dayViewLayout?.UpdateViewPortHeight(dayViewLayoutHeight);
            this.dayViewTimeRulerView?.UpdateViewPortHeight(dayViewLayoutHeight);
            this.grid?.Measure(widthForHasUnboundConstraint - timeRulerOffset, dayViewLayoutHeight);
            this.dayViewTopBorder?.Measure(widthForHasUnboundConstraint, 1);

            return new Size(widthForHasUnboundConstraint, heightForHasUnboundConstraint);
        }

        /// <summary>
        /// Method that create the layout manager and returns ScanduleLayoutManager instance.
        /// </summary>
        /// <returns> Return the SchedulerLayoutManager </returns>
		protected override ILayoutManager CreateLayoutManager()
        {
            return new SchedulerLayoutManager(this);
        }

        /// <summary>
        /// Hooks the events for the handler.
        /// </summary>
        protected override void OnHandlerChanged()
        {
            base.OnHandlerChanged();

#if WINDOWS
            if (Handler != null && Handler.PlatformView is Microsoft.UI.Xaml.UIElement view)
            {
                view.PointerMoved += Content_PointerMoved;
            }
#endif

            if (SchedulerViewHelper.IsHorizontalResourceViewDesktop(SchedulerViewInfo))
            {
                scrollView?.SetManipulationState(true);
                resourceViewScrollView?.SetManipulationState(true);
                timeRulerScrollView?.SetManipulationState(true);
            }
        }
        #endregion
        #region private methods
#if WINDOWS
        private void Content_PointerMoved(object sender, Microsoft.UI.Xaml.Input.PointerRoutedEventArgs e)
        {
            if (!AppointmentsViewHelper.IsAppointmentDragging(SchedulerViewInfo.DragAndDropController) && SchedulerViewHelper.IsHorizontalResourceViewDesktop(SchedulerViewInfo))
            {
                if(e.Pointer.PointerDeviceType == Microsoft.UI.Input.PointerDeviceType.Touch)
                  e.Handled = true;
            }
        }
#endif

        /// <summary>
        /// Gets the Single DayView Header height.
        /// </summary>
        /// <returns>
        /// Returns the Single DayView header height value.
        /// </returns>
        private double GetSingleDayViewHeaderHeight(double dayViewHeaderHeight)
        {
            if (this.allDayAppointmentsLayout != null)
            {
                return SchedulerViewHelper.IsSingleNumberOfDay(this.SchedulerViewInfo.View, this.SchedulerViewInfo.DaysView.NumberOfVisibleDays) && this.allDayAppointmentsLayout != null && this.allDayAppointmentsLayout.IsExpandable() ?
                    dayViewHeaderHeight - 20 : dayViewHeaderHeight;
            }
            else if (this.resourceHeaderLayout != null)
            {
                return this.resourceHeaderLayout.GetSingleDayViewHeaderHeight(dayViewHeaderHeight);
            }

            return 0;
        }

        /// <summary>
        /// Removes the TimeHeaderView and AllDayAppointmentsLayout.
        /// </summary>
        private void RemoveAllDayAppointmentsLayoutAndViewHeader()
        {
            if (this.allDayAppointmentsLayout != null)
            {
                this.Remove(this.allDayAppointmentsLayout);
                this.allDayAppointmentsLayout = null;
            }

            if (this.viewHeader != null)
            {
                this.Remove(this.viewHeader);
                this.viewHeader = null;
            }
        }

        /// <summary>
        /// Creation of the time header view, all day appointment panel, 
        /// </summary>
        private void AddAllDayAppointmentsLayoutAndViewHeader()
        {
            // -------All day panel region--------
            if (this.allDayAppointmentsLayout == null)
            {
                double timeRulerWidth = SchedulerViewInfo.DaysView.TimeRulerWidth;
				this.allDayAppointmentsLayout = new AllDayAppointmentsLayout(this.visibleAppointments, this.VisibleDates, this.SchedulerViewInfo, SchedulerViewHelper.GetTimeRulerBasedViewHeaderWidth(timeRulerWidth, SchedulerViewInfo.DaysView.NumberOfVisibleDays, this.SchedulerViewInfo.View, timeRulerWidth), this, this.DisabledDates, OnSemanticsNodeClick);
                this.Add(this.allDayAppointmentsLayout);
            }

            if (SchedulerViewHelper.GetViewHeaderHeight(this.SchedulerViewInfo.View, SchedulerViewInfo.DaysView.ViewHeaderSettings.Height) > 0)
            {
                CreateViewHeader();
            }
        }

        /// <summary>
        /// Creation of the view header.
        /// </summary>
        private void CreateViewHeader()
        {
            if (SchedulerViewHelper.IsHorizontalResourceViewDesktop(SchedulerViewInfo))
            {
                resourceHeaderLayout?.CreateViewHeader(SchedulerViewInfo, VisibleDates, DisabledDates, OnViewHeaderSemanticsNodeClick);
            }
            else
            {
                if (this.viewHeader == null)
                {
                    this.viewHeader = new DayHeaderView(this.SchedulerViewInfo, this.VisibleDates, this.DisabledDates, OnViewHeaderSemanticsNodeClick);
                    this.Add(this.viewHeader);
                }

                if (this.hoverView == null)
                {
                    this.hoverView = new SchedulerMouseHoverView(SchedulerViewInfo, VisibleDates, 0, false);
                    this.Add(this.hoverView);
                    hoverView.InputTransparent = true;
                    hoverView.ZIndex = this.Children.Count;
                }
            }
        }

        /// <summary>
        /// Create the day view time ruler view.
        /// </summary>
        private void CreateDayViewTimeRulerView()
        {
            if (this.timeRulerGrid == null)
            {
                this.timeRulerGrid = new Grid();
                this.dayViewTimeRulerView = new DayViewTimeRulerView(this.SchedulerViewInfo);
                this.timeRulerScrollView = new ScrollViewExt();
                timeRulerScrollView.SchedulerInfo = SchedulerViewInfo;
                this.timeRulerScrollView.Scrolled += this.TimeRulerScrollView_Scrolled;
                this.timeRulerScrollView.Orientation = ScrollOrientation.Vertical;
                this.timeRulerScrollView.VerticalScrollBarVisibility = ScrollBarVisibility.Never;
                this.timeRulerGrid.Add(this.timeRulerScrollView);
                this.timeRulerScrollView.Content = this.dayViewTimeRulerView;
                this.Add(this.timeRulerGrid);
            }
        }

        /// <summary>
        /// Create the resource view.
        /// </summary>
        private void CreatedResourceHeaderView()
        {
            if (this.resourceHeaderGrid == null)
            {
                this.resourceHeaderGrid = new Grid();
                this.resourceHeaderLayout = new ResourceHeaderLayout(this.SchedulerViewInfo, this);

                double timeRulerWidth = SchedulerViewInfo.DaysView.TimeRulerWidth;
                resourceHeaderLayout.CreateResourceView(SchedulerViewInfo, this, OnSemanticsNodeClick, VisibleDates);
                resourceHeaderLayout.CreateViewHeader(SchedulerViewInfo, VisibleDates, DisabledDates, OnViewHeaderSemanticsNodeClick);
                resourceHeaderLayout.CreateAllDayAppointmentLayout(visibleAppointments, VisibleDates, SchedulerViewHelper.GetTimeRulerBasedViewHeaderWidth(timeRulerWidth, this.SchedulerViewInfo.DaysView.NumberOfVisibleDays, this.SchedulerViewInfo.View, timeRulerWidth),
                      this, DisabledDates, OnSemanticsNodeClick);
                resourceHeaderLayout.UpdateHoverViewVisiblesDates(VisibleDates);

                this.resourceViewScrollView = new ScrollViewExt();
                resourceViewScrollView.SchedulerInfo = SchedulerViewInfo;
                this.resourceViewScrollView.Scrolled += this.ResourceViewScrollView_Scrolled;
                this.resourceViewScrollView.HorizontalScrollBarVisibility = ScrollBarVisibility.Never;
                this.resourceViewScrollView.Orientation = ScrollOrientation.Horizontal;
                this.resourceHeaderGrid.Add(this.resourceViewScrollView);
                this.resourceViewScrollView.Content = this.resourceHeaderLayout;
                this.Add(this.resourceHeaderGrid);
            }
        }

        /// <summary>
        /// Handles the resource view scrolled event.
        /// </summary>
        /// <param name="sender">Represents the sender.</param>
        /// <param name="e">Represents the scrolled event args..</param>
        private void ResourceViewScrollView_Scrolled(object? sender, ScrolledEventArgs e)
        {
            this.scrollView?.ScrollToAsync(e.ScrollX, scrollView.ScrollY, false);
            this.resourceHeaderLayout?.UpdateScrollOffset(e.ScrollX);

            if (this.SchedulerViewInfo.IsVirtualizationNeeded)
            {
                this.UpdateDayViewResourceLayout();
            }
        }

        /// <summary>
        /// Update the ScrollView orientation.
        /// </summary>
        private void SetTimeSlotScrollOrientation()
        {
            this.scrollView.Orientation = SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.SchedulerViewInfo) ? ScrollOrientation.Both : ScrollOrientation.Vertical;
        }

        /// <summary>
        /// Update the ScrollView sync orientation.
        /// </summary>
        private void SetSyncScrollView()
        {
            if (SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.SchedulerViewInfo))
            {
                if (this.scrollView != null)
                {
                    this.scrollView.HoriozontalScrollView = resourceViewScrollView;
                    this.scrollView.VerticalScrollView = timeRulerScrollView;
                }

                if (this.resourceViewScrollView != null)
                {
                    this.resourceViewScrollView.HoriozontalScrollView = scrollView;
                }

                if (this.timeRulerScrollView != null)
                {
                    this.timeRulerScrollView.VerticalScrollView = scrollView;
                }
            }
            else
            {
                if (this.scrollView != null)
                {
                    this.scrollView.HoriozontalScrollView = null;
                    this.scrollView.VerticalScrollView = null;
                }

                if (this.resourceViewScrollView != null)
                {
                    this.resourceViewScrollView.HoriozontalScrollView = null;
                }

                if (this.timeRulerScrollView != null)
                {
                    this.timeRulerScrollView.VerticalScrollView = null;
                }
            }
        }

        /// <summary>
        /// Handles the time ruler view scrolled event
        /// </summary>
        /// <param name="sender">Represents the sender</param>
        /// <param name="e">Represents the scrolled event args.</param>
        private void TimeRulerScrollView_Scrolled(object? sender, ScrolledEventArgs e)
        {
            this.scrollView.ScrollToAsync(this.scrollView.ScrollX, e.ScrollY, false);
        }

        /// <summary>
        /// Method to handle the semantics node action invoked.
        /// </summary>
        /// <param name="node">Represents the semantic node</param>
        private void OnViewHeaderSemanticsNodeClick(SemanticsNode node)
        {
            this.OnInteractionEvent(new Point(node.Bounds.Left + 1, node.Bounds.Top + 1), true);
        }

        /// <summary>
        /// Method to handle the semantics node action invoked.
        /// </summary>
        /// <param name="node">Represents the semantic node</param>
        /// <param name="isDayView">Represents whether the node belongs to the all-day slots.</param>
        private void OnSemanticsNodeClick(SemanticsNode node, bool isDayView = false)
        {
            double xPosition = node.Bounds.Left + 1;
            double yPosition = node.Bounds.Top + 1;
            if (isDayView)
            {
                this.allDayAppointmentsLayout?.OnSlotSemanticsNodeClick(new Point(xPosition, yPosition), this.SchedulerViewInfo.IsRTLLayout);
                this.resourceHeaderLayout?.OnSlotSemanticsNodeClick(new Point(xPosition, yPosition), this.SchedulerViewInfo.IsRTLLayout);
            }
            else
            {
                var viewHeaderHeight = SchedulerViewHelper.GetViewHeaderHeight(this.SchedulerViewInfo.View, SchedulerViewInfo.DaysView.ViewHeaderSettings.Height);
                if (SchedulerViewHelper.IsHorizontalResourceViewDesktop(SchedulerViewInfo) && !SchedulerViewHelper.IsSingleNumberOfDay(this.SchedulerViewInfo.View, this.SchedulerViewInfo.DaysView.NumberOfVisibleDays))
                {
                    yPosition += viewHeaderHeight;
                }

                this.OnInteractionEvent(new Point(xPosition, yPosition), true);
            }
        }

        /// <summary>
        /// Initialize the view appointments.
        /// </summary>
        private void UpdateViewAppointments()
        {
            this.allDayAppointments.Clear();
            this.appointments.Clear();

            if (this.visibleAppointments == null)
            {
                return;
            }

            List<SchedulerAppointment> visibleAppointments = this.visibleAppointments.ToList();

            if (SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.SchedulerViewInfo))
            {
                visibleAppointments.RemoveAll(a => a.ResourceIds == null || a.ResourceIds.Count == 0);
            }

            foreach (var appointment in visibleAppointments)
            {
                if (appointment.IsAllDay || (appointment.ActualEndTime - appointment.ActualStartTime).TotalHours >= 24 || appointment.IsSpanned)
                {
                    allDayAppointments.Add(appointment);
                }
                else
                {
                    appointments.Add(appointment);
                }
            }
        }

        /// <summary>
        /// Expanded the view AlldayLayout.
        /// </summary>
        private void ExpandAllDayLayout()
        {
            new Animation((value) =>
            {
                allDayAppointmentsLayout?.UpdateAllDayLayoutHeight(value, true);
                resourceHeaderLayout?.UpdateAllDayLayoutHeight(value, true);
                this.LayoutMeasure(this.Width, this.Height);
                this.LayoutArrangeChildren(new Rect(0, 0, this.Width, this.Height));
            }, 0, 1).Commit(this, "AllDayExpand", length: 250, rate: 16);
        }

        /// <summary>
        /// Collapsed the view AlldayLayout.
        /// </summary>
        private void CollapseAllDayLayout()
        {
            new Animation((value) =>
            {
                if (SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.SchedulerViewInfo))
                {
                    resourceHeaderLayout?.UpdateAllDayLayoutHeight(value, false);
                }
                else
                {
                    allDayAppointmentsLayout?.UpdateAllDayLayoutHeight(value, false);
                }

                this.LayoutMeasure(this.Width, this.Height);
                this.LayoutArrangeChildren(new Rect(0, 0, this.Width, this.Height));
            }, 0, 1).Commit(this, "AllDayCollapsed", length: 250, rate: 16);
        }

        /// <summary>
        /// Updates the touches on scroll
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void OnScrollViewScrolled(object? sender, ScrolledEventArgs e)
        {
            if (scrollXOffset != e.ScrollX)
            {
                dayViewLayout.UpdateScrollOffset(e.ScrollX);
                if (this.SchedulerViewInfo.IsVirtualizationNeeded)
                {
                    this.UpdateDayViewLayout();
                }
            }
            
            this.scrollOffset = e.ScrollY;
            this.scrollXOffset = e.ScrollX;
            this.SetScrollOffset(e.ScrollY, e.ScrollX);
            this.SchedulerViewInfo.OnDaysViewScrolled(e.ScrollY, this.VisibleDates[0]);
            this.timeRulerScrollView?.ScrollToAsync(e.ScrollX, scrollView.ScrollY, false);
            this.resourceViewScrollView?.ScrollToAsync((e.ScrollX), scrollView.ScrollY, false);
        }

        /// <summary>
        /// Sets the scroll offset for child controls.
        /// </summary>
        /// <param name="newOffset">Represents the scroll offset value</param>
        private void SetScrollOffset(double newOffset, double newXOffset)
        {
            this.dayViewLayout?.SetScrollOffset(newOffset, newXOffset);
            this.allDayAppointmentsLayout?.SetScrollOffset(newOffset, newXOffset);
            this.resourceHeaderLayout?.SetScrollOffset(newOffset, newXOffset);
        }

        /// <summary>
        /// Method to perform the tap interaction on touch events.
        /// </summary>
        /// <param name="interactionPoint">Represents the interaction location.</param>
        /// <param name="isTapped">Represents whether the event tapped or not.</param>
        private void OnInteractionEvent(Point interactionPoint, bool isTapped, int tapCount = 1)
        {
            double timeRulerWidth = this.SchedulerViewInfo.DaysView.TimeRulerWidth;
            double timeRulerBasedViewHeaderWidth = SchedulerViewHelper.GetTimeRulerBasedViewHeaderWidth(timeRulerWidth, this.SchedulerViewInfo.DaysView.NumberOfVisibleDays, this.SchedulerViewInfo.View, this.Width);
            double viewHeaderHeight = SchedulerViewHelper.GetViewHeaderHeight(this.SchedulerViewInfo.View, SchedulerViewInfo.DaysView.ViewHeaderSettings.Height);
            bool isRTL = this.SchedulerViewInfo.IsRTLLayout;
            double xPosition = interactionPoint.X;
            double yPosition = interactionPoint.Y;
            double timeInterval = SchedulerViewHelper.GetTimeInterval(SchedulerViewInfo.DaysView);
            var pixelInterval = SchedulerViewInfo.DaysView.TimeIntervalHeight != -1 ? SchedulerViewHelper.GetTimeIntervalSize(SchedulerViewInfo.DaysView.TimeIntervalHeight, SchedulerViewInfo.View, 0, 0) : 0;

            if (SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.SchedulerViewInfo))
            {
                double resourceHeight = ResourceViewHelper.GetTimelineResourceTotalHeight(this.SchedulerViewInfo);
                var expandableRectBounds = expandedIcon?.GetExpandableRect();
                var xValue = isRTL ? this.Width - interactionPoint.X : interactionPoint.X;
                if (expandableRectBounds != null && expandableRectBounds.Value.Contains(new Point(xValue, interactionPoint.Y - viewHeaderHeight - resourceHeight)))
                {
                    ((IDaysViewInteraction)this).ExpandAndCollapseAllDay();
                    this.resourceHeaderLayout?.UpdateIsExpanded();
                }
            }
            else
            {
                if (SchedulerViewHelper.IsSingleNumberOfDay(this.SchedulerViewInfo.View, this.SchedulerViewInfo.DaysView.NumberOfVisibleDays))
                {
                    if (yPosition > viewHeaderHeight && yPosition > this.allDayLayoutHeight)
                    {
                        return;
                    }

                    double viewHeaderStartPosition = isRTL ? this.Width - timeRulerBasedViewHeaderWidth : 0;
                    if (xPosition >= viewHeaderStartPosition && xPosition < viewHeaderStartPosition + timeRulerBasedViewHeaderWidth && yPosition >= 0 && yPosition < viewHeaderHeight)
                    {
                        DateTime viewHeaderDate = this.VisibleDates[0];

                        if (!SelectionHelper.CanSelectViewHeader(viewHeaderDate, this.DisabledDates, this.SchedulerViewInfo.MinimumDateTime, this.SchedulerViewInfo.MaximumDateTime, this.SchedulerViewInfo.View))
                            return;

                        if (pixelInterval > 0)
                        {
                            viewHeaderDate = SelectionHelper.GetTimeFromHeight(scrollView.ScrollY, SchedulerViewInfo.DaysView.StartHour, pixelInterval, timeInterval, viewHeaderDate);
                        }

                        SchedulerViewInfo.TriggerSchedulerInteractionEvent(isTapped, tapCount, viewHeaderDate, SchedulerElement.ViewHeader);
                    }
                    else if (yPosition < this.allDayLayoutHeight)
                    {
                        this.allDayAppointmentsLayout?.OnTapGestureAction(interactionPoint, isTapped, tapCount, isRTL);
                    }
                }
                else
                {
                    if (yPosition > viewHeaderHeight + this.allDayLayoutHeight)
                    {
                        return;
                    }

                    if (this.SchedulerViewInfo.ShowWeekNumber && this.SchedulerViewInfo.DaysView.TimeRulerWidth > 0
                        && this.SchedulerViewInfo.DaysView.NumberOfVisibleDays != 1 && this.viewHeader != null && this.viewHeader.WeekNumberRect.Contains((PointF)interactionPoint))
                    {
                        SchedulerViewInfo.TriggerSchedulerInteractionEvent(isTapped, tapCount, this.VisibleDates[0], SchedulerElement.WeekNumber, weekNumber: this.viewHeader.WeekNumber);
                        return;
                    }

                    timeRulerBasedViewHeaderWidth = timeRulerBasedViewHeaderWidth - timeRulerWidth;
                    var xValue = isRTL ? 0 : this.Width - timeRulerBasedViewHeaderWidth;
                    if (xPosition >= xValue && xPosition < xValue + timeRulerBasedViewHeaderWidth && yPosition >= 0 && yPosition < viewHeaderHeight)
                    {
                        double sizeValue = isRTL ? this.Width - interactionPoint.X - timeRulerWidth : interactionPoint.X - timeRulerWidth;
                        if (sizeValue < 0)
                            return;

                        int count = this.VisibleDates.Count;
                        var viewheaderWidth = timeRulerBasedViewHeaderWidth / count;
                        int index = (int)(sizeValue / viewheaderWidth);
                        DateTime viewHeaderDate = index < count ? this.VisibleDates[index] : this.VisibleDates[count - 1];

                        if (!SelectionHelper.CanSelectViewHeader(viewHeaderDate, this.DisabledDates, this.SchedulerViewInfo.MinimumDateTime, this.SchedulerViewInfo.MaximumDateTime, this.SchedulerViewInfo.View))
                            return;

                        if (pixelInterval > 0)
                        {
                            viewHeaderDate = SelectionHelper.GetTimeFromHeight(scrollView.ScrollY, SchedulerViewInfo.DaysView.StartHour, pixelInterval, timeInterval, viewHeaderDate);
                        }

                        SchedulerViewInfo.TriggerSchedulerInteractionEvent(isTapped, tapCount, viewHeaderDate, SchedulerElement.ViewHeader);
                    }
                    else if (yPosition >= viewHeaderHeight && yPosition < viewHeaderHeight + this.allDayLayoutHeight)
                    {
                        this.allDayAppointmentsLayout?.OnTapGestureAction(new Point(interactionPoint.X , interactionPoint.Y - viewHeaderHeight), isTapped, tapCount, isRTL);
                    }
                }

                if (!isTapped && tapCount == 1)
                {
                    allDayAppointmentsLayout?.EnableAppointmentDragging();
                }
            }
        }

        /// <summary>
        /// Remove the view header handler.
        /// </summary>
        private void RemoveViewHeaderHandler()
        {
            this.resourceHeaderLayout?.RemoveViewHeaderHandler();
            if (this.viewHeader != null)
            {
                this.viewHeader?.RemoveViewHeaderTemplateHandler();
                this.Remove(this.viewHeader);
                if (this.viewHeader?.Handler != null && this.viewHeader.Handler.PlatformView != null)
                {
                    this.viewHeader.Handler.DisconnectHandler();
                }

                this.viewHeader = null;
            }
        }

        /// <summary>
        /// Remove the hover view handler.
        /// </summary>
        private void RemoveHoverViewHandler()
        {
            if (this.hoverView != null)
            {
                this.Remove(this.hoverView);

                if (this.hoverView.Handler != null && this.hoverView.Handler.PlatformView != null)
                {
                    this.hoverView.Handler.DisconnectHandler();
                }

                this.hoverView = null;
            }
        }

        /// <summary>
        /// Updates the selection on key navigation.
        /// </summary>
        /// <param name="args">Represents the keyboard navigation event arguments.</param>
        /// <param name="oldSelectedDate">Represents the old Selected date.</param>
        private void UpdateSelectionOnKeyNavigation(KeyEventArgs args, DateTime oldSelectedDate, double timeInterval,SchedulerResource? schedulerResource)
        {
            var details = KeyNavigationHelper.GetDaysKeyNavigationDate(this.SchedulerViewInfo, args, oldSelectedDate, timeInterval, this.VisibleDates, schedulerResource);
            this.ValidateDateOnKeyNavigation(args, timeInterval, details.date, details.resource);
        }

        /// <summary>
        /// Validate the selected date is within the visible dates and time slots range.
        /// </summary>
        /// <param name="args">Represents the keyboard navigation event arguments.</param>
        /// <param name="timeInterval">Represents the key navigation timeinterval.</param>
        /// <param name="date">Represents the new date time.</param>
        private void ValidateDateOnKeyNavigation(KeyEventArgs args, double timeInterval, DateTime? date, SchedulerResource? schedulerResource = null)
        {
            if (date == null)
            {
                return;
            }

            if (this.SchedulerViewInfo.View == SchedulerView.WorkWeek &&
                    this.SchedulerViewInfo.DaysView.NonWorkingDays.ToString().Contains(date.Value.DayOfWeek.ToString()))
            {
                this.UpdateSelectionOnKeyNavigation(args, date.Value, timeInterval, schedulerResource);
                return;
            }

            if (!this.VisibleDates.Contains(date.Value.Date))
            {
                this.SchedulerViewInfo.SwipeOnKeyNavigation(args, date.Value, schedulerResource);
                return;
            }

            if (!SelectionHelper.CanSelectTimeSlot(date.Value, this.DisabledDates, this.SchedulerViewInfo.MinimumDateTime,
                this.SchedulerViewInfo.MaximumDateTime, this.SchedulerViewInfo.View, this.SchedulerViewInfo.DaysView))
            {
                if (this.DisabledDates.Contains(date.Value.Date))
                {
                    this.UpdateSelectionOnKeyNavigation(args, date.Value, timeInterval, schedulerResource);
                }

                return;
            }

            if (TimeRegionHelper.IsInteractionWithinTimeRegion(this.dayViewLayout.GetVisibleTimeRegions(),
                    date.Value, date.Value.AddMinutes(timeInterval), schedulerResource) ||
                    date.Value.TimeOfDay >= TimeSpan.FromHours(this.SchedulerViewInfo.DaysView.EndHour) || date.Value.TimeOfDay < TimeSpan.FromHours(this.SchedulerViewInfo.DaysView.StartHour))
            {
                this.UpdateSelectionOnKeyNavigation(args, date.Value, timeInterval, schedulerResource);
            }
            else
            {
                args.Handled = true;
                this.SchedulerViewInfo.TriggerSchedulerInteractionEvent(false, 0, date, SchedulerElement.SchedulerCell, selectedResource: schedulerResource, cellState: true);
                ((INotifySchedulerLayout)this).UpdateSelection(date, null, schedulerResource);
                if (args.Key == KeyboardKey.Left || args.Key == KeyboardKey.Right || 
                    (SchedulerViewHelper.IsHorizontalResourceViewDesktop(SchedulerViewInfo) && (args.Key == KeyboardKey.Upward || args.Key == KeyboardKey.Downward)))
                {
                    this.UpdateScrollOnKeyNavigation(date.Value, timeInterval);
                }
            }
        }

        /// <summary>
        /// Updates the time slot scroll on key navigation.
        /// </summary>
        /// <param name="newDate">Represents the new Selected date time.</param>
        /// <param name="timeInterval">Represents the time interval.</param>
        /// <param name="isAppointment">Identifies the scroll on keynavigation is invoked from appointment.</param>
        private void UpdateScrollOnKeyNavigation(DateTime newDate, double timeInterval, bool isAppointment = false)
        {
            int horizontalLinesCount = SchedulerViewHelper.GetHorizontalLinesCount(this.SchedulerViewInfo.DaysView, this.SchedulerViewInfo.View);
            float timeIntervalHeight = SchedulerViewHelper.GetTimeIntervalSize(this.SchedulerViewInfo.DaysView.TimeIntervalHeight, this.SchedulerViewInfo.View, this.scrollView.Frame.Height, horizontalLinesCount);
            double leftOverDuration = Math.Max(0, newDate.TimeOfDay.TotalMinutes - TimeSpan.FromHours(this.SchedulerViewInfo.DaysView.StartHour).TotalMinutes);
            int leftOverPixel = (int)(leftOverDuration / timeInterval);
            double verticalScroll = leftOverPixel * timeIntervalHeight;
            var horizontalScroll = this.scrollView.ScrollX;
            bool changedHorizontal = false;
            bool isResourceView = SchedulerViewHelper.IsHorizontalResourceViewDesktop(this.SchedulerViewInfo);

            if (isResourceView)
            {
                int dateIndex = VisibleDates.IndexOf(newDate.Date);
                int selectedResource = SchedulerViewInfo.SchedulerResources?.FindIndex(r => (r.Id).Equals(SchedulerViewInfo.ResourceView.SelectedResourceId)) ?? 0;
                selectedResource = selectedResource < 0 ? 0 : selectedResource;
                if (dateIndex >= 0)
                {
                    double gridCellWidth = ResourceViewHelper.GetHorizontalResourceCellWidth(dayViewLayout.Width, 0, VisibleDates, this.SchedulerViewInfo);
                    int totalDatesCount = VisibleDates.Count;
                    int resourceCount = this.SchedulerViewInfo.SchedulerResources?.Count ?? 1;
                    int currentGridCellIndex = SchedulerViewHelper.GetHorizontalResourceDateIndex(this.SchedulerViewInfo, dateIndex, totalDatesCount, resourceCount, selectedResource);
                    double timeRulerWidth = this.SchedulerViewInfo.DaysView.TimeRulerWidth < 0 ? 0 : this.SchedulerViewInfo.DaysView.TimeRulerWidth;
                    double dayViewLayoutWidth = (DesiredSize.Width > 0 ? DesiredSize.Width : Width) - timeRulerWidth;
                    double selectedDateTimeHorizontalPosition = SchedulerViewHelper.GetDateTimeHorizontalPosition(this.SchedulerViewInfo, this.SchedulerViewInfo.DisplayDate, currentGridCellIndex, totalDatesCount, dayViewLayoutWidth);
                    bool isRTL = SchedulerViewInfo.IsRTLLayout;
                    var minScrollValue = isRTL ? scrollView.ScrollX - scrollView.Frame.Width : scrollView.ScrollX + scrollView.Frame.Width;

                    if ((!isRTL && minScrollValue < selectedDateTimeHorizontalPosition + gridCellWidth) || (isRTL && minScrollValue > selectedDateTimeHorizontalPosition - gridCellWidth))
                    {
                        horizontalScroll = SchedulerViewInfo.IsRTLLayout ? selectedDateTimeHorizontalPosition - gridCellWidth + scrollView.Frame.Width : selectedDateTimeHorizontalPosition + gridCellWidth - scrollView.Frame.Width;
                        changedHorizontal = true;
                    }
                    else if ((!isRTL && scrollView.ScrollX > selectedDateTimeHorizontalPosition) || (isRTL && scrollView.ScrollX < selectedDateTimeHorizontalPosition))
                    {
                        horizontalScroll = SchedulerViewInfo.IsRTLLayout ? scrollView.ScrollX + gridCellWidth : selectedDateTimeHorizontalPosition;
                        changedHorizontal = true;
                    }
                }
            }

            if (scrollView.ScrollY + scrollView.Frame.Height < verticalScroll + timeIntervalHeight)
            {
                verticalScroll = isAppointment ? verticalScroll : verticalScroll + timeIntervalHeight - scrollView.Frame.Height;
                verticalScroll = verticalScroll > scrollView.ContentSize.Height - scrollView.Frame.Height ? scrollView.ContentSize.Height - scrollView.Frame.Height : verticalScroll;
                scrollView.ScrollToAsync(horizontalScroll, verticalScroll, false);
            }
            else if (scrollView.ScrollY > verticalScroll)
            {
                scrollView.ScrollToAsync(horizontalScroll, verticalScroll, false);
            }
            else if (changedHorizontal)
            {
                scrollView.ScrollToAsync(horizontalScroll, scrollView.ScrollY, false);
            }
        }

        #region IDispatcherTimer
        /// <summary>
        /// Handled the Dispatch timer tick event.
        /// </summary>
        /// <param name="sender">Represents the sender.</param>
        /// <param name="e">Represents the event args.</param>
        private void LongPressTimer_Tick(object? sender, EventArgs e)
        {
            this.isHoldingTriggered = true;
            this.OnInteractionEvent(this.longPressedPoint, false);
            this.StopLongPressTimer();
        }

        /// <summary>
        /// Start the long press timer and also attach the long press function with it.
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
        /// Stop the long press timer and remove it's function handler.
        /// </summary>
        private void StopLongPressTimer()
        {
            if (this.longPressTimer != null)
            {
                this.longPressTimer.Tick -= this.LongPressTimer_Tick;
                this.longPressTimer.Stop();
            }
        }
        #endregion IDispatcherTimer

        /// <summary>
        /// Updates the day view layout visible dates
        /// </summary>
        private void UpdateDayViewLayout()
        {
            if (this.Width <= 0 || this.Height <= 0)
            {
                return;
            }

            this.dayViewLayout.InvalidateArrange();
            this.dayViewLayout.InvalidateLayoutDrawable();
        }

        /// <summary>
        /// Updates the day view layout visible dates
        /// </summary>
        private void UpdateDayViewResourceLayout()
        {
            if ((Width <= 0 || Height <= 0) || resourceHeaderLayout == null)
            {
                return;
            }

            resourceHeaderLayout.InvalidateArrange();
            resourceHeaderLayout.InvalidateLayoutDrawable();
        }
    }
}
#endregion
