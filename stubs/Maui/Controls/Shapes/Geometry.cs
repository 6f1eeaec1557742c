// Stand-in for .NET MAUI's Microsoft.Maui.Controls.Shapes.Geometry.
namespace Microsoft.Maui.Controls.Shapes
{
    /// <summary>The outline that a path shape draws.</summary>
    public abstract class Geometry : BindableObject
    {
    }
}
