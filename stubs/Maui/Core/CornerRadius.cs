// Stand-in for .NET MAUI's Microsoft.Maui.CornerRadius.
namespace Microsoft.Maui
{
    /// <summary>The radii of the four corners of a rectangle.</summary>
    public readonly struct CornerRadius
    {
        /// <summary>
        /// Unlike MAUI's CornerRadius, this stub defines no == or != operators.
        /// </summary>
        public CornerRadius(double uniformRadius)
            : this(uniformRadius, uniformRadius, uniformRadius, uniformRadius)
        {
        }

        public CornerRadius(double topLeft, double topRight, double bottomLeft, double bottomRight)
        {
            this.TopLeft = topLeft;
            this.TopRight = topRight;
            this.BottomLeft = bottomLeft;
            this.BottomRight = bottomRight;
        }

        public double TopLeft { get; }

        public double TopRight { get; }

        public double BottomLeft { get; }

        public double BottomRight { get; }

        public static implicit operator CornerRadius(double uniformRadius) => new CornerRadius(uniformRadius);
    }
}
