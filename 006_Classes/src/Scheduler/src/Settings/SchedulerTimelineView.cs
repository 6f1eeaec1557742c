namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents the settings of the timeline views.
    /// </summary>
    public class SchedulerTimelineView : SchedulerTimeSlotView
    {
        #region Bindable Properties

        /// <summary>
        /// Identifies the <see cref="TimeIntervalWidth"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TimeIntervalWidthProperty =
            BindableProperty.Create(nameof(TimeIntervalWidth), typeof(double), typeof(SchedulerTimelineView), 50d);

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the width of a time slot; -1 fits every slot into the view.
        /// </summary>
        public double TimeIntervalWidth
        {
            get { return (double)this.GetValue(TimeIntervalWidthProperty); }
            set { this.SetValue(TimeIntervalWidthProperty, value); }
        }

        #endregion
    }
}
