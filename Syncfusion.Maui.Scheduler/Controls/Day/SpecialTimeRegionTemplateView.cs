using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Hosts the time region templates over the whole width of the resource columns while they are wider than the view port (the day view hosts them otherwise):
    /// a template view for each region and each of its resources, in that resource's column of the region's date, scrolled with the columns.
    /// </summary>
    internal class SpecialTimeRegionTemplateView : SfView
    {
        #region Fields

        /// <summary>
        /// The scheduler's view information.
        /// </summary>
        private readonly ISchedulerViewInfo schedulerViewInfo;

        /// <summary>
        /// The template views, with the region of one resource each that they show.
        /// </summary>
        private readonly Dictionary<View, SchedulerTimeRegion> timeRegionViews = new Dictionary<View, SchedulerTimeRegion>();

        /// <summary>
        /// The visible dates.
        /// </summary>
        private List<DateTime>? visibleDates;

        /// <summary>
        /// The number of time slots of a day.
        /// </summary>
        private int timeSlotCount;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SpecialTimeRegionTemplateView"/> class.
        /// </summary>
        /// <param name="visibleDates">The visible dates.</param>
        /// <param name="disabledDates">The disabled dates (the day view draws them).</param>
        /// <param name="schedulerViewInfo">The scheduler's view information.</param>
        /// <param name="timeSlotCount">The number of time slots of a day.</param>
        internal SpecialTimeRegionTemplateView(List<DateTime> visibleDates, List<DateTime>? disabledDates, ISchedulerViewInfo schedulerViewInfo, int timeSlotCount)
        {
            this.visibleDates = visibleDates;
            this.schedulerViewInfo = schedulerViewInfo;
            this.timeSlotCount = timeSlotCount;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Makes a template view for each visible region and each of its resources.
        /// </summary>
        internal void UpdateVisibleTimeRegions(List<SchedulerTimeRegion>? visibleTimeRegions)
        {
            // Each call replaces the whole set of template views, so regions from an earlier call
            // never linger.
            this.RemoveTimeRegionTemplateViews();
            DataTemplate? template = this.schedulerViewInfo.DaysView.TimeRegionTemplate;
            // Without a template no views are made. A null list of resource regions also leaves
            // the loop empty.
            foreach (SchedulerTimeRegion timeRegion in (template == null ? null : TimeRegionHelper.GetTemplateResourceTimeRegions(visibleTimeRegions, true, this.schedulerViewInfo.SchedulerResources)) ?? new List<SchedulerTimeRegion>())
            {
                // The template is non-null here, since a null template yields an empty loop.
                View view = SchedulerViewHelper.CreateTemplateView(template!, timeRegion, this.schedulerViewInfo.IsRTLLayout);
                // Each view keyed to its region lets ArrangeContent place it without searching.
                this.timeRegionViews[view] = timeRegion;
                this.Add(view);
            }
        }

        /// <summary>
        /// Updates the visible dates.
        /// </summary>
        internal void UpdateVisibleDatesChange(List<DateTime>? visibleDates, bool isCurrentView)
        {
            this.visibleDates = visibleDates;
            // The views are not rebuilt; only re-measured, so each template moves to its date's
            // column among the new dates.
            this.InvalidateMeasure();
        }

        /// <summary>
        /// Receives the disabled dates; the day view below draws them.
        /// </summary>
        internal void UpdateDisabledDatesChange(List<DateTime>? disabledDates)
        {
        }

        /// <summary>
        /// Updates the number of time slots of a day.
        /// </summary>
        internal void UpdateTimeSlotCount(int timeSlotCount)
        {
            this.timeSlotCount = timeSlotCount;
            this.InvalidateMeasure();
        }

        /// <summary>
        /// Measures and places the templates again.
        /// </summary>
        internal void InvalidateTemplateMeasure()
        {
            this.InvalidateMeasure();
        }

        /// <summary>
        /// Removes the template views.
        /// </summary>
        internal void RemoveTimeRegionTemplateViews()
        {
            // The views leave the layout first, and the dictionary is cleared only after the loop,
            // because clearing it inside would break the enumeration.
            foreach (View view in this.timeRegionViews.Keys)
            {
                this.Remove(view);
            }

            this.timeRegionViews.Clear();
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Places each template view over its resource's column (the templates are measured as the view's children are).
        /// </summary>
        protected override Size ArrangeContent(Rect bounds)
        {
            foreach (KeyValuePair<View, SchedulerTimeRegion> pair in this.timeRegionViews)
            {
                // The region rectangle is derived from the arranged size, so a width or height
                // change moves every template.
                pair.Key.Arrange(this.GetTimeRegionRect(pair.Value, bounds.Width, bounds.Height));
            }

            return bounds.Size;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Gets the rectangle of a region of one resource, over the whole width of the columns: in that resource's column of the region's date, left to right.
        /// </summary>
        private Rect GetTimeRegionRect(SchedulerTimeRegion timeRegion, double width, double height)
        {
            // The date is matched by day only. A region whose date is not visible gets -1.
            int dateIndex = this.visibleDates?.FindIndex(date => date.Date == timeRegion.ActualStartTime.Date) ?? -1;
            // Only the first resource id is used, since each region here holds one resource.
            int resourceIndex = ResourceViewHelper.GetResourceIndex(this.schedulerViewInfo.SchedulerResources, timeRegion.ResourceIds![0]);
            if (dateIndex < 0 || resourceIndex < 0)
            {
                // A region outside the visible dates or resources is arranged at zero size, which
                // hides its template.
                return Rect.Zero;
            }

            int datesCount = this.visibleDates!.Count;
            int resourceCount = this.schedulerViewInfo.SchedulerResources.Count;
            int columnCount = datesCount * resourceCount;
            // For example, 3 dates with 4 resources give 12 columns; a width of 1200 gives cells
            // 100 wide.
            float cellWidth = (float)(width / columnCount);
            float slotHeight = SchedulerViewHelper.GetTimeIntervalSize(this.schedulerViewInfo.DaysView.TimeIntervalHeight, this.schedulerViewInfo.View, height, this.timeSlotCount);
            // The index of the column that holds this resource on this date, among all columns.
            int column = SchedulerViewHelper.GetHorizontalResourceDateIndex(this.schedulerViewInfo, dateIndex, datesCount, resourceCount, resourceIndex);

            // The rectangle is left to right: the view's children are mirrored right to left as they are arranged.
            TimeRegionHelper.GetDayTimeRegionStartXPosition(this.schedulerViewInfo.DaysView, slotHeight, cellWidth, false, 0, timeRegion, out float top, out float bottom, column, columnCount, out float left);
            // The height is clamped at zero when bottom lies above top.
            return new Rect(left, top, cellWidth, Math.Max(0, bottom - top));
        }

        #endregion
    }
}
