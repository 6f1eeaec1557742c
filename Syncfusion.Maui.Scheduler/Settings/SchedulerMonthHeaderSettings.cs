namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents the settings of the month header of the agenda view.
    /// </summary>
    public class SchedulerMonthHeaderSettings : Element
    {
        #region Bindable Properties

        /// <summary>
        /// Identifies the <see cref="Background"/> bindable property.
        /// </summary>
        public static readonly BindableProperty BackgroundProperty =
            BindableProperty.Create(nameof(Background), typeof(Brush), typeof(SchedulerMonthHeaderSettings), null, defaultValueCreator: (bindable) => Brush.Transparent);

        /// <summary>
        /// Identifies the <see cref="TextStyle"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TextStyleProperty =
            BindableProperty.Create(nameof(TextStyle), typeof(SchedulerTextStyle), typeof(SchedulerMonthHeaderSettings), null, defaultValueCreator: (bindable) => new SchedulerTextStyle { TextColor = Color.FromArgb("#1C1B1F"), FontSize = 20 });

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the background of the month header.
        /// </summary>
        public Brush Background
        {
            // Transparent and created per instance by the creator.
            get { return (Brush)this.GetValue(BackgroundProperty); }
            set { this.SetValue(BackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the look of the month header's text.
        /// </summary>
        public SchedulerTextStyle TextStyle
        {
            // Defaults to size 20, made per instance. No change callback is registered and no
            // Parent is assigned, unlike the header view's text style.
            get { return (SchedulerTextStyle)this.GetValue(TextStyleProperty); }
            set { this.SetValue(TextStyleProperty, value); }
        }

        #endregion
    }
}
