using Syncfusion.Maui.Graphics.Internals;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Describes the look of the text of editors, labels and messages of the form.
    /// </summary>
    public class DataFormTextStyle : Element, ITextElement
    {
        #region Bindable properties

        /// <summary>
        /// Identifies the <see cref="TextColor"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(DataFormTextStyle), Colors.Black);

        /// <summary>
        /// Identifies the <see cref="FontSize"/> bindable property.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(DataFormTextStyle), -1d);

        /// <summary>
        /// Identifies the <see cref="FontFamily"/> bindable property.
        /// </summary>
        public static readonly BindableProperty FontFamilyProperty =
            BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(DataFormTextStyle), string.Empty);

        /// <summary>
        /// Identifies the <see cref="FontAttributes"/> bindable property.
        /// </summary>
        public static readonly BindableProperty FontAttributesProperty =
            BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(DataFormTextStyle), FontAttributes.None);

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the colour of the text.
        /// </summary>
        public Color TextColor
        {
            // Black unless set.
            get { return (Color)this.GetValue(TextColorProperty); }
            set { this.SetValue(TextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the size of the font; a negative size means the default size of the text's place.
        /// </summary>
        public double FontSize
        {
            // The default is -1, a negative size meaning the default size of the place; the text
            // input layout turns a negative size into 12, so test for below zero, not for -1.
            get { return (double)this.GetValue(FontSizeProperty); }
            set { this.SetValue(FontSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font family.
        /// </summary>
        public string FontFamily
        {
            // The default is an empty string, not null.
            get { return (string)this.GetValue(FontFamilyProperty); }
            set { this.SetValue(FontFamilyProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font attributes.
        /// </summary>
        public FontAttributes FontAttributes
        {
            // None unless set.
            get { return (FontAttributes)this.GetValue(FontAttributesProperty); }
            set { this.SetValue(FontAttributesProperty, value); }
        }

        #endregion
    }
}
