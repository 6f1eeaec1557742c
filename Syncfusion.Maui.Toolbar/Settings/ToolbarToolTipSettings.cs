namespace Syncfusion.Maui.Toolbar
{
    /// <summary>
    /// Represents the look of the tooltips of a toolbar: the items' tooltips and the back icon's tooltip.
    /// </summary>
    public class ToolbarToolTipSettings : Element
    {
        #region Bindable Properties

        /// <summary>
        /// Identifies the <see cref="Background"/> bindable property.
        /// </summary>
        public static readonly BindableProperty BackgroundProperty =
            BindableProperty.Create(nameof(Background), typeof(Brush), typeof(ToolbarToolTipSettings), null, defaultValueCreator: bindable => new SolidColorBrush(Color.FromArgb("#313033")));

        /// <summary>
        /// Identifies the <see cref="TextStyle"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TextStyleProperty =
            BindableProperty.Create(nameof(TextStyle), typeof(ToolbarTextStyle), typeof(ToolbarToolTipSettings), null, defaultValueCreator: bindable => new ToolbarTextStyle { TextColor = Color.FromArgb("#F4EFF4"), FontSize = 14 });

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the background of the tooltip.
        /// </summary>
        public Brush Background
        {
            // The default brush is created per settings instance by defaultValueCreator.
            get { return (Brush)this.GetValue(BackgroundProperty); }
            set { this.SetValue(BackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the look of the tooltip's text.
        /// </summary>
        public ToolbarTextStyle TextStyle
        {
            // The default style is built per settings instance, so changing one settings object's
            // text style never changes another's.
            get { return (ToolbarTextStyle)this.GetValue(TextStyleProperty); }
            set { this.SetValue(TextStyleProperty, value); }
        }

        #endregion
    }
}
