using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Hosts the time region templates over the whole width of the resource columns while they are wider than the view port.
    /// The resource columns come with the resource view; until then no template shows here (the day view hosts them).
    /// </summary>
    internal class SpecialTimeRegionTemplateView : SfView
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SpecialTimeRegionTemplateView"/> class.
        /// </summary>
        /// <param name="visibleDates">The visible dates.</param>
        /// <param name="disabledDates">The disabled dates.</param>
        /// <param name="schedulerViewInfo">The scheduler's view information.</param>
        /// <param name="timeSlotCount">The number of time slots of a day.</param>
        internal SpecialTimeRegionTemplateView(List<DateTime> visibleDates, List<DateTime>? disabledDates, ISchedulerViewInfo schedulerViewInfo, int timeSlotCount)
        {
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Receives the visible special time regions.
        /// </summary>
        internal void UpdateVisibleTimeRegions(List<SchedulerTimeRegion>? visibleTimeRegions)
        {
        }

        /// <summary>
        /// Receives the visible dates.
        /// </summary>
        internal void UpdateVisibleDatesChange(List<DateTime>? visibleDates, bool isCurrentView)
        {
        }

        /// <summary>
        /// Receives the disabled dates.
        /// </summary>
        internal void UpdateDisabledDatesChange(List<DateTime>? disabledDates)
        {
        }

        /// <summary>
        /// Receives the number of time slots of a day.
        /// </summary>
        internal void UpdateTimeSlotCount(int timeSlotCount)
        {
        }

        /// <summary>
        /// Measures the templates again.
        /// </summary>
        internal void InvalidateTemplateMeasure()
        {
        }

        /// <summary>
        /// Removes the template views.
        /// </summary>
        internal void RemoveTimeRegionTemplateViews()
        {
        }

        #endregion
    }
}
