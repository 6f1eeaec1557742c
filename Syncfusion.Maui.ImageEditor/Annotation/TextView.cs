/*
 * Shows a text annotation in one of two ways: as text drawn on the canvas, or, while editing,
 * through a hidden Editor laid over the same box, which OnDraw defers to so the text is not drawn
 * twice. Typing raises TextChanged. The handler stores the text, marks the annotation changed and
 * refits the box to the measured text; any settings change refits it the same way. The box is in
 * fractions of the layer, so FitBox divides measured sizes by the layer size, and OnBoxChanged
 * keeps the editor's bounds and font size in step with the box. Resizing by a handle scales the
 * font size by the change in box height.
 */
using Syncfusion.Maui.Graphics.Internals;

namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Represents a text annotation: its text drawn in its style over its background, and an editor to type it in
    /// that shows while a new text is added or after a double tap.
    /// </summary>
    internal class TextView : AnnotationView
    {
        #region Fields

        /// <summary>The space around the text within its box.</summary>
        private const double Padding = 4;

        /// <summary>The text.</summary>
        private string text;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TextView"/> class.
        /// </summary>
        /// <param name="layer">The annotation layer.</param>
        /// <param name="imageEditor">The editor.</param>
        /// <param name="text">The text.</param>
        /// <param name="textSettings">The settings, or null for the defaults.</param>
        /// <param name="cache">The state to take, or null for a new text.</param>
        /// <param name="toolbarActions">The editor's actions.</param>
        internal TextView(AnnotationsLayout layer, IImageEditor imageEditor, string? text, ImageEditorTextSettings? textSettings, AnnotationCache? cache, IToolbarActions toolbarActions)
            : base(layer, imageEditor, toolbarActions, textSettings ?? new ImageEditorTextSettings(), cache)
        {
            // Cached text wins over the argument, and a null text becomes empty, so the text field
            // is never null.
            this.text = cache?.Text ?? text ?? string.Empty;
            this.Content = new Editor { IsVisible = false, Text = this.text };
            this.Content.TextChanged += this.OnContentTextChanged;
            this.Add(this.Content);
            if (cache != null)
            {
                this.Box = cache.Bounds;
            }
            else
            {
                // A new text is sized to its measured text plus padding and centred; an empty text
                // still gets the room of one character.
                Size size = this.MeasureText();
                this.Box = this.GetCenteredBox(size.Width, size.Height);
            }
        }

        #endregion

        #region Properties

        /// <inheritdoc/>
        public override AnnotationShape AnnotationShape => AnnotationShape.Text;

        /// <summary>Gets the editor the text is typed in.</summary>
        internal Editor Content { get; }

        /// <summary>Gets the text.</summary>
        internal string Text => this.text;

        /// <summary>Gets the settings of the text.</summary>
        private ImageEditorTextSettings TextSettings => (ImageEditorTextSettings)this.Settings;

        /// <inheritdoc/>
        protected override ToolbarAction EditorAction => ToolbarAction.Text;

        /// <inheritdoc/>
        protected override bool KeepsUpright => true;

        /// <inheritdoc/>
        protected override bool IsEmpty => string.IsNullOrEmpty(this.text);

        #endregion

        #region Override methods

        /// <inheritdoc/>
        public override void OnDoubleTap()
        {
            // Copies the current text into the editor before showing it. Because
            // OnContentTextChanged ignores equal text, this marks nothing changed. OnBoxChanged
            // then places the editor over the box with the current font size.
            this.Content.Text = this.text;
            this.Content.IsVisible = true;
            this.Content.Focus();
            this.OnBoxChanged();
        }

        /// <inheritdoc/>
        public override AnnotationCache GetAnnotationDetails()
        {
            AnnotationCache cache = base.GetAnnotationDetails();
            cache.Text = this.text;
            return cache;
        }

        /// <inheritdoc/>
        public override void EnableEditing(bool isEditing, bool isAdd, bool isSelectShape, bool isSaveEdit = false)
        {
            // Leaving editing hides the editor, so OnDraw draws the text again.
            if (!isEditing)
            {
                this.Content.Unfocus();
                this.Content.IsVisible = false;
            }

            base.EnableEditing(isEditing, isAdd, isSelectShape, isSaveEdit);
            // A new annotation with no text opens the editor at once, so it can be typed.
            if (isEditing && isAdd && this.IsEmpty)
            {
                this.OnDoubleTap();
            }
        }

        /// <inheritdoc/>
        public override void UpdateAnnotationSettingsChange(string propertyName, object value)
        {
            ImageEditorTextSettings settings = this.TextSettings;
            switch (propertyName)
            {
                // Each setting is taken only when the value has the matching type.
                case nameof(ImageEditorTextSettings.TextAlignment) when value is TextAlignment alignment:
                    settings.TextAlignment = alignment;
                    break;
                case nameof(ImageEditorTextStyle.FontFamily) when value is string fontFamily:
                    // "DefaultText" is stored as an empty family, which OnDraw turns into a null
                    // font name.
                    settings.TextStyle.FontFamily = fontFamily == "DefaultText" ? string.Empty : fontFamily;
                    break;
                case nameof(ImageEditorTextStyle.FontAttributes) when value is FontAttributes attributes:
                    settings.TextStyle.FontAttributes = attributes;
                    break;
                case nameof(ImageEditorTextStyle.TextColor) when value is Color color:
                    settings.TextStyle.TextColor = color;
                    break;
                case nameof(ImageEditorTextSettings.Background) when value is Color background:
                    // The background is stored fully opaque, because opacity is applied separately
                    // when drawing.
                    settings.Background = new SolidColorBrush(background.WithAlpha(1));
                    break;
            }

            base.UpdateAnnotationSettingsChange(propertyName, value);
            // Refits the box after every call, even when no case matched, because a font change
            // alters the measured size.
            this.FitBox();
        }

        /// <inheritdoc/>
        protected override void ApplyCache(AnnotationCache cache)
        {
            this.text = cache.Text ?? string.Empty;
            base.ApplyCache(cache);
        }

        /// <inheritdoc/>
        protected override void Resize(int handle, Point point)
        {
            // The text grows or shrinks with the height of its box.
            double oldHeight = this.GetActualBox().Height;
            base.Resize(handle, point);
            double newHeight = this.GetActualBox().Height;
            if (oldHeight > 0 && newHeight > 0)
            {
                // Scales the font with the box height, e.g. a height of 40 resized to 60
                // multiplies the font size by 1.5. A zero height on either side skips this, to
                // avoid a zero or infinite size.
                this.TextSettings.TextStyle.FontSize *= newHeight / oldHeight;
            }
        }

        /// <inheritdoc/>
        protected override void OnBoxChanged()
        {
            Rect rect = this.GetActualBox();
            // Lays the editor over the box and matches its font size, so typed text lines up with
            // the drawn text.
            AbsoluteLayout.SetLayoutBounds(this.Content, rect);
            this.Content.FontSize = this.TextSettings.TextStyle.FontSize;
            base.OnBoxChanged();
        }

        /// <inheritdoc/>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            ImageEditorTextSettings settings = this.TextSettings;
            Rect rect = this.GetActualBox();
            canvas.SaveState();
            Color background = ImageHelper.BrushToColorConverter(settings.Background);
            // A transparent background draws nothing; otherwise its alpha is scaled by the
            // annotation's opacity.
            if (background.Alpha > 0)
            {
                canvas.FillColor = background.WithAlpha((float)(background.Alpha * settings.Opacity));
                canvas.FillRectangle(rect);
            }

            // While the editor is visible it shows the text itself, so the canvas skips it.
            if (!this.Content.IsVisible)
            {
                ImageEditorTextStyle style = settings.TextStyle;
                // The Bold and Italic flags map to font weight and style; an empty family gives a
                // null name.
                canvas.Font = new Microsoft.Maui.Graphics.Font(string.IsNullOrEmpty(style.FontFamily) ? null : style.FontFamily, style.FontAttributes.HasFlag(FontAttributes.Bold) ? FontWeights.Bold : FontWeights.Normal, style.FontAttributes.HasFlag(FontAttributes.Italic) ? FontStyleType.Italic : FontStyleType.Normal);
                canvas.FontColor = style.TextColor;
                canvas.FontSize = (float)style.FontSize;
                HorizontalAlignment alignment = settings.TextAlignment switch
                {
                    TextAlignment.Start => HorizontalAlignment.Left,
                    TextAlignment.End => HorizontalAlignment.Right,
                    _ => HorizontalAlignment.Center,
                };
                // Text is inset by the padding, centred vertically, and may overflow the box.
                canvas.DrawString(this.text, rect.Inflate(-Padding, -Padding), alignment, VerticalAlignment.Center, TextFlow.OverflowBounds);
            }

            canvas.RestoreState();
            this.DrawSelection(canvas);
        }

        #endregion

        #region Private methods

        /// <summary>Measures the text with its padding; an empty text takes the room of one character.</summary>
        private Size MeasureText()
        {
            ImageEditorTextStyle style = this.TextSettings.TextStyle;
            // The font size is passed through GetTextFontSize and written back to the style before
            // measuring, so each measurement can change the stored size.
            style.FontSize = ImageHelper.GetTextFontSize(style.FontSize, false);
            Size size = (string.IsNullOrEmpty(this.text) ? "W" : this.text).Measure(style);
            // Adds the padding on both sides, e.g. a text measuring 50 by 20 gives 58 by 28.
            return new Size(size.Width + (2 * Padding), size.Height + (2 * Padding));
        }

        /// <summary>Fits the box to the text, keeping its top left.</summary>
        private void FitBox()
        {
            Size size = this.MeasureText();
            Size layer = this.LayerSize;
            // On a layer with no size the box is left as it is, but the editor is still
            // repositioned; otherwise only the width and height change, so the top left stays put.
            if (layer.Width > 0 && layer.Height > 0)
            {
                this.Box = new Rect(this.Box.X, this.Box.Y, size.Width / layer.Width, size.Height / layer.Height);
            }

            this.OnBoxChanged();
        }

        /// <summary>Takes the typed text.</summary>
        private void OnContentTextChanged(object? sender, TextChangedEventArgs e)
        {
            // Ignores text equal to the current text, such as the copy OnDoubleTap puts in the
            // editor, so it is not marked changed.
            if (this.text == (e.NewTextValue ?? string.Empty))
            {
                return;
            }

            this.text = e.NewTextValue ?? string.Empty;
            this.IsChanged = true;
            this.FitBox();
        }

        #endregion
    }
}
