namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents the settings of the day header of the agenda view.
    /// </summary>
    public class SchedulerDayHeaderSettings : Element
    {
        #region Bindable Properties

        /// <summary>
        /// Identifies the <see cref="Width"/> bindable property.
        /// </summary>
        public static readonly BindableProperty WidthProperty =
            BindableProperty.Create(nameof(Width), typeof(double), typeof(SchedulerDayHeaderSettings), -1d);

        /// <summary>
        /// Identifies the <see cref="Background"/> bindable property.
        /// </summary>
        public static readonly BindableProperty BackgroundProperty =
            BindableProperty.Create(nameof(Background), typeof(Brush), typeof(SchedulerDayHeaderSettings), null, defaultValueCreator: (bindable) => Brush.Transparent);

        /// <summary>
        /// Identifies the <see cref="DayFormat"/> bindable property.
        /// </summary>
        public static readonly BindableProperty DayFormatProperty =
            BindableProperty.Create(nameof(DayFormat), typeof(string), typeof(SchedulerDayHeaderSettings), string.Empty);

        /// <summary>
        /// Identifies the <see cref="DayTextStyle"/> bindable property.
        /// </summary>
        public static readonly BindableProperty DayTextStyleProperty =
            BindableProperty.Create(nameof(DayTextStyle), typeof(SchedulerTextStyle), typeof(SchedulerDayHeaderSettings), null, defaultValueCreator: (bindable) => new SchedulerTextStyle { TextColor = Color.FromArgb("#49454F"), FontSize = 12 });

        /// <summary>
        /// Identifies the <see cref="DateTextStyle"/> bindable property.
        /// </summary>
        public static readonly BindableProperty DateTextStyleProperty =
            BindableProperty.Create(nameof(DateTextStyle), typeof(SchedulerTextStyle), typeof(SchedulerDayHeaderSettings), null, defaultValueCreator: (bindable) => new SchedulerTextStyle { TextColor = Color.FromArgb("#1C1B1F"), FontSize = 20 });

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the width of the day header; -1 gives the view's own width.
        /// </summary>
        public double Width
        {
            // -1 is a marker, not a size. Any other value, including 0, is taken as a width, and
            // no check rejects other negative values.
            get { return (double)this.GetValue(WidthProperty); }
            set { this.SetValue(WidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background of the day header.
        /// </summary>
        public Brush Background
        {
            // The transparent brush is made per instance by the creator, so the getter returns
            // null only if null is set explicitly.
            get { return (Brush)this.GetValue(BackgroundProperty); }
            set { this.SetValue(BackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the format of the day name.
        /// </summary>
        public string DayFormat
        {
            get { return (string)this.GetValue(DayFormatProperty); }
            set { this.SetValue(DayFormatProperty, value); }
        }

        /// <summary>
        /// Gets or sets the look of the day name.
        /// </summary>
        public SchedulerTextStyle DayTextStyle
        {
            // Each settings instance gets its own text style, size 12, from the creator. Editing
            // it on one agenda view leaves the others alone. Unlike the header view, this class
            // does not give the style a Parent.
            get { return (SchedulerTextStyle)this.GetValue(DayTextStyleProperty); }
            set { this.SetValue(DayTextStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the look of the date.
        /// </summary>
        public SchedulerTextStyle DateTextStyle
        {
            // This defaults to size 20, against 12 for the day name, so the date is the larger of
            // the two texts. It is also made per instance.
            get { return (SchedulerTextStyle)this.GetValue(DateTextStyleProperty); }
            set { this.SetValue(DateTextStyleProperty, value); }
        }

        #endregion
    }
}
