using Syncfusion.Maui.Graphics.Internals;

namespace Syncfusion.Maui.Toolbar
{
    /// <summary>
    /// Represents the look of the text of a toolbar item.
    /// </summary>
    public class ToolbarTextStyle : Element, ITextElement
    {
        #region Bindable Properties

        /// <summary>
        /// Identifies the <see cref="TextColor"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(ToolbarTextStyle), null, defaultValueCreator: bindable => Color.FromArgb("#49454F"));

        /// <summary>
        /// Identifies the <see cref="FontSize"/> bindable property.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(ToolbarTextStyle), 14d);

        /// <summary>
        /// Identifies the <see cref="FontFamily"/> bindable property.
        /// </summary>
        public static readonly BindableProperty FontFamilyProperty =
            BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(ToolbarTextStyle), string.Empty);

        /// <summary>
        /// Identifies the <see cref="FontAttributes"/> bindable property.
        /// </summary>
        public static readonly BindableProperty FontAttributesProperty =
            BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(ToolbarTextStyle), FontAttributes.None);

        /// <summary>
        /// Identifies the <see cref="FontAutoScalingEnabled"/> bindable property.
        /// </summary>
        public static readonly BindableProperty FontAutoScalingEnabledProperty =
            BindableProperty.Create(nameof(FontAutoScalingEnabled), typeof(bool), typeof(ToolbarTextStyle), true);

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the colour of the text.
        /// </summary>
        public Color TextColor
        {
            // The default colour comes from defaultValueCreator, so each style instance gets its
            // own value; it is not a shared static default.
            get { return (Color)this.GetValue(TextColorProperty); }
            set { this.SetValue(TextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font size of the text.
        /// </summary>
        public double FontSize
        {
            // Defaults to 14 until set.
            get { return (double)this.GetValue(FontSizeProperty); }
            set { this.SetValue(FontSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font family of the text.
        /// </summary>
        public string FontFamily
        {
            // Defaults to an empty string, not null, so callers get a non-null name unless null is
            // set explicitly.
            get { return (string)this.GetValue(FontFamilyProperty); }
            set { this.SetValue(FontFamilyProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font attributes of the text.
        /// </summary>
        public FontAttributes FontAttributes
        {
            // Defaults to FontAttributes.None, meaning neither bold nor italic.
            get { return (FontAttributes)this.GetValue(FontAttributesProperty); }
            set { this.SetValue(FontAttributesProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the font scales with the system's text size.
        /// </summary>
        public bool FontAutoScalingEnabled
        {
            // Defaults to true, so the text follows the system text size unless this is turned
            // off.
            get { return (bool)this.GetValue(FontAutoScalingEnabledProperty); }
            set { this.SetValue(FontAutoScalingEnabledProperty, value); }
        }

        #endregion
    }
}
