// Stand-in for .NET MAUI's Microsoft.Maui.Controls.Shapes.Rectangle.
namespace Microsoft.Maui.Controls.Shapes
{
    /// <summary>A rectangle shape.</summary>
    public class Rectangle : Shape
    {
    }
}
