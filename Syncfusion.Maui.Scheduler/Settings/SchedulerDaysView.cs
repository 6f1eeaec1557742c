namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents the settings of the Day, Week and WorkWeek views.
    /// </summary>
    public class SchedulerDaysView : SchedulerTimeSlotView
    {
        #region Bindable Properties

        /// <summary>
        /// Identifies the <see cref="TimeRulerWidth"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TimeRulerWidthProperty =
            BindableProperty.Create(nameof(TimeRulerWidth), typeof(double), typeof(SchedulerDaysView), 50d);

        /// <summary>
        /// Identifies the <see cref="TimeIntervalHeight"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TimeIntervalHeightProperty =
            BindableProperty.Create(nameof(TimeIntervalHeight), typeof(double), typeof(SchedulerDaysView), 50d);

        /// <summary>
        /// Identifies the <see cref="NumberOfVisibleDays"/> bindable property.
        /// </summary>
        public static readonly BindableProperty NumberOfVisibleDaysProperty =
            BindableProperty.Create(nameof(NumberOfVisibleDays), typeof(int), typeof(SchedulerDaysView), -1);

        /// <summary>
        /// Identifies the <see cref="ViewHeaderSettings"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ViewHeaderSettingsProperty =
            BindableProperty.Create(nameof(ViewHeaderSettings), typeof(SchedulerViewHeaderSettings), typeof(SchedulerDaysView), null, defaultValueCreator: (bindable) => new SchedulerViewHeaderSettings());

        /// <summary>
        /// Identifies the <see cref="TimeRegionTemplate"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TimeRegionTemplateProperty =
            BindableProperty.Create(nameof(TimeRegionTemplate), typeof(DataTemplate), typeof(SchedulerDaysView), null);

        /// <summary>
        /// Identifies the <see cref="AppointmentTemplate"/> bindable property.
        /// </summary>
        public static readonly BindableProperty AppointmentTemplateProperty =
            BindableProperty.Create(nameof(AppointmentTemplate), typeof(DataTemplate), typeof(SchedulerDaysView), null);

        /// <summary>
        /// Identifies the <see cref="ShowCurrentTimeIndicator"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ShowCurrentTimeIndicatorProperty =
            BindableProperty.Create(nameof(ShowCurrentTimeIndicator), typeof(bool), typeof(SchedulerDaysView), true);

        /// <summary>
        /// Identifies the <see cref="NonWorkingDays"/> bindable property.
        /// </summary>
        public static readonly BindableProperty NonWorkingDaysProperty =
            BindableProperty.Create(nameof(NonWorkingDays), typeof(SchedulerWeekDays), typeof(SchedulerDaysView), SchedulerWeekDays.Saturday | SchedulerWeekDays.Sunday);

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the width of the time ruler.
        /// </summary>
        public double TimeRulerWidth
        {
            // Defaults to 50. No validation callback is registered, so any double is stored.
            get { return (double)this.GetValue(TimeRulerWidthProperty); }
            set { this.SetValue(TimeRulerWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the height of a time slot; -1 fits every slot of the day into the view.
        /// </summary>
        public double TimeIntervalHeight
        {
            // The default is 50, not -1. The fit-to-view mode applies only when -1 is set
            // explicitly. Other values are taken as a fixed slot height.
            get { return (double)this.GetValue(TimeIntervalHeightProperty); }
            set { this.SetValue(TimeIntervalHeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets the number of days shown; -1 shows the view's own number (1 in Day, 7 in Week, the working days in WorkWeek).
        /// </summary>
        public int NumberOfVisibleDays
        {
            // -1 is a marker for the view's own count. With the default NonWorkingDays of Saturday
            // and Sunday, WorkWeek's own count is 7 - 2 = 5 days.
            get { return (int)this.GetValue(NumberOfVisibleDaysProperty); }
            set { this.SetValue(NumberOfVisibleDaysProperty, value); }
        }

        /// <summary>
        /// Gets or sets the settings of the view header (the row of dates).
        /// </summary>
        public SchedulerViewHeaderSettings ViewHeaderSettings
        {
            // The creator gives each days view its own header settings, so they are not shared
            // between views. No Parent is assigned to them here.
            get { return (SchedulerViewHeaderSettings)this.GetValue(ViewHeaderSettingsProperty); }
            set { this.SetValue(ViewHeaderSettingsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the template that shows a special time region instead of its drawing.
        /// </summary>
        public DataTemplate? TimeRegionTemplate
        {
            // Null by default, which means time regions are drawn rather than templated.
            get { return (DataTemplate?)this.GetValue(TimeRegionTemplateProperty); }
            set { this.SetValue(TimeRegionTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the template that shows an appointment instead of its drawing.
        /// </summary>
        public DataTemplate? AppointmentTemplate
        {
            // Null by default, which means appointments are drawn rather than templated.
            get { return (DataTemplate?)this.GetValue(AppointmentTemplateProperty); }
            set { this.SetValue(AppointmentTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a line marks the current time on today.
        /// </summary>
        public bool ShowCurrentTimeIndicator
        {
            // Defaults to true, so the indicator shows unless it is turned off.
            get { return (bool)this.GetValue(ShowCurrentTimeIndicatorProperty); }
            set { this.SetValue(ShowCurrentTimeIndicatorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the days that the WorkWeek view leaves out.
        /// </summary>
        public SchedulerWeekDays NonWorkingDays
        {
            // SchedulerWeekDays is combined with |, so several days can be left out at once. The
            // default leaves out two days, which gives the five-day WorkWeek.
            get { return (SchedulerWeekDays)this.GetValue(NonWorkingDaysProperty); }
            set { this.SetValue(NonWorkingDaysProperty, value); }
        }

        #endregion
    }
}
