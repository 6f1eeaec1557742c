// Stand-in for .NET MAUI's Microsoft.Maui.Controls.Shapes.Ellipse.
namespace Microsoft.Maui.Controls.Shapes
{
    /// <summary>An ellipse.</summary>
    public class Ellipse : Shape
    {
    }
}
