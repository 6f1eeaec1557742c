// Stand-in for .NET MAUI's Microsoft.Maui.Controls.Shapes.Line.
namespace Microsoft.Maui.Controls.Shapes
{
    /// <summary>A line shape.</summary>
    public class Line : Shape
    {
    }
}
