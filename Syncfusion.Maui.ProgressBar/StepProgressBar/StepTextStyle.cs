using Syncfusion.Maui.Graphics.Internals;

namespace Syncfusion.Maui.ProgressBar
{
    /// <summary>
    /// Describes the look of the text of a step or of the tooltip.
    /// </summary>
    public class StepTextStyle : Element, ITextElement
    {
        #region Bindable properties

        /// <summary>
        /// Identifies the <see cref="TextColor"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(StepTextStyle), Colors.Black);

        /// <summary>
        /// Identifies the <see cref="FontSize"/> bindable property.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(StepTextStyle), 14d);

        /// <summary>
        /// Identifies the <see cref="FontFamily"/> bindable property.
        /// </summary>
        public static readonly BindableProperty FontFamilyProperty =
            BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(StepTextStyle), string.Empty);

        /// <summary>
        /// Identifies the <see cref="FontAttributes"/> bindable property.
        /// </summary>
        public static readonly BindableProperty FontAttributesProperty =
            BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(StepTextStyle), FontAttributes.None);

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the colour of the text.
        /// </summary>
        public Color TextColor
        {
            // Defaults to black. StepView copies these four values onto its labels only in
            // UpdateTextStyle, so a later change here reaches the labels only when that method
            // runs again.
            get { return (Color)this.GetValue(TextColorProperty); }
            set { this.SetValue(TextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the size of the font.
        /// </summary>
        public double FontSize
        {
            // Defaults to 14.
            get { return (double)this.GetValue(FontSizeProperty); }
            set { this.SetValue(FontSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font family.
        /// </summary>
        public string FontFamily
        {
            // Defaults to an empty string rather than null, and it is copied onto the labels as it
            // is.
            get { return (string)this.GetValue(FontFamilyProperty); }
            set { this.SetValue(FontFamilyProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font attributes.
        /// </summary>
        public FontAttributes FontAttributes
        {
            // Defaults to FontAttributes.None.
            get { return (FontAttributes)this.GetValue(FontAttributesProperty); }
            set { this.SetValue(FontAttributesProperty, value); }
        }

        #endregion
    }
}
