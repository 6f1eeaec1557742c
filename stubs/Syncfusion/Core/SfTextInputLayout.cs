// Stand-in for Syncfusion.Maui.Core.SfTextInputLayout (the maker's text input layout): a hint above the input,
// a filled, outlined or bare container drawn around it in the stroke of its state, and the helper or error
// text below.
using Syncfusion.Maui.Graphics.Internals;

namespace Syncfusion.Maui.Core
{
    /// <summary>Lays a hint, a container and assistive text around an input view.</summary>
    public class SfTextInputLayout : SfContentView
    {
        public static readonly BindableProperty HintProperty = BindableProperty.Create(nameof(Hint), typeof(string), typeof(SfTextInputLayout), string.Empty, propertyChanged: OnLayoutChanged);
        public static readonly BindableProperty HelperTextProperty = BindableProperty.Create(nameof(HelperText), typeof(string), typeof(SfTextInputLayout), string.Empty, propertyChanged: OnLayoutChanged);
        public static readonly BindableProperty ErrorTextProperty = BindableProperty.Create(nameof(ErrorText), typeof(string), typeof(SfTextInputLayout), string.Empty, propertyChanged: OnLayoutChanged);
        public static readonly BindableProperty HasErrorProperty = BindableProperty.Create(nameof(HasError), typeof(bool), typeof(SfTextInputLayout), false, propertyChanged: OnLayoutChanged);
        public static readonly BindableProperty ContainerTypeProperty = BindableProperty.Create(nameof(ContainerType), typeof(ContainerType), typeof(SfTextInputLayout), ContainerType.Filled, propertyChanged: OnLayoutChanged);
        public static readonly BindableProperty StrokeProperty = BindableProperty.Create(nameof(Stroke), typeof(Color), typeof(SfTextInputLayout), Colors.Gray, propertyChanged: OnLayoutChanged);
        public static readonly BindableProperty FocusedStrokeProperty = BindableProperty.Create(nameof(FocusedStroke), typeof(Color), typeof(SfTextInputLayout), Colors.Blue, propertyChanged: OnLayoutChanged);
        public static readonly BindableProperty HintLabelStyleProperty = BindableProperty.Create(nameof(HintLabelStyle), typeof(LabelStyle), typeof(SfTextInputLayout), null, propertyChanged: OnLayoutChanged, defaultValueCreator: b => new LabelStyle());
        public static readonly BindableProperty HelperLabelStyleProperty = BindableProperty.Create(nameof(HelperLabelStyle), typeof(LabelStyle), typeof(SfTextInputLayout), null, propertyChanged: OnLayoutChanged, defaultValueCreator: b => new LabelStyle());
        public static readonly BindableProperty ErrorLabelStyleProperty = BindableProperty.Create(nameof(ErrorLabelStyle), typeof(LabelStyle), typeof(SfTextInputLayout), null, propertyChanged: OnLayoutChanged, defaultValueCreator: b => new LabelStyle { TextColor = Colors.Red });

        private const double Spacing = 4;

        public SfTextInputLayout()
        {
            this.DrawingOrder = DrawingOrder.BelowContent;
        }

        public string Hint { get => (string)this.GetValue(HintProperty); set => this.SetValue(HintProperty, value); }

        public string HelperText { get => (string)this.GetValue(HelperTextProperty); set => this.SetValue(HelperTextProperty, value); }

        public string ErrorText { get => (string)this.GetValue(ErrorTextProperty); set => this.SetValue(ErrorTextProperty, value); }

        /// <summary>Gets or sets a value indicating whether the error text shows in place of the helper text.</summary>
        public bool HasError { get => (bool)this.GetValue(HasErrorProperty); set => this.SetValue(HasErrorProperty, value); }

        public ContainerType ContainerType { get => (ContainerType)this.GetValue(ContainerTypeProperty); set => this.SetValue(ContainerTypeProperty, value); }

        public Color Stroke { get => (Color)this.GetValue(StrokeProperty); set => this.SetValue(StrokeProperty, value); }

        public Color FocusedStroke { get => (Color)this.GetValue(FocusedStrokeProperty); set => this.SetValue(FocusedStrokeProperty, value); }

        public LabelStyle HintLabelStyle { get => (LabelStyle)this.GetValue(HintLabelStyleProperty); set => this.SetValue(HintLabelStyleProperty, value); }

        public LabelStyle HelperLabelStyle { get => (LabelStyle)this.GetValue(HelperLabelStyleProperty); set => this.SetValue(HelperLabelStyleProperty, value); }

        public LabelStyle ErrorLabelStyle { get => (LabelStyle)this.GetValue(ErrorLabelStyleProperty); set => this.SetValue(ErrorLabelStyleProperty, value); }

        private double EdgeSpace => this.ContainerType == ContainerType.None ? 0 : 12;

        /// <summary>Gets or sets a value indicating whether the hint shows above the input.</summary>
        public bool ShowHint { get; set; } = true;

        /// <summary>Gets or sets a value indicating whether space stays for empty helper and error labels (the stand-in keeps none either way).</summary>
        public bool ReserveSpaceForAssistiveLabels { get; set; } = true;

        /// <summary>Gets or sets the stroke thickness while the input has focus.</summary>
        public double FocusedStrokeThickness { get; set; } = 2;

        /// <summary>Gets or sets the stroke thickness while the input has no focus.</summary>
        public double UnfocusedStrokeThickness { get; set; } = 1;

        /// <summary>Gets or sets the space around the input within the container.</summary>
        public Thickness InputViewPadding { get; set; }

        /// <summary>Gets or sets the background of the container; null for the type's default.</summary>
        public Brush? ContainerBackground { get; set; }

        /// <summary>Gets or sets the corner radius of the outline.</summary>
        public CornerRadius OutlineCornerRadius { get; set; } = 4;

        /// <summary>Gets or sets a view shown at the end of the input.</summary>
        public View? TrailingView { get; set; }

        /// <summary>Gets or sets a value indicating whether a password input has a show/hide toggle.</summary>
        public bool EnablePasswordVisibilityToggle { get; set; }

        private double HintHeight => this.ShowHint ? (this.HintLabelStyle.FontSize * 1.2) + Spacing : 0;

        private string AssistiveText => this.HasError ? this.ErrorText : this.HelperText;

        private LabelStyle AssistiveStyle => this.HasError ? this.ErrorLabelStyle : this.HelperLabelStyle;

        private double AssistiveHeight => string.IsNullOrEmpty(this.AssistiveText) ? 0 : (this.AssistiveStyle.FontSize * 1.2) + Spacing;

        /// <inheritdoc/>
        protected override Size MeasureContent(double widthConstraint, double heightConstraint)
        {
            double content = this.Content?.Measure(Math.Max(0, widthConstraint - (2 * this.EdgeSpace)), double.PositiveInfinity).Height ?? 0;
            return new Size(widthConstraint, this.HintHeight + content + (2 * Spacing) + this.AssistiveHeight);
        }

        /// <inheritdoc/>
        protected override Size ArrangeContent(Rect bounds)
        {
            Thickness inset = this.InputViewPadding;
            this.Content?.Arrange(new Rect(bounds.X + this.EdgeSpace + inset.Left, bounds.Y + this.HintHeight + Spacing + inset.Top, Math.Max(0, bounds.Width - (2 * this.EdgeSpace) - inset.HorizontalThickness), this.Content.DesiredSize.Height));
            return bounds.Size;
        }

        /// <inheritdoc/>
        protected override void OnDraw(ICanvas canvas, RectF dirtyRect)
        {
            float bottom = (float)(dirtyRect.Height - this.AssistiveHeight);
            float top = this.ContainerType == ContainerType.Outlined ? (float)(this.HintHeight / 2) : 0;
            canvas.SaveState();
            canvas.StrokeColor = this.HasError ? this.ErrorLabelStyle.TextColor : this.Content?.IsFocused == true ? this.FocusedStroke : this.Stroke;
            canvas.StrokeSize = (float)(this.Content?.IsFocused == true ? this.FocusedStrokeThickness : this.UnfocusedStrokeThickness);
            if (this.ContainerBackground is SolidColorBrush background)
            {
                canvas.FillColor = background.Color;
                canvas.FillRectangle(0, top, dirtyRect.Width, bottom - top);
            }

            if (this.ContainerType == ContainerType.Outlined)
            {
                canvas.DrawRoundedRectangle(0, top, dirtyRect.Width, bottom - top, (float)this.OutlineCornerRadius.TopLeft);
            }
            else
            {
                if (this.ContainerType == ContainerType.Filled && this.ContainerBackground == null)
                {
                    canvas.FillColor = Colors.WhiteSmoke;
                    canvas.FillRectangle(0, top, dirtyRect.Width, bottom - top);
                }

                canvas.DrawLine(0, bottom, dirtyRect.Width, bottom);
            }

            canvas.RestoreState();
            canvas.DrawText(this.Hint ?? string.Empty, new Rect(this.EdgeSpace, 0, dirtyRect.Width - (2 * this.EdgeSpace), this.HintHeight), HorizontalAlignment.Left, VerticalAlignment.Center, this.HintLabelStyle);
            if (this.AssistiveHeight > 0)
            {
                canvas.DrawText(this.AssistiveText, new Rect(this.EdgeSpace, bottom, dirtyRect.Width - (2 * this.EdgeSpace), this.AssistiveHeight), HorizontalAlignment.Left, VerticalAlignment.Center, this.AssistiveStyle);
            }
        }

        private static void OnLayoutChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SfTextInputLayout layout = (SfTextInputLayout)bindable;
            layout.InvalidateMeasure();
            layout.InvalidateDrawable();
        }
    }
}
