namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents the settings of the Month view.
    /// </summary>
    public class SchedulerMonthView : Element
    {
        #region Bindable Properties

        /// <summary>
        /// Identifies the <see cref="NavigationDirection"/> bindable property.
        /// </summary>
        public static readonly BindableProperty NavigationDirectionProperty =
            BindableProperty.Create(nameof(NavigationDirection), typeof(SchedulerMonthNavigationDirection), typeof(SchedulerMonthView), SchedulerMonthNavigationDirection.Horizontal);

        /// <summary>
        /// Identifies the <see cref="ViewHeaderSettings"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ViewHeaderSettingsProperty =
            BindableProperty.Create(nameof(ViewHeaderSettings), typeof(SchedulerViewHeaderSettings), typeof(SchedulerMonthView), null, defaultValueCreator: (bindable) => new SchedulerViewHeaderSettings());

        /// <summary>
        /// Identifies the <see cref="NumberOfVisibleWeeks"/> bindable property.
        /// </summary>
        public static readonly BindableProperty NumberOfVisibleWeeksProperty =
            BindableProperty.Create(nameof(NumberOfVisibleWeeks), typeof(int), typeof(SchedulerMonthView), 6);

        /// <summary>
        /// Identifies the <see cref="ShowLeadingAndTrailingDates"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ShowLeadingAndTrailingDatesProperty =
            BindableProperty.Create(nameof(ShowLeadingAndTrailingDates), typeof(bool), typeof(SchedulerMonthView), true);

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the direction in which the month view moves to the next or previous month.
        /// </summary>
        public SchedulerMonthNavigationDirection NavigationDirection
        {
            get { return (SchedulerMonthNavigationDirection)this.GetValue(NavigationDirectionProperty); }
            set { this.SetValue(NavigationDirectionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the settings of the view header (the row of week days).
        /// </summary>
        public SchedulerViewHeaderSettings ViewHeaderSettings
        {
            get { return (SchedulerViewHeaderSettings)this.GetValue(ViewHeaderSettingsProperty); }
            set { this.SetValue(ViewHeaderSettingsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the number of weeks shown.
        /// </summary>
        public int NumberOfVisibleWeeks
        {
            get { return (int)this.GetValue(NumberOfVisibleWeeksProperty); }
            set { this.SetValue(NumberOfVisibleWeeksProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the dates of the previous and next months show.
        /// </summary>
        public bool ShowLeadingAndTrailingDates
        {
            get { return (bool)this.GetValue(ShowLeadingAndTrailingDatesProperty); }
            set { this.SetValue(ShowLeadingAndTrailingDatesProperty, value); }
        }

        #endregion
    }
}
