// Stand-in for .NET MAUI's Microsoft.Maui.Controls.Border: one content view inside a padding and a stroke.
namespace Microsoft.Maui.Controls
{
    /// <summary>Draws a border around its content.</summary>
    [ContentProperty(nameof(Content))]
    public class Border : View, IContentView
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(Border), null, propertyChanged: OnContentChanged);
        public static readonly BindableProperty StrokeProperty = BindableProperty.Create(nameof(Stroke), typeof(Brush), typeof(Border), null);
        public static readonly BindableProperty StrokeThicknessProperty = BindableProperty.Create(nameof(StrokeThickness), typeof(double), typeof(Border), 1d, propertyChanged: (b, o, n) => ((Border)b).InvalidateMeasure());
        /// <summary>
        /// This stub gives no stroke shape by default, unlike MAUI, whose Border starts with a
        /// rectangle.
        /// </summary>
        public static readonly BindableProperty StrokeShapeProperty = BindableProperty.Create(nameof(StrokeShape), typeof(Shapes.Shape), typeof(Border), null);
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Border), Thickness.Zero, propertyChanged: (b, o, n) => ((Border)b).InvalidateMeasure());

        /// <summary>Gets or sets the content.</summary>
        public View? Content { get => (View?)this.GetValue(ContentProperty); set => this.SetValue(ContentProperty, value); }

        /// <summary>Gets or sets the brush of the stroke.</summary>
        public Brush? Stroke { get => (Brush?)this.GetValue(StrokeProperty); set => this.SetValue(StrokeProperty, value); }

        /// <summary>Gets or sets the thickness of the stroke.</summary>
        public double StrokeThickness { get => (double)this.GetValue(StrokeThicknessProperty); set => this.SetValue(StrokeThicknessProperty, value); }

        /// <summary>Gets or sets the shape of the stroke.</summary>
        public Shapes.Shape? StrokeShape { get => (Shapes.Shape?)this.GetValue(StrokeShapeProperty); set => this.SetValue(StrokeShapeProperty, value); }

        /// <summary>Gets or sets the padding inside the stroke.</summary>
        public Thickness Padding { get => (Thickness)this.GetValue(PaddingProperty); set => this.SetValue(PaddingProperty, value); }

        object? IContentView.Content => this.Content;

        internal override IEnumerable<Element> LogicalChildrenInternal => this.Content == null ? Array.Empty<Element>() : new Element[] { this.Content };

        /// <inheritdoc/>
        protected override Size MeasureOverride(double widthConstraint, double heightConstraint)
        {
            double horizontal = this.Padding.HorizontalThickness + (2 * this.StrokeThickness);
            double vertical = this.Padding.VerticalThickness + (2 * this.StrokeThickness);
            Size content = this.Content?.Measure(Math.Max(0, widthConstraint - horizontal), Math.Max(0, heightConstraint - vertical)) ?? Size.Zero;
            return new Size(content.Width + horizontal, content.Height + vertical);
        }

        /// <inheritdoc/>
        protected override Size ArrangeOverride(Rect bounds)
        {
            this.Frame = this.ComputeFrame(bounds);
            double stroke = this.StrokeThickness;
            Thickness padding = this.Padding;
            this.Content?.Arrange(new Rect(stroke + padding.Left, stroke + padding.Top, Math.Max(0, this.Width - padding.HorizontalThickness - (2 * stroke)), Math.Max(0, this.Height - padding.VerticalThickness - (2 * stroke))));
            return this.Frame.Size;
        }

        private static void OnContentChanged(BindableObject bindable, object oldValue, object newValue)
        {
            Border border = (Border)bindable;
            if (oldValue is View old)
            {
                old.Parent = null;
            }

            if (newValue is View content)
            {
                content.Parent = border;
            }

            border.InvalidateMeasure();
        }
    }
}
