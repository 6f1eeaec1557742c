// Stand-in for .NET MAUI's Microsoft.Maui.Controls.Shapes.Shape.
namespace Microsoft.Maui.Controls.Shapes
{
    /// <summary>The base of shapes.</summary>
    public abstract class Shape : View
    {
    }
}
