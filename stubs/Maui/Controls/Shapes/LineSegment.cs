// Stand-in for .NET MAUI's Microsoft.Maui.Controls.Shapes.LineSegment.
namespace Microsoft.Maui.Controls.Shapes
{
    /// <summary>A straight line to a point.</summary>
    public class LineSegment : PathSegment
    {
        /// <summary>Initializes a new instance of the <see cref="LineSegment"/> class.</summary>
        public LineSegment(Point point)
        {
            this.Point = point;
        }

        /// <summary>Gets or sets the point the line ends at.</summary>
        public Point Point { get; set; }
    }
}
