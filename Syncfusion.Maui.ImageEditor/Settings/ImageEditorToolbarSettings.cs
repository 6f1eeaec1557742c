namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Represents the look of the toolbars and the crop types, shapes, effects and colours they offer.
    /// </summary>
    public class ImageEditorToolbarSettings : BindableObject
    {
        #region Bindable properties

        /// <summary>Identifies the <see cref="Background"/> bindable property.</summary>
        public static readonly BindableProperty BackgroundProperty = BindableProperty.Create(nameof(Background), typeof(Brush), typeof(ImageEditorToolbarSettings), new SolidColorBrush(Color.FromArgb("#F7F2FB")));

        /// <summary>Identifies the <see cref="Stroke"/> bindable property.</summary>
        public static readonly BindableProperty StrokeProperty = BindableProperty.Create(nameof(Stroke), typeof(Brush), typeof(ImageEditorToolbarSettings), new SolidColorBrush(Color.FromArgb("#CAC4D0")));

        /// <summary>Identifies the <see cref="IconColor"/> bindable property.</summary>
        public static readonly BindableProperty IconColorProperty = BindableProperty.Create(nameof(IconColor), typeof(Color), typeof(ImageEditorToolbarSettings), Color.FromArgb("#49454F"));

        /// <summary>Identifies the <see cref="DisabledColor"/> bindable property.</summary>
        public static readonly BindableProperty DisabledColorProperty = BindableProperty.Create(nameof(DisabledColor), typeof(Color), typeof(ImageEditorToolbarSettings), Color.FromArgb("#611C1B1F"));

        /// <summary>Identifies the <see cref="SeparatorIconColor"/> bindable property.</summary>
        public static readonly BindableProperty SeparatorIconColorProperty = BindableProperty.Create(nameof(SeparatorIconColor), typeof(Color), typeof(ImageEditorToolbarSettings), Color.FromArgb("#CAC4D0"));

        /// <summary>Identifies the <see cref="IconSize"/> bindable property.</summary>
        public static readonly BindableProperty IconSizeProperty = BindableProperty.Create(nameof(IconSize), typeof(Size), typeof(ImageEditorToolbarSettings), new Size(40, 40));

        /// <summary>Identifies the <see cref="TextStyle"/> bindable property.</summary>
        public static readonly BindableProperty TextStyleProperty = BindableProperty.Create(nameof(TextStyle), typeof(ImageEditorTextStyle), typeof(ImageEditorToolbarSettings), null, defaultValueCreator: bindable => new ImageEditorTextStyle(), propertyChanged: OnTextStyleChanged);

        /// <summary>Identifies the <see cref="ColorPalette"/> bindable property.</summary>
        public static readonly BindableProperty ColorPaletteProperty = BindableProperty.Create(nameof(ColorPalette), typeof(IEnumerable<Color>), typeof(ImageEditorToolbarSettings), null, defaultValueCreator: bindable => new List<Color>
        {
            Color.FromArgb("#E53935"), Color.FromArgb("#FB8C00"), Color.FromArgb("#FDD835"), Color.FromArgb("#43A047"), Color.FromArgb("#1E88E5"),
            Color.FromArgb("#8E24AA"), Color.FromArgb("#6D4C41"), Color.FromArgb("#000000"), Color.FromArgb("#FFFFFF"),
        });

        /// <summary>Identifies the <see cref="CropTypes"/> bindable property.</summary>
        public static readonly BindableProperty CropTypesProperty = BindableProperty.Create(nameof(CropTypes), typeof(ImageCropType), typeof(ImageEditorToolbarSettings), ImageCropType.Free | ImageCropType.Original | ImageCropType.Square | ImageCropType.Ratio | ImageCropType.Circle | ImageCropType.Ellipse);

        /// <summary>Identifies the <see cref="Shapes"/> bindable property.</summary>
        public static readonly BindableProperty ShapesProperty = BindableProperty.Create(nameof(Shapes), typeof(AnnotationShape), typeof(ImageEditorToolbarSettings), AnnotationShape.Rectangle | AnnotationShape.Circle | AnnotationShape.Line | AnnotationShape.Arrow | AnnotationShape.DoubleArrow | AnnotationShape.Dotted | AnnotationShape.DottedArrow | AnnotationShape.DottedDoubleArrow | AnnotationShape.Polygon | AnnotationShape.Polyline);

        /// <summary>Identifies the <see cref="EffectTypes"/> bindable property.</summary>
        public static readonly BindableProperty EffectTypesProperty = BindableProperty.Create(nameof(EffectTypes), typeof(ImageEffect), typeof(ImageEditorToolbarSettings), ImageEffect.Brightness | ImageEffect.Blur | ImageEffect.Saturation | ImageEffect.Hue | ImageEffect.Opacity | ImageEffect.Sharpen | ImageEffect.Exposure | ImageEffect.Contrast);

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageEditorToolbarSettings"/> class.
        /// </summary>
        public ImageEditorToolbarSettings()
        {
            // The default style comes from the default value creator, and that value does not pass
            // through OnTextStyleChanged, so it is subscribed here. When a new style replaces it,
            // OnTextStyleChanged receives this instance as the old value and unsubscribes it.
            this.TextStyle.PropertyChanged += this.OnTextStylePropertyChanged;
        }

        #endregion

        #region Properties

        /// <summary>Gets or sets the background of the toolbars.</summary>
        public Brush Background { get => (Brush)this.GetValue(BackgroundProperty); set => this.SetValue(BackgroundProperty, value); }

        /// <summary>Gets or sets the brush of the lines between the toolbars.</summary>
        public Brush Stroke { get => (Brush)this.GetValue(StrokeProperty); set => this.SetValue(StrokeProperty, value); }

        /// <summary>Gets or sets the colour of the icons.</summary>
        public Color IconColor { get => (Color)this.GetValue(IconColorProperty); set => this.SetValue(IconColorProperty, value); }

        /// <summary>Gets or sets the colour of disabled icons.</summary>
        public Color DisabledColor { get => (Color)this.GetValue(DisabledColorProperty); set => this.SetValue(DisabledColorProperty, value); }

        /// <summary>Gets or sets the colour of the separators.</summary>
        public Color SeparatorIconColor { get => (Color)this.GetValue(SeparatorIconColorProperty); set => this.SetValue(SeparatorIconColorProperty, value); }

        /// <summary>Gets or sets the size of the icons.</summary>
        public Size IconSize { get => (Size)this.GetValue(IconSizeProperty); set => this.SetValue(IconSizeProperty, value); }

        /// <summary>Gets or sets the look of the toolbar texts.</summary>
        public ImageEditorTextStyle TextStyle { get => (ImageEditorTextStyle)this.GetValue(TextStyleProperty); set => this.SetValue(TextStyleProperty, value); }

        /// <summary>Gets or sets the colours the colour toolbars offer.</summary>
        public IEnumerable<Color> ColorPalette { get => (IEnumerable<Color>)this.GetValue(ColorPaletteProperty); set => this.SetValue(ColorPaletteProperty, value); }

        /// <summary>Gets or sets the crop types the crop toolbar offers.</summary>
        public ImageCropType CropTypes { get => (ImageCropType)this.GetValue(CropTypesProperty); set => this.SetValue(CropTypesProperty, value); }

        /// <summary>Gets or sets the shapes the shape toolbar offers.</summary>
        public AnnotationShape Shapes { get => (AnnotationShape)this.GetValue(ShapesProperty); set => this.SetValue(ShapesProperty, value); }

        /// <summary>Gets or sets the effects the effects toolbar offers.</summary>
        public ImageEffect EffectTypes { get => (ImageEffect)this.GetValue(EffectTypesProperty); set => this.SetValue(EffectTypesProperty, value); }

        #endregion

        #region Private methods

        /// <summary>Follows the text style that replaces the old one.</summary>
        private static void OnTextStyleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The cast holds because the property is registered with this class as its declaring
            // type.
            ImageEditorToolbarSettings settings = (ImageEditorToolbarSettings)bindable;
            // Unsubscribe from the replaced style so that later edits to it no longer raise
            // changes on these settings.
            if (oldValue is ImageEditorTextStyle oldStyle)
            {
                oldStyle.PropertyChanged -= settings.OnTextStylePropertyChanged;
            }

            // A null style gets no subscription, because the pattern check skips it.
            if (newValue is ImageEditorTextStyle newStyle)
            {
                newStyle.PropertyChanged += settings.OnTextStylePropertyChanged;
            }
        }

        /// <summary>Passes a change of the text style on under the style property's name.</summary>
        private void OnTextStylePropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The inner property's name is dropped. Listeners only see a TextStyle change, and the
            // editor rebuilds its toolbars for that name.
            this.OnPropertyChanged(nameof(this.TextStyle));
        }

        #endregion
    }
}
