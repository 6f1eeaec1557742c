// Stand-in for .NET MAUI's Microsoft.Maui.Controls.Shapes.PathSegment.
namespace Microsoft.Maui.Controls.Shapes
{
    /// <summary>A part of a path figure.</summary>
    public abstract class PathSegment : BindableObject
    {
    }
}
