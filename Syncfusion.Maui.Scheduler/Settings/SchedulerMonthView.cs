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

        /// <summary>
        /// Identifies the <see cref="AppointmentDisplayMode"/> bindable property.
        /// </summary>
        public static readonly BindableProperty AppointmentDisplayModeProperty =
            BindableProperty.Create(nameof(AppointmentDisplayMode), typeof(SchedulerMonthAppointmentDisplayMode), typeof(SchedulerMonthView), SchedulerMonthAppointmentDisplayMode.Text);

        /// <summary>
        /// Identifies the <see cref="AppointmentIndicatorCount"/> bindable property.
        /// </summary>
        public static readonly BindableProperty AppointmentIndicatorCountProperty =
            BindableProperty.Create(nameof(AppointmentIndicatorCount), typeof(int), typeof(SchedulerMonthView), 1);

        /// <summary>
        /// Identifies the <see cref="CellStyle"/> bindable property.
        /// </summary>
        public static readonly BindableProperty CellStyleProperty =
            BindableProperty.Create(nameof(CellStyle), typeof(SchedulerMonthCellStyle), typeof(SchedulerMonthView), null, propertyChanged: OnCellStyleChanged, defaultValueCreator: (bindable) => new SchedulerMonthCellStyle { Parent = (Element)bindable });

        /// <summary>
        /// Identifies the <see cref="CellTemplate"/> bindable property.
        /// </summary>
        public static readonly BindableProperty CellTemplateProperty =
            BindableProperty.Create(nameof(CellTemplate), typeof(DataTemplate), typeof(SchedulerMonthView), null);

        /// <summary>
        /// Identifies the <see cref="ViewHeaderTemplate"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ViewHeaderTemplateProperty =
            BindableProperty.Create(nameof(ViewHeaderTemplate), typeof(DataTemplate), typeof(SchedulerMonthView), null);

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the direction in which the month view moves to the next or previous month.
        /// </summary>
        public SchedulerMonthNavigationDirection NavigationDirection
        {
            // Defaults to Horizontal.
            get { return (SchedulerMonthNavigationDirection)this.GetValue(NavigationDirectionProperty); }
            set { this.SetValue(NavigationDirectionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the settings of the view header (the row of week days).
        /// </summary>
        public SchedulerViewHeaderSettings ViewHeaderSettings
        {
            // The creator gives each month view its own header settings, and no Parent is assigned
            // to them here.
            get { return (SchedulerViewHeaderSettings)this.GetValue(ViewHeaderSettingsProperty); }
            set { this.SetValue(ViewHeaderSettingsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the number of weeks shown.
        /// </summary>
        public int NumberOfVisibleWeeks
        {
            // Defaults to 6. A 31-day month that starts on the last day of a week needs 1 + 4 + 1
            // = 6 rows, so 6 weeks of 7 days, 42 cells, cover any month. No check bounds the
            // value.
            get { return (int)this.GetValue(NumberOfVisibleWeeksProperty); }
            set { this.SetValue(NumberOfVisibleWeeksProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the dates of the previous and next months show.
        /// </summary>
        public bool ShowLeadingAndTrailingDates
        {
            // Defaults to true.
            get { return (bool)this.GetValue(ShowLeadingAndTrailingDatesProperty); }
            set { this.SetValue(ShowLeadingAndTrailingDatesProperty, value); }
        }

        /// <summary>
        /// Gets or sets how the month cells show their appointments: as text, as indicators, or not at all.
        /// </summary>
        public SchedulerMonthAppointmentDisplayMode AppointmentDisplayMode
        {
            // Defaults to Text.
            get { return (SchedulerMonthAppointmentDisplayMode)this.GetValue(AppointmentDisplayModeProperty); }
            set { this.SetValue(AppointmentDisplayModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the most indicators a month cell shows in the indicator mode.
        /// </summary>
        public int AppointmentIndicatorCount
        {
            // Defaults to 1. Per the summary it is read only in the indicator mode. No check
            // bounds it.
            get { return (int)this.GetValue(AppointmentIndicatorCountProperty); }
            set { this.SetValue(AppointmentIndicatorCountProperty, value); }
        }

        /// <summary>
        /// Gets or sets the look of the month cells.
        /// </summary>
        public SchedulerMonthCellStyle CellStyle
        {
            // The default cell style is parented inside its creator, because creator values never
            // reach OnCellStyleChanged. The cell style parents its own text styles, so this chain
            // links them back to the month view.
            get { return (SchedulerMonthCellStyle)this.GetValue(CellStyleProperty); }
            set { this.SetValue(CellStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the template of the month cells; its binding context is the cell's date.
        /// </summary>
        public DataTemplate? CellTemplate
        {
            // Null by default, which means cells are drawn from CellStyle.
            get { return (DataTemplate?)this.GetValue(CellTemplateProperty); }
            set { this.SetValue(CellTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the template of the view header's days; its binding context is the date of the first week in the day's column.
        /// </summary>
        public DataTemplate? ViewHeaderTemplate
        {
            // Null by default, which means the view header is drawn from ViewHeaderSettings.
            get { return (DataTemplate?)this.GetValue(ViewHeaderTemplateProperty); }
            set { this.SetValue(ViewHeaderTemplateProperty, value); }
        }

        #endregion

        #region Property Changed

        /// <summary>
        /// Parents a new cell style to the settings, so that its dynamic resources resolve through the scheduler.
        /// </summary>
        private static void OnCellStyleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A null new value is skipped. The replaced cell style keeps its old Parent.
            if (newValue is Element cellStyle)
            {
                // The cast always succeeds, because the property is registered on this
                // Element-derived class.
                cellStyle.Parent = (Element)bindable;
            }
        }

        #endregion
    }
}
