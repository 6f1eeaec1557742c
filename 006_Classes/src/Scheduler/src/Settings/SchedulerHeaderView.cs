namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents the settings of the header bar above the view.
    /// </summary>
    public class SchedulerHeaderView : Element
    {
        #region Bindable Properties

        /// <summary>
        /// Identifies the <see cref="Background"/> bindable property.
        /// </summary>
        public static readonly BindableProperty BackgroundProperty =
            BindableProperty.Create(nameof(Background), typeof(Brush), typeof(SchedulerHeaderView), null, defaultValueCreator: (bindable) => Brush.Transparent);

        /// <summary>
        /// Identifies the <see cref="TextStyle"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TextStyleProperty =
            BindableProperty.Create(nameof(TextStyle), typeof(SchedulerTextStyle), typeof(SchedulerHeaderView), null, defaultValueCreator: (bindable) => new SchedulerTextStyle { TextColor = Color.FromArgb("#1C1B1F"), FontSize = 15 });

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the background of the header.
        /// </summary>
        public Brush Background
        {
            get { return (Brush)this.GetValue(BackgroundProperty); }
            set { this.SetValue(BackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the look of the header's text.
        /// </summary>
        public SchedulerTextStyle TextStyle
        {
            get { return (SchedulerTextStyle)this.GetValue(TextStyleProperty); }
            set { this.SetValue(TextStyleProperty, value); }
        }

        #endregion
    }
}
