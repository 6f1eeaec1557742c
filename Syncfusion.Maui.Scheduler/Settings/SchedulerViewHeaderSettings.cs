namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents the settings of the view header: the row of days and dates above the time slots.
    /// </summary>
    public class SchedulerViewHeaderSettings : Element
    {
        #region Bindable Properties

        /// <summary>
        /// Identifies the <see cref="Height"/> bindable property.
        /// </summary>
        public static readonly BindableProperty HeightProperty =
            BindableProperty.Create(nameof(Height), typeof(double), typeof(SchedulerViewHeaderSettings), -1d);

        /// <summary>
        /// Identifies the <see cref="Background"/> bindable property.
        /// </summary>
        public static readonly BindableProperty BackgroundProperty =
            BindableProperty.Create(nameof(Background), typeof(Brush), typeof(SchedulerViewHeaderSettings), null, defaultValueCreator: (bindable) => Brush.Transparent);

        /// <summary>
        /// Identifies the <see cref="DateTextStyle"/> bindable property.
        /// </summary>
        public static readonly BindableProperty DateTextStyleProperty =
            BindableProperty.Create(nameof(DateTextStyle), typeof(SchedulerTextStyle), typeof(SchedulerViewHeaderSettings), null, defaultValueCreator: (bindable) => new SchedulerTextStyle { TextColor = Color.FromArgb("#1C1B1F"), FontSize = 22 });

        /// <summary>
        /// Identifies the <see cref="DayTextStyle"/> bindable property.
        /// </summary>
        public static readonly BindableProperty DayTextStyleProperty =
            BindableProperty.Create(nameof(DayTextStyle), typeof(SchedulerTextStyle), typeof(SchedulerViewHeaderSettings), null, defaultValueCreator: (bindable) => new SchedulerTextStyle { TextColor = Color.FromArgb("#1C1B1F"), FontSize = 12 });

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the height of the view header; -1 gives the view's own height.
        /// </summary>
        public double Height
        {
            // -1 is a marker value. Nothing here checks the height, so other negative values are
            // stored as given.
            get { return (double)this.GetValue(HeightProperty); }
            set { this.SetValue(HeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background of the view header.
        /// </summary>
        public Brush Background
        {
            // The background is transparent by default, so whatever lies behind the header, such
            // as the scheduler's background, shows through.
            get { return (Brush)this.GetValue(BackgroundProperty); }
            set { this.SetValue(BackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the look of the dates.
        /// </summary>
        public SchedulerTextStyle DateTextStyle
        {
            // Dates default to 22 point and day names to 12 point in the same colour, so the two
            // differ by size only.
            get { return (SchedulerTextStyle)this.GetValue(DateTextStyleProperty); }
            set { this.SetValue(DateTextStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the look of the day names.
        /// </summary>
        public SchedulerTextStyle DayTextStyle
        {
            // Both styles are created per settings object by their default value creators, so
            // changing one header's default style leaves other headers unchanged.
            get { return (SchedulerTextStyle)this.GetValue(DayTextStyleProperty); }
            set { this.SetValue(DayTextStyleProperty, value); }
        }

        #endregion
    }
}
