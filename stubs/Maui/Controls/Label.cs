// Stand-in for .NET MAUI's text controls: Label, FormattedString and Span.
using System.Collections.ObjectModel;

namespace Microsoft.Maui.Controls
{
    /// <summary>A run of text with its own look.</summary>
    public class Span : Element
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Span), string.Empty);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Span), null);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(Span), 14d);
        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(Span), FontAttributes.None);
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(Span), null);

        public string Text { get => (string)this.GetValue(TextProperty); set => this.SetValue(TextProperty, value); }

        public Color TextColor { get => (Color)this.GetValue(TextColorProperty); set => this.SetValue(TextColorProperty, value); }

        public double FontSize { get => (double)this.GetValue(FontSizeProperty); set => this.SetValue(FontSizeProperty, value); }

        public FontAttributes FontAttributes { get => (FontAttributes)this.GetValue(FontAttributesProperty); set => this.SetValue(FontAttributesProperty, value); }

        public string FontFamily { get => (string)this.GetValue(FontFamilyProperty); set => this.SetValue(FontFamilyProperty, value); }
    }

    /// <summary>Text made of spans.</summary>
    [ContentProperty(nameof(Spans))]
    public class FormattedString : Element
    {
        /// <summary>Gets the spans.</summary>
        public IList<Span> Spans { get; } = new ObservableCollection<Span>();

        /// <summary>Gets the text of all spans.</summary>
        public override string ToString()
        {
            return string.Concat(this.Spans.Select(span => span.Text));
        }
    }

    /// <summary>Shows text.</summary>
    public class Label : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Label), null, propertyChanged: OnTextChanged);
        public static readonly BindableProperty FormattedTextProperty = BindableProperty.Create(nameof(FormattedText), typeof(FormattedString), typeof(Label), null, propertyChanged: OnTextChanged);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Label), null);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(Label), 14d, propertyChanged: OnTextChanged);
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(Label), null);
        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(Label), FontAttributes.None, propertyChanged: OnTextChanged);
        public static readonly BindableProperty FontAutoScalingEnabledProperty = BindableProperty.Create(nameof(FontAutoScalingEnabled), typeof(bool), typeof(Label), true);
        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(Label), TextAlignment.Start);
        public static readonly BindableProperty VerticalTextAlignmentProperty = BindableProperty.Create(nameof(VerticalTextAlignment), typeof(TextAlignment), typeof(Label), TextAlignment.Start);
        public static readonly BindableProperty LineBreakModeProperty = BindableProperty.Create(nameof(LineBreakMode), typeof(LineBreakMode), typeof(Label), LineBreakMode.WordWrap, propertyChanged: OnTextChanged);
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Label), Thickness.Zero, propertyChanged: OnTextChanged);
        public static readonly BindableProperty MaxLinesProperty = BindableProperty.Create(nameof(MaxLines), typeof(int), typeof(Label), -1, propertyChanged: OnTextChanged);
        public static readonly BindableProperty LineHeightProperty = BindableProperty.Create(nameof(LineHeight), typeof(double), typeof(Label), -1d);
        public static readonly BindableProperty CharacterSpacingProperty = BindableProperty.Create(nameof(CharacterSpacing), typeof(double), typeof(Label), 0d);

        public string Text { get => (string)this.GetValue(TextProperty); set => this.SetValue(TextProperty, value); }

        public FormattedString FormattedText { get => (FormattedString)this.GetValue(FormattedTextProperty); set => this.SetValue(FormattedTextProperty, value); }

        public Color TextColor { get => (Color)this.GetValue(TextColorProperty); set => this.SetValue(TextColorProperty, value); }

        public double FontSize { get => (double)this.GetValue(FontSizeProperty); set => this.SetValue(FontSizeProperty, value); }

        public string FontFamily { get => (string)this.GetValue(FontFamilyProperty); set => this.SetValue(FontFamilyProperty, value); }

        public FontAttributes FontAttributes { get => (FontAttributes)this.GetValue(FontAttributesProperty); set => this.SetValue(FontAttributesProperty, value); }

        public bool FontAutoScalingEnabled { get => (bool)this.GetValue(FontAutoScalingEnabledProperty); set => this.SetValue(FontAutoScalingEnabledProperty, value); }

        public TextAlignment HorizontalTextAlignment { get => (TextAlignment)this.GetValue(HorizontalTextAlignmentProperty); set => this.SetValue(HorizontalTextAlignmentProperty, value); }

        public TextAlignment VerticalTextAlignment { get => (TextAlignment)this.GetValue(VerticalTextAlignmentProperty); set => this.SetValue(VerticalTextAlignmentProperty, value); }

        public LineBreakMode LineBreakMode { get => (LineBreakMode)this.GetValue(LineBreakModeProperty); set => this.SetValue(LineBreakModeProperty, value); }

        public Thickness Padding { get => (Thickness)this.GetValue(PaddingProperty); set => this.SetValue(PaddingProperty, value); }

        public int MaxLines { get => (int)this.GetValue(MaxLinesProperty); set => this.SetValue(MaxLinesProperty, value); }

        public double LineHeight { get => (double)this.GetValue(LineHeightProperty); set => this.SetValue(LineHeightProperty, value); }

        public double CharacterSpacing { get => (double)this.GetValue(CharacterSpacingProperty); set => this.SetValue(CharacterSpacingProperty, value); }

        /// <inheritdoc/>
        protected override Size MeasureOverride(double widthConstraint, double heightConstraint)
        {
            // Measures with TextMeasurer rather than through a platform handler as MAUI does.
            // FormattedText wins over Text, and the largest span font size (or FontSize when there
            // are no spans) and the label's FontAttributes stand for every span. Only WordWrap and
            // CharacterWrap pass a width, and MaxLines, LineHeight and CharacterSpacing are not
            // passed, unlike MAUI, where the platform text view applies them.
            string? text = this.FormattedText?.ToString() ?? this.Text;
            double fontSize = this.FormattedText?.Spans.Select(span => span.FontSize).DefaultIfEmpty(this.FontSize).Max() ?? this.FontSize;
            Thickness padding = this.Padding;
            double width = this.LineBreakMode == LineBreakMode.WordWrap || this.LineBreakMode == LineBreakMode.CharacterWrap ? widthConstraint - padding.HorizontalThickness : double.PositiveInfinity;
            Size size = TextMeasurer.Measure(text, fontSize, this.FontAttributes, width);
            return new Size(Math.Min(size.Width + padding.HorizontalThickness, widthConstraint), size.Height + padding.VerticalThickness);
        }

        private static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((Label)bindable).InvalidateMeasure();
        }
    }
}
