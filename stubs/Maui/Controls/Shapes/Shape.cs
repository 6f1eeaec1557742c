// Stand-in for .NET MAUI's Microsoft.Maui.Controls.Shapes.Shape.
namespace Microsoft.Maui.Controls.Shapes
{
    /// <summary>A view that draws a shape.</summary>
    public abstract class Shape : View
    {
        public static readonly BindableProperty FillProperty = BindableProperty.Create(nameof(Fill), typeof(Brush), typeof(Shape), null);
        public static readonly BindableProperty StrokeProperty = BindableProperty.Create(nameof(Stroke), typeof(Brush), typeof(Shape), null);
        public static readonly BindableProperty StrokeThicknessProperty = BindableProperty.Create(nameof(StrokeThickness), typeof(double), typeof(Shape), 1d);

        /// <summary>Gets or sets the brush that paints the inside of the shape.</summary>
        public Brush Fill { get => (Brush)this.GetValue(FillProperty); set => this.SetValue(FillProperty, value); }

        /// <summary>Gets or sets the brush of the outline.</summary>
        public Brush Stroke { get => (Brush)this.GetValue(StrokeProperty); set => this.SetValue(StrokeProperty, value); }

        /// <summary>Gets or sets the thickness of the outline.</summary>
        public double StrokeThickness { get => (double)this.GetValue(StrokeThicknessProperty); set => this.SetValue(StrokeThicknessProperty, value); }
    }
}
