// Stand-in for .NET MAUI's Microsoft.Maui.Controls.Shadow.
namespace Microsoft.Maui.Controls
{
    /// <summary>A shadow under an element.</summary>
    public class Shadow : Element
    {
        public Brush? Brush { get; set; }

        public Point Offset { get; set; }

        public float Radius { get; set; }

        public float Opacity { get; set; } = 1;
    }
}
