// Stand-in for .NET MAUI's Microsoft.Maui.Controls.InputView: the text, its look, its length limit and the
// read-only state of a text input, with TextChanged.
namespace Microsoft.Maui.Controls
{
    /// <summary>The base of views that take text input.</summary>
    public class InputView : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(InputView), null, BindingMode.TwoWay, coerceValue: CoerceText, propertyChanged: OnTextChanged);
        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(InputView), null);
        public static readonly BindableProperty PlaceholderColorProperty = BindableProperty.Create(nameof(PlaceholderColor), typeof(Color), typeof(InputView), null);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(InputView), null);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(InputView), 14d);
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(InputView), null);
        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(InputView), FontAttributes.None);
        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(InputView), int.MaxValue, propertyChanged: OnMaxLengthChanged);
        public static readonly BindableProperty IsReadOnlyProperty = BindableProperty.Create(nameof(IsReadOnly), typeof(bool), typeof(InputView), false);
        public static readonly BindableProperty KeyboardProperty = BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(InputView), Keyboard.Default);
        public static readonly BindableProperty FontAutoScalingEnabledProperty = BindableProperty.Create(nameof(FontAutoScalingEnabled), typeof(bool), typeof(InputView), true);
        public static readonly BindableProperty IsTextPredictionEnabledProperty = BindableProperty.Create(nameof(IsTextPredictionEnabled), typeof(bool), typeof(InputView), true);
        public static readonly BindableProperty IsSpellCheckEnabledProperty = BindableProperty.Create(nameof(IsSpellCheckEnabled), typeof(bool), typeof(InputView), true);
        public static readonly BindableProperty CursorPositionProperty = BindableProperty.Create(nameof(CursorPosition), typeof(int), typeof(InputView), 0);
        public static readonly BindableProperty SelectionLengthProperty = BindableProperty.Create(nameof(SelectionLength), typeof(int), typeof(InputView), 0);
        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(InputView), TextAlignment.Start);
        public static readonly BindableProperty VerticalTextAlignmentProperty = BindableProperty.Create(nameof(VerticalTextAlignment), typeof(TextAlignment), typeof(InputView), TextAlignment.Center);

        /// <summary>Occurs when the text changes.</summary>
        public event EventHandler<TextChangedEventArgs>? TextChanged;

        /// <summary>Occurs when the user finishes the input (Return).</summary>
        public event EventHandler? Completed;

        public string Text { get => (string)this.GetValue(TextProperty); set => this.SetValue(TextProperty, value); }

        public string Placeholder { get => (string)this.GetValue(PlaceholderProperty); set => this.SetValue(PlaceholderProperty, value); }

        public Color PlaceholderColor { get => (Color)this.GetValue(PlaceholderColorProperty); set => this.SetValue(PlaceholderColorProperty, value); }

        public Color TextColor { get => (Color)this.GetValue(TextColorProperty); set => this.SetValue(TextColorProperty, value); }

        public double FontSize { get => (double)this.GetValue(FontSizeProperty); set => this.SetValue(FontSizeProperty, value); }

        public string FontFamily { get => (string)this.GetValue(FontFamilyProperty); set => this.SetValue(FontFamilyProperty, value); }

        public FontAttributes FontAttributes { get => (FontAttributes)this.GetValue(FontAttributesProperty); set => this.SetValue(FontAttributesProperty, value); }

        /// <summary>Gets or sets the most characters the text may have; longer text is cut.</summary>
        public int MaxLength { get => (int)this.GetValue(MaxLengthProperty); set => this.SetValue(MaxLengthProperty, value); }

        /// <summary>Gets or sets a value indicating whether the user cannot change the text.</summary>
        public bool IsReadOnly { get => (bool)this.GetValue(IsReadOnlyProperty); set => this.SetValue(IsReadOnlyProperty, value); }

        public Keyboard Keyboard { get => (Keyboard)this.GetValue(KeyboardProperty); set => this.SetValue(KeyboardProperty, value); }

        public bool FontAutoScalingEnabled { get => (bool)this.GetValue(FontAutoScalingEnabledProperty); set => this.SetValue(FontAutoScalingEnabledProperty, value); }

        public bool IsTextPredictionEnabled { get => (bool)this.GetValue(IsTextPredictionEnabledProperty); set => this.SetValue(IsTextPredictionEnabledProperty, value); }

        public bool IsSpellCheckEnabled { get => (bool)this.GetValue(IsSpellCheckEnabledProperty); set => this.SetValue(IsSpellCheckEnabledProperty, value); }

        public int CursorPosition { get => (int)this.GetValue(CursorPositionProperty); set => this.SetValue(CursorPositionProperty, value); }

        public int SelectionLength { get => (int)this.GetValue(SelectionLengthProperty); set => this.SetValue(SelectionLengthProperty, value); }

        public TextAlignment HorizontalTextAlignment { get => (TextAlignment)this.GetValue(HorizontalTextAlignmentProperty); set => this.SetValue(HorizontalTextAlignmentProperty, value); }

        public TextAlignment VerticalTextAlignment { get => (TextAlignment)this.GetValue(VerticalTextAlignmentProperty); set => this.SetValue(VerticalTextAlignmentProperty, value); }

        /// <summary>Finishes the input, as the platform does when the user presses Return.</summary>
        public void SendCompleted()
        {
            this.Completed?.Invoke(this, EventArgs.Empty);
        }

        /// <inheritdoc/>
        protected override Size MeasureOverride(double widthConstraint, double heightConstraint)
        {
            // Measures the text, or the placeholder when the text is null or empty, with
            // TextMeasurer instead of through a platform handler as MAUI does. The width is capped
            // at widthConstraint, and the height is at least 1.2 times FontSize, so at the default
            // 14 it is never under 16.8.
            Size text = TextMeasurer.Measure(string.IsNullOrEmpty(this.Text) ? this.Placeholder : this.Text, this.FontSize, this.FontAttributes);
            return new Size(Math.Min(text.Width, widthConstraint), Math.Max(text.Height, this.FontSize * 1.2));
        }

        private static object CoerceText(BindableObject bindable, object value)
        {
            InputView view = (InputView)bindable;
            return value is string text && text.Length > view.MaxLength ? text.Substring(0, Math.Max(0, view.MaxLength)) : value;
        }

        private static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            InputView view = (InputView)bindable;
            view.TextChanged?.Invoke(view, new TextChangedEventArgs(oldValue as string, newValue as string));
            view.InvalidateMeasure();
        }

        private static void OnMaxLengthChanged(BindableObject bindable, object oldValue, object newValue)
        {
            InputView view = (InputView)bindable;
            if (view.Text != null && view.Text.Length > view.MaxLength)
            {
                view.Text = view.Text.Substring(0, Math.Max(0, view.MaxLength));
            }
        }
    }
}
