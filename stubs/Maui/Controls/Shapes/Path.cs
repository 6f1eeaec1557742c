// Stand-in for .NET MAUI's Microsoft.Maui.Controls.Shapes.Path.
namespace Microsoft.Maui.Controls.Shapes
{
    /// <summary>A shape drawn along a path.</summary>
    public class Path : Shape
    {
        public static readonly BindableProperty DataProperty = BindableProperty.Create(nameof(Data), typeof(PathF), typeof(Path), null);

        /// <summary>Gets or sets the path.</summary>
        public PathF? Data { get => (PathF?)this.GetValue(DataProperty); set => this.SetValue(DataProperty, value); }
    }
}
