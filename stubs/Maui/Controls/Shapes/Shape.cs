// Stand-in for .NET MAUI's Microsoft.Maui.Controls.Shapes.Shape.
namespace Microsoft.Maui.Controls.Shapes
{
    /// <summary>A view that draws a shape.</summary>
    public abstract class Shape : View
    {
        public static readonly BindableProperty FillProperty = BindableProperty.Create(nameof(Fill), typeof(Brush), typeof(Shape), null);

        /// <summary>Gets or sets the brush that paints the inside of the shape.</summary>
        public Brush Fill { get => (Brush)this.GetValue(FillProperty); set => this.SetValue(FillProperty, value); }
    }
}
