// Stand-in for Syncfusion.Maui.Inputs.SfNumericEntry (the maker's input controls): a value kept within its
// range (or null when allowed), typed text read in its culture when the value changes or on focus loss,
// the text shown in its format, and ValueChanged.
using System.Globalization;

namespace Syncfusion.Maui.Inputs
{
    /// <summary>A numeric entry.</summary>
    public class SfNumericEntry : View
    {
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(double?), typeof(SfNumericEntry), null, BindingMode.TwoWay, coerceValue: CoerceValue, propertyChanged: OnValueChanged);
        public static readonly BindableProperty MinimumProperty = BindableProperty.Create(nameof(Minimum), typeof(double), typeof(SfNumericEntry), double.MinValue);
        public static readonly BindableProperty MaximumProperty = BindableProperty.Create(nameof(Maximum), typeof(double), typeof(SfNumericEntry), double.MaxValue);
        public static readonly BindableProperty AllowNullProperty = BindableProperty.Create(nameof(AllowNull), typeof(bool), typeof(SfNumericEntry), true);
        /// <summary>
        /// Nothing in this stub reads SmallChange or LargeChange, so they never change the value,
        /// unlike Syncfusion, where the up-down buttons and arrow keys step the value by
        /// SmallChange and page keys step it by LargeChange.
        /// </summary>
        public static readonly BindableProperty SmallChangeProperty = BindableProperty.Create(nameof(SmallChange), typeof(double), typeof(SfNumericEntry), 1d);
        public static readonly BindableProperty LargeChangeProperty = BindableProperty.Create(nameof(LargeChange), typeof(double), typeof(SfNumericEntry), 10d);
        public static readonly BindableProperty CultureProperty = BindableProperty.Create(nameof(Culture), typeof(CultureInfo), typeof(SfNumericEntry), null);
        public static readonly BindableProperty CustomFormatProperty = BindableProperty.Create(nameof(CustomFormat), typeof(string), typeof(SfNumericEntry), null);
        public static readonly BindableProperty IsEditableProperty = BindableProperty.Create(nameof(IsEditable), typeof(bool), typeof(SfNumericEntry), true);
        public static readonly BindableProperty UpDownPlacementModeProperty = BindableProperty.Create(nameof(UpDownPlacementMode), typeof(NumericEntryUpDownPlacementMode), typeof(SfNumericEntry), NumericEntryUpDownPlacementMode.Hidden);
        /// <summary>
        /// Nothing in this stub reads ShowClearButton, and no clear action sets Value to null,
        /// unlike Syncfusion, whose clear button empties the entry.
        /// </summary>
        public static readonly BindableProperty ShowClearButtonProperty = BindableProperty.Create(nameof(ShowClearButton), typeof(bool), typeof(SfNumericEntry), true);
        public static readonly BindableProperty ValueChangeModeProperty = BindableProperty.Create(nameof(ValueChangeMode), typeof(ValueChangeMode), typeof(SfNumericEntry), ValueChangeMode.OnLostFocus);
        /// <summary>
        /// Nothing in this stub reads Placeholder, so Text stays empty when Value is null, unlike
        /// Syncfusion, which shows the placeholder text in an empty entry.
        /// </summary>
        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(SfNumericEntry), null);
        public static readonly BindableProperty PlaceholderColorProperty = BindableProperty.Create(nameof(PlaceholderColor), typeof(Color), typeof(SfNumericEntry), null);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(SfNumericEntry), null);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(SfNumericEntry), 14d);
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(SfNumericEntry), null);
        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(SfNumericEntry), FontAttributes.None);

        private string? typedText;

        public SfNumericEntry()
        {
            this.Unfocused += (sender, e) => this.ReadTypedText();
        }

        /// <summary>Occurs when the value changes.</summary>
        public event EventHandler<NumericEntryValueChangedEventArgs>? ValueChanged;

        public double? Value { get => (double?)this.GetValue(ValueProperty); set => this.SetValue(ValueProperty, value); }

        public double Minimum { get => (double)this.GetValue(MinimumProperty); set => this.SetValue(MinimumProperty, value); }

        public double Maximum { get => (double)this.GetValue(MaximumProperty); set => this.SetValue(MaximumProperty, value); }

        /// <summary>Gets or sets a value indicating whether the value may be empty.</summary>
        public bool AllowNull { get => (bool)this.GetValue(AllowNullProperty); set => this.SetValue(AllowNullProperty, value); }

        public double SmallChange { get => (double)this.GetValue(SmallChangeProperty); set => this.SetValue(SmallChangeProperty, value); }

        public double LargeChange { get => (double)this.GetValue(LargeChangeProperty); set => this.SetValue(LargeChangeProperty, value); }

        /// <summary>Gets or sets the culture that reads and shows the value; the current culture when null.</summary>
        public CultureInfo Culture { get => (CultureInfo)this.GetValue(CultureProperty); set => this.SetValue(CultureProperty, value); }

        /// <summary>Gets or sets the format of the value in the text.</summary>
        public string CustomFormat { get => (string)this.GetValue(CustomFormatProperty); set => this.SetValue(CustomFormatProperty, value); }

        /// <summary>Gets or sets a value indicating whether the user may type.</summary>
        public bool IsEditable { get => (bool)this.GetValue(IsEditableProperty); set => this.SetValue(IsEditableProperty, value); }

        public NumericEntryUpDownPlacementMode UpDownPlacementMode { get => (NumericEntryUpDownPlacementMode)this.GetValue(UpDownPlacementModeProperty); set => this.SetValue(UpDownPlacementModeProperty, value); }

        public bool ShowClearButton { get => (bool)this.GetValue(ShowClearButtonProperty); set => this.SetValue(ShowClearButtonProperty, value); }

        /// <summary>Gets or sets when typed text becomes the value.</summary>
        public ValueChangeMode ValueChangeMode { get => (ValueChangeMode)this.GetValue(ValueChangeModeProperty); set => this.SetValue(ValueChangeModeProperty, value); }

        public string Placeholder { get => (string)this.GetValue(PlaceholderProperty); set => this.SetValue(PlaceholderProperty, value); }

        public Color PlaceholderColor { get => (Color)this.GetValue(PlaceholderColorProperty); set => this.SetValue(PlaceholderColorProperty, value); }

        public Color TextColor { get => (Color)this.GetValue(TextColorProperty); set => this.SetValue(TextColorProperty, value); }

        public double FontSize { get => (double)this.GetValue(FontSizeProperty); set => this.SetValue(FontSizeProperty, value); }

        public string FontFamily { get => (string)this.GetValue(FontFamilyProperty); set => this.SetValue(FontFamilyProperty, value); }

        public FontAttributes FontAttributes { get => (FontAttributes)this.GetValue(FontAttributesProperty); set => this.SetValue(FontAttributesProperty, value); }

        /// <summary>Gets the text the entry shows: what is being typed, or the value in its format and culture.</summary>
        public string Text => this.typedText ?? this.Value?.ToString(this.CustomFormat, this.Culture ?? CultureInfo.CurrentCulture) ?? string.Empty;

        /// <summary>Types text into the entry, as the user does; ignored when the entry is not editable.</summary>
        internal void Type(string text)
        {
            if (!this.IsEditable || !this.IsEnabled)
            {
                return;
            }

            this.typedText = text;
            if (this.ValueChangeMode == ValueChangeMode.OnValueChange)
            {
                this.ReadTypedText();
            }
        }

        /// <inheritdoc/>
        protected override Size MeasureOverride(double widthConstraint, double heightConstraint)
        {
            return new Size(widthConstraint, Math.Min(this.FontSize * 1.2, heightConstraint));
        }

        private static object CoerceValue(BindableObject bindable, object value)
        {
            SfNumericEntry entry = (SfNumericEntry)bindable;
            double? number = (double?)value;
            if (number == null)
            {
                return entry.AllowNull ? null! : Math.Clamp(0, entry.Minimum, entry.Maximum);
            }

            return Math.Clamp(number.Value, entry.Minimum, entry.Maximum);
        }

        private static void OnValueChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SfNumericEntry entry = (SfNumericEntry)bindable;
            entry.ValueChanged?.Invoke(entry, new NumericEntryValueChangedEventArgs((double?)newValue, (double?)oldValue));
        }

        private void ReadTypedText()
        {
            if (this.typedText == null)
            {
                return;
            }

            string text = this.typedText;
            this.typedText = null;
            if (string.IsNullOrWhiteSpace(text))
            {
                this.Value = null;
            }
            else if (double.TryParse(text, NumberStyles.Number, this.Culture ?? CultureInfo.CurrentCulture, out double number))
            {
                this.Value = number;
            }
        }
    }
}
