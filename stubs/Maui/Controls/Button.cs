// Stand-in for .NET MAUI's Microsoft.Maui.Controls.Button: a text button that the host clicks through SendClicked (press, release, click), as a platform would.
using System.Windows.Input;

namespace Microsoft.Maui.Controls
{
    /// <summary>A button with a text.</summary>
    public class Button : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Button), null, propertyChanged: (b, o, n) => ((Button)b).InvalidateMeasure());
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Button), null);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(Button), 14d, propertyChanged: (b, o, n) => ((Button)b).InvalidateMeasure());
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(Button), null);
        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(Button), FontAttributes.None);
        public static readonly BindableProperty FontAutoScalingEnabledProperty = BindableProperty.Create(nameof(FontAutoScalingEnabled), typeof(bool), typeof(Button), true);
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(int), typeof(Button), -1);
        public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create(nameof(BorderWidth), typeof(double), typeof(Button), -1d);
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(Button), null);
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Button), Thickness.Zero, propertyChanged: (b, o, n) => ((Button)b).InvalidateMeasure());
        public static readonly BindableProperty LineBreakModeProperty = BindableProperty.Create(nameof(LineBreakMode), typeof(LineBreakMode), typeof(Button), LineBreakMode.NoWrap);
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(Button), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(Button), null);
        private static readonly BindablePropertyKey IsPressedPropertyKey = BindableProperty.CreateReadOnly(nameof(IsPressed), typeof(bool), typeof(Button), false);
        public static readonly BindableProperty IsPressedProperty = IsPressedPropertyKey.BindableProperty;

        /// <summary>Occurs when the button is clicked.</summary>
        public event EventHandler? Clicked;

        /// <summary>Occurs when the button is pressed.</summary>
        public event EventHandler? Pressed;

        /// <summary>Occurs when the button is released.</summary>
        public event EventHandler? Released;

        public string Text { get => (string)this.GetValue(TextProperty); set => this.SetValue(TextProperty, value); }

        public Color TextColor { get => (Color)this.GetValue(TextColorProperty); set => this.SetValue(TextColorProperty, value); }

        public double FontSize { get => (double)this.GetValue(FontSizeProperty); set => this.SetValue(FontSizeProperty, value); }

        public string FontFamily { get => (string)this.GetValue(FontFamilyProperty); set => this.SetValue(FontFamilyProperty, value); }

        public FontAttributes FontAttributes { get => (FontAttributes)this.GetValue(FontAttributesProperty); set => this.SetValue(FontAttributesProperty, value); }

        public bool FontAutoScalingEnabled { get => (bool)this.GetValue(FontAutoScalingEnabledProperty); set => this.SetValue(FontAutoScalingEnabledProperty, value); }

        public int CornerRadius { get => (int)this.GetValue(CornerRadiusProperty); set => this.SetValue(CornerRadiusProperty, value); }

        public double BorderWidth { get => (double)this.GetValue(BorderWidthProperty); set => this.SetValue(BorderWidthProperty, value); }

        public Color BorderColor { get => (Color)this.GetValue(BorderColorProperty); set => this.SetValue(BorderColorProperty, value); }

        public Thickness Padding { get => (Thickness)this.GetValue(PaddingProperty); set => this.SetValue(PaddingProperty, value); }

        public LineBreakMode LineBreakMode { get => (LineBreakMode)this.GetValue(LineBreakModeProperty); set => this.SetValue(LineBreakModeProperty, value); }

        public ICommand? Command { get => (ICommand?)this.GetValue(CommandProperty); set => this.SetValue(CommandProperty, value); }

        public object? CommandParameter { get => this.GetValue(CommandParameterProperty); set => this.SetValue(CommandParameterProperty, value); }

        /// <summary>Gets a value indicating whether the button is pressed.</summary>
        public bool IsPressed => (bool)this.GetValue(IsPressedProperty);

        /// <summary>Presses, releases and clicks the button, as the platform does on a tap; a disabled button does nothing.</summary>
        public void SendClicked()
        {
            if (!this.IsEnabled)
            {
                return;
            }

            // Press, release and click all happen within this one call, so IsPressed reads true
            // only inside Pressed handlers; on a platform they follow separate touches.
            this.SetValue(IsPressedPropertyKey, true);
            this.Pressed?.Invoke(this, EventArgs.Empty);
            this.SetValue(IsPressedPropertyKey, false);
            this.Released?.Invoke(this, EventArgs.Empty);
            this.Clicked?.Invoke(this, EventArgs.Empty);
            // The command's CanExecute is asked only here, at the click, after Clicked has already
            // been raised, and CanExecuteChanged is never followed. In MAUI, a command that can't
            // execute disables the button, so no click reaches it.
            if (this.Command != null && this.Command.CanExecute(this.CommandParameter))
            {
                this.Command.Execute(this.CommandParameter);
            }
        }

        /// <inheritdoc/>
        protected override Size MeasureOverride(double widthConstraint, double heightConstraint)
        {
            // Both constraints and LineBreakMode are ignored. The text is measured on one
            // unbounded line and the padding is added. In MAUI, the platform button measures
            // within the constraints it is given.
            Size text = TextMeasurer.Measure(this.Text, this.FontSize, this.FontAttributes, double.PositiveInfinity);
            return new Size(text.Width + this.Padding.HorizontalThickness, text.Height + this.Padding.VerticalThickness);
        }
    }
}
