// Stand-in for .NET MAUI's Microsoft.Maui.Controls.GradientStop.
namespace Microsoft.Maui.Controls
{
    /// <summary>A colour at a place of a gradient.</summary>
    public class GradientStop : Element
    {
        public Color? Color { get; set; }

        public float Offset { get; set; }
    }
}
