// Stand-in for .NET MAUI's Microsoft.Maui.Controls.LinearGradientBrush.
namespace Microsoft.Maui.Controls
{
    /// <summary>A brush of colours along a line.</summary>
    public class LinearGradientBrush : Brush
    {
        public Point StartPoint { get; set; }

        public Point EndPoint { get; set; } = new Point(1, 1);

        public GradientStopCollection GradientStops { get; set; } = new GradientStopCollection();

        public override bool IsEmpty => this.GradientStops.Count == 0;
    }
}
