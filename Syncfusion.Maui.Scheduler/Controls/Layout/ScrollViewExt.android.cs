/*
 * Android scroll view that hands its base class the paired horizontal and vertical ScrollView
 * instances it was given, and reports whether an appointment drag is in progress by passing
 * SchedulerInfo's drag-and-drop controller to AppointmentsViewHelper. Manipulation-state changes
 * go to the platform handler.
 */
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.Scheduler
{
    internal class ScrollViewExt : SchedulerScrollViewExt
    {
        internal ScrollView? HoriozontalScrollView
        { 
            get; 
            set; 

        }

        internal ScrollView? VerticalScrollView 
        { 
            get; 
            set; 
        }

        internal ISchedulerViewInfo? SchedulerInfo
        {
            get;
            set;
        }

        internal override ScrollView? HoriozontalPartnerScrollView()
        {
            return HoriozontalScrollView;
        }

        internal override ScrollView? VerticalPartnerScrollView()
        {
            return VerticalScrollView;
        }

        internal override bool GetIsInDragging()
        {
            return AppointmentsViewHelper.IsAppointmentDragging(SchedulerInfo?.DragAndDropController);
        }

        /// <summary>
        /// Does nothing until a SchedulerScrollViewHandler is attached as Handler, so calls made
        /// before then are dropped, not queued.
        /// </summary>
        internal void SetManipulationState(bool canManipulateAll) 
        {
            if (Handler is SchedulerScrollViewHandler handler)
            {
                handler.SetManipulationState(canManipulateAll);
            }
        }

        public ScrollViewExt()
        {

        }
    }
}
