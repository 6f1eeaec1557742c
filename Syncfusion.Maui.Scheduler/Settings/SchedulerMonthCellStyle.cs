using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents the look of the month cells.
    /// </summary>
    public class SchedulerMonthCellStyle : Element, IThemeElement
    {
        #region Bindable Properties

        /// <summary>
        /// Identifies the <see cref="Background"/> bindable property.
        /// </summary>
        public static readonly BindableProperty BackgroundProperty =
            BindableProperty.Create(nameof(Background), typeof(Brush), typeof(SchedulerMonthCellStyle), null, defaultValueCreator: (bindable) => Brush.Transparent);

        /// <summary>
        /// Identifies the <see cref="TodayBackground"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TodayBackgroundProperty =
            BindableProperty.Create(nameof(TodayBackground), typeof(Brush), typeof(SchedulerMonthCellStyle), null, defaultValueCreator: (bindable) => Brush.Transparent);

        /// <summary>
        /// Identifies the <see cref="LeadingMonthBackground"/> bindable property.
        /// </summary>
        public static readonly BindableProperty LeadingMonthBackgroundProperty =
            BindableProperty.Create(nameof(LeadingMonthBackground), typeof(Brush), typeof(SchedulerMonthCellStyle), null, defaultValueCreator: (bindable) => Brush.Transparent);

        /// <summary>
        /// Identifies the <see cref="TrailingMonthBackground"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TrailingMonthBackgroundProperty =
            BindableProperty.Create(nameof(TrailingMonthBackground), typeof(Brush), typeof(SchedulerMonthCellStyle), null, defaultValueCreator: (bindable) => Brush.Transparent);

        /// <summary>
        /// Identifies the <see cref="TextStyle"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TextStyleProperty =
            BindableProperty.Create(nameof(TextStyle), typeof(SchedulerTextStyle), typeof(SchedulerMonthCellStyle), null, propertyChanged: OnTextStyleChanged, defaultValueCreator: (bindable) => new SchedulerTextStyle());

        /// <summary>
        /// Identifies the <see cref="LeadingMonthTextStyle"/> bindable property.
        /// </summary>
        public static readonly BindableProperty LeadingMonthTextStyleProperty =
            BindableProperty.Create(nameof(LeadingMonthTextStyle), typeof(SchedulerTextStyle), typeof(SchedulerMonthCellStyle), null, propertyChanged: OnTextStyleChanged, defaultValueCreator: (bindable) => new SchedulerTextStyle());

        /// <summary>
        /// Identifies the <see cref="TrailingMonthTextStyle"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TrailingMonthTextStyleProperty =
            BindableProperty.Create(nameof(TrailingMonthTextStyle), typeof(SchedulerTextStyle), typeof(SchedulerMonthCellStyle), null, propertyChanged: OnTextStyleChanged, defaultValueCreator: (bindable) => new SchedulerTextStyle());

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SchedulerMonthCellStyle"/> class, which takes its style from the scheduler's theme.
        /// </summary>
        public SchedulerMonthCellStyle()
        {
            // Theme resources are loaded before the three text styles are parented, so their
            // resources resolve through this element.
            ThemeElement.InitializeThemeResources(this, "SfSchedulerTheme");
            // None of the three default styles raises OnTextStyleChanged, since creator values
            // fire no change callback. Each property is read here to create its instance and is
            // parented by hand.
            this.TextStyle.Parent = this;
            this.LeadingMonthTextStyle.Parent = this;
            this.TrailingMonthTextStyle.Parent = this;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the background of the cells of the current month.
        /// </summary>
        public Brush Background
        {
            // Transparent and created per instance. The getter returns null only after null is set
            // explicitly.
            get { return (Brush)this.GetValue(BackgroundProperty); }
            set { this.SetValue(BackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background of today's cell.
        /// </summary>
        public Brush TodayBackground
        {
            // This is a separate brush from Background and is also transparent by default.
            get { return (Brush)this.GetValue(TodayBackgroundProperty); }
            set { this.SetValue(TodayBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background of the cells of the previous month.
        /// </summary>
        public Brush LeadingMonthBackground
        {
            // Also transparent by default, like the other cell backgrounds.
            get { return (Brush)this.GetValue(LeadingMonthBackgroundProperty); }
            set { this.SetValue(LeadingMonthBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background of the cells of the next month.
        /// </summary>
        public Brush TrailingMonthBackground
        {
            get { return (Brush)this.GetValue(TrailingMonthBackgroundProperty); }
            set { this.SetValue(TrailingMonthBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the look of the dates of the current month.
        /// </summary>
        public SchedulerTextStyle TextStyle
        {
            // Unlike the header styles, the creator sets no color or size here. The style's own
            // defaults and the theme resources reached through Parent decide its look.
            get { return (SchedulerTextStyle)this.GetValue(TextStyleProperty); }
            set { this.SetValue(TextStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the look of the dates of the previous month.
        /// </summary>
        public SchedulerTextStyle LeadingMonthTextStyle
        {
            // This shares OnTextStyleChanged with TextStyle, so a replacement style is parented
            // the same way.
            get { return (SchedulerTextStyle)this.GetValue(LeadingMonthTextStyleProperty); }
            set { this.SetValue(LeadingMonthTextStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the look of the dates of the next month.
        /// </summary>
        public SchedulerTextStyle TrailingMonthTextStyle
        {
            // This shares OnTextStyleChanged with TextStyle, so a replacement style is parented
            // the same way.
            get { return (SchedulerTextStyle)this.GetValue(TrailingMonthTextStyleProperty); }
            set { this.SetValue(TrailingMonthTextStyleProperty, value); }
        }

        #endregion

        #region Interface Implementation

        /// <inheritdoc/>
        void IThemeElement.OnControlThemeChanged(string oldTheme, string newTheme)
        {
        }

        /// <inheritdoc/>
        void IThemeElement.OnCommonThemeChanged(string oldTheme, string newTheme)
        {
        }

        #endregion

        #region Property Changed

        /// <summary>
        /// Parents a new text style to the cell style, so that its dynamic resources resolve again through the scheduler.
        /// </summary>
        private static void OnTextStyleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A null new value is skipped. The replaced style keeps its old Parent.
            if (newValue is Element textStyle)
            {
                // The cast always succeeds, because all three properties are registered on this
                // Element-derived class.
                textStyle.Parent = (Element)bindable;
            }
        }

        #endregion
    }
}
