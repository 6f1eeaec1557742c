// Stand-in for .NET MAUI's Microsoft.Maui.Controls.Shapes.Path.
namespace Microsoft.Maui.Controls.Shapes
{
    /// <summary>A shape drawn along a path.</summary>
    public class Path : Shape
    {
        public static readonly BindableProperty DataProperty = BindableProperty.Create(nameof(Data), typeof(Geometry), typeof(Path), null);

        /// <summary>Gets or sets the geometry.</summary>
        public Geometry? Data { get => (Geometry?)this.GetValue(DataProperty); set => this.SetValue(DataProperty, value); }
    }
}
