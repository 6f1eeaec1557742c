using Syncfusion.Maui.Graphics.Internals;

namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Represents the look of a text: its colour, size, attributes and font family.
    /// </summary>
    public class ImageEditorTextStyle : BindableObject, ITextElement
    {
        #region Bindable properties

        /// <summary>Identifies the <see cref="TextColor"/> bindable property.</summary>
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(ImageEditorTextStyle), Color.FromArgb("#49454F"));

        /// <summary>Identifies the <see cref="FontSize"/> bindable property.</summary>
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(ImageEditorTextStyle), 14d);

        /// <summary>Identifies the <see cref="FontAttributes"/> bindable property.</summary>
        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(ImageEditorTextStyle), FontAttributes.None);

        /// <summary>Identifies the <see cref="FontFamily"/> bindable property.</summary>
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(ImageEditorTextStyle), string.Empty);

        #endregion

        #region Properties

        /// <summary>Gets or sets the colour of the text.</summary>
        public Color TextColor { get => (Color)this.GetValue(TextColorProperty); set => this.SetValue(TextColorProperty, value); }

        /// <summary>Gets or sets the size of the text.</summary>
        public double FontSize { get => (double)this.GetValue(FontSizeProperty); set => this.SetValue(FontSizeProperty, value); }

        /// <summary>Gets or sets the bold and italic attributes of the text.</summary>
        public FontAttributes FontAttributes { get => (FontAttributes)this.GetValue(FontAttributesProperty); set => this.SetValue(FontAttributesProperty, value); }

        /// <summary>Gets or sets the font family of the text.</summary>
        public string FontFamily { get => (string)this.GetValue(FontFamilyProperty); set => this.SetValue(FontFamilyProperty, value); }

        #endregion
    }
}
