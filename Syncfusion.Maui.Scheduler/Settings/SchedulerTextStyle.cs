using Syncfusion.Maui.Graphics.Internals;

namespace Syncfusion.Maui.Scheduler
{
    /// <summary>
    /// Represents the look of a text that the scheduler draws: colour, size and font.
    /// </summary>
    public class SchedulerTextStyle : Element, ITextElement
    {
        #region Bindable Properties

        /// <summary>
        /// Identifies the <see cref="TextColor"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(SchedulerTextStyle), Colors.Black);

        /// <summary>
        /// Identifies the <see cref="FontSize"/> bindable property.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(SchedulerTextStyle), -1d);

        /// <summary>
        /// Identifies the <see cref="FontAttributes"/> bindable property.
        /// </summary>
        public static readonly BindableProperty FontAttributesProperty =
            BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(SchedulerTextStyle), FontAttributes.None);

        /// <summary>
        /// Identifies the <see cref="FontFamily"/> bindable property.
        /// </summary>
        public static readonly BindableProperty FontFamilyProperty =
            BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(SchedulerTextStyle), string.Empty);

        /// <summary>
        /// Identifies the <see cref="FontAutoScalingEnabled"/> bindable property.
        /// </summary>
        public static readonly BindableProperty FontAutoScalingEnabledProperty =
            BindableProperty.Create(nameof(FontAutoScalingEnabled), typeof(bool), typeof(SchedulerTextStyle), false);

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the colour of the text.
        /// </summary>
        public Color TextColor
        {
            // SetValue checks the value against the type given to Create, so this cast matches
            // what was stored. The default is black.
            get { return (Color)this.GetValue(TextColorProperty); }
            set { this.SetValue(TextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the size of the text; -1 draws it at the size the view gives.
        /// </summary>
        public double FontSize
        {
            // The default of -1 is only a marker. Nothing here checks or clamps the size, so 0 or
            // other negative values are stored as given.
            get { return (double)this.GetValue(FontSizeProperty); }
            set { this.SetValue(FontSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the text is bold or italic.
        /// </summary>
        public FontAttributes FontAttributes
        {
            // FontAttributes is a flags enum, so Bold and Italic can be set together. None leaves
            // the text upright and at regular weight.
            get { return (FontAttributes)this.GetValue(FontAttributesProperty); }
            set { this.SetValue(FontAttributesProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font family of the text.
        /// </summary>
        public string FontFamily
        {
            // The default is an empty string rather than null, so readers of FontFamily get a
            // string unless null is set on purpose.
            get { return (string)this.GetValue(FontFamilyProperty); }
            set { this.SetValue(FontFamilyProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the text follows the system's font scaling.
        /// </summary>
        public bool FontAutoScalingEnabled
        {
            // This is off by default, so the text keeps its set size whatever the system's font
            // scale is until it is turned on.
            get { return (bool)this.GetValue(FontAutoScalingEnabledProperty); }
            set { this.SetValue(FontAutoScalingEnabledProperty, value); }
        }

        #endregion
    }
}
