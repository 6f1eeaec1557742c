namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents the look of the week number.
    /// </summary>
    public class SchedulerWeekNumberStyle : Element
    {
        #region Bindable Properties

        /// <summary>
        /// Identifies the <see cref="Background"/> bindable property.
        /// </summary>
        public static readonly BindableProperty BackgroundProperty =
            BindableProperty.Create(nameof(Background), typeof(Brush), typeof(SchedulerWeekNumberStyle), null, defaultValueCreator: (bindable) => new SolidColorBrush(Color.FromArgb("#F3EDF7")));

        /// <summary>
        /// Identifies the <see cref="TextStyle"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TextStyleProperty =
            BindableProperty.Create(nameof(TextStyle), typeof(SchedulerTextStyle), typeof(SchedulerWeekNumberStyle), null, defaultValueCreator: (bindable) => new SchedulerTextStyle { TextColor = Color.FromArgb("#1C1B1F"), FontSize = 14 });

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the background of the week number.
        /// </summary>
        public Brush Background
        {
            // The default brush is created per style object, so changing one default brush leaves
            // every other week number style unchanged.
            get { return (Brush)this.GetValue(BackgroundProperty); }
            set { this.SetValue(BackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the look of the week number's text.
        /// </summary>
        public SchedulerTextStyle TextStyle
        {
            // The default text is 14 point and is also created per style object. A style set here
            // is held as given, not copied.
            get { return (SchedulerTextStyle)this.GetValue(TextStyleProperty); }
            set { this.SetValue(TextStyleProperty, value); }
        }

        #endregion
    }
}
