namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents the settings of the week header of the agenda view.
    /// </summary>
    public class SchedulerWeekHeaderSettings : Element
    {
        #region Bindable Properties

        /// <summary>
        /// Identifies the <see cref="Background"/> bindable property.
        /// </summary>
        public static readonly BindableProperty BackgroundProperty =
            BindableProperty.Create(nameof(Background), typeof(Brush), typeof(SchedulerWeekHeaderSettings), null, defaultValueCreator: (bindable) => Brush.Transparent);

        /// <summary>
        /// Identifies the <see cref="TextStyle"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TextStyleProperty =
            BindableProperty.Create(nameof(TextStyle), typeof(SchedulerTextStyle), typeof(SchedulerWeekHeaderSettings), null, defaultValueCreator: (bindable) => new SchedulerTextStyle { TextColor = Color.FromArgb("#49454F"), FontSize = 14 });

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the background of the week header.
        /// </summary>
        public Brush Background
        {
            // The background is transparent by default, so whatever lies behind the week header
            // shows through. The brush is made per settings object.
            get { return (Brush)this.GetValue(BackgroundProperty); }
            set { this.SetValue(BackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the look of the week header's text.
        /// </summary>
        public SchedulerTextStyle TextStyle
        {
            // The default text style of 14 point is created per settings object, so two settings
            // objects never share it.
            get { return (SchedulerTextStyle)this.GetValue(TextStyleProperty); }
            set { this.SetValue(TextStyleProperty, value); }
        }

        #endregion
    }
}
