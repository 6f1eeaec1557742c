using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents the settings of the header bar above the view; its style comes from the scheduler's theme.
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
            BindableProperty.Create(nameof(TextStyle), typeof(SchedulerTextStyle), typeof(SchedulerHeaderView), null, propertyChanged: OnTextStyleChanged, defaultValueCreator: (bindable) => new SchedulerTextStyle { TextColor = Color.FromArgb("#1C1B1F"), FontSize = 15 });

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SchedulerHeaderView"/> class.
        /// </summary>
        public SchedulerHeaderView()
        {
            // Loads the scheduler theme's resources for this element before the text style below
            // is parented to it.
            ThemeElement.InitializeThemeResources(this, "SfSchedulerTheme");
            // A value made by the default value creator does not raise propertyChanged, so
            // OnTextStyleChanged never parents it. Reading TextStyle here creates the default, and
            // it is parented by hand.
            this.TextStyle.Parent = this;
        }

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

        #region Private Methods

        /// <summary>
        /// Parents a new text style to the header settings, so that its dynamic resources resolve through them.
        /// </summary>
        private static void OnTextStyleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A null new value is skipped. The style being replaced keeps whatever Parent it had.
            if (newValue is Element textStyle)
            {
                // The cast always succeeds, because the property is registered on this
                // Element-derived class.
                textStyle.Parent = (Element)bindable;
            }
        }

        #endregion
    }
}
