// Stand-in for .NET MAUI's Microsoft.Maui core primitives (Thickness, FlowDirection, text
// alignment, IView).
namespace Microsoft.Maui
{
    /// <summary>The thickness of a frame around a rectangle.</summary>
    public struct Thickness : IEquatable<Thickness>
    {
        public static readonly Thickness Zero = new Thickness(0);

        public Thickness(double uniformSize)
            : this(uniformSize, uniformSize, uniformSize, uniformSize)
        {
        }

        public Thickness(double horizontalSize, double verticalSize)
            : this(horizontalSize, verticalSize, horizontalSize, verticalSize)
        {
        }

        public Thickness(double left, double top, double right, double bottom)
        {
            this.Left = left;
            this.Top = top;
            this.Right = right;
            this.Bottom = bottom;
        }

        public double Left { get; set; }

        public double Top { get; set; }

        public double Right { get; set; }

        public double Bottom { get; set; }

        public readonly double HorizontalThickness => this.Left + this.Right;

        public readonly double VerticalThickness => this.Top + this.Bottom;

        public readonly bool IsEmpty => this.Left == 0 && this.Top == 0 && this.Right == 0 && this.Bottom == 0;

        public static implicit operator Thickness(double uniformSize) => new Thickness(uniformSize);

        public static bool operator ==(Thickness left, Thickness right) => left.Equals(right);

        public static bool operator !=(Thickness left, Thickness right) => !left.Equals(right);

        public readonly bool Equals(Thickness other) => this.Left == other.Left && this.Top == other.Top && this.Right == other.Right && this.Bottom == other.Bottom;

        public override readonly bool Equals(object? obj) => obj is Thickness other && this.Equals(other);

        public override readonly int GetHashCode() => HashCode.Combine(this.Left, this.Top, this.Right, this.Bottom);

        public override readonly string ToString() => $"{this.Left}, {this.Top}, {this.Right}, {this.Bottom}";
    }

    /// <summary>The direction of text and layout.</summary>
    public enum FlowDirection
    {
        MatchParent,
        LeftToRight,
        RightToLeft,
    }

    /// <summary>Text alignment.</summary>
    public enum TextAlignment
    {
        Start,
        Center,
        End,
        Justify,
    }

    /// <summary>How text breaks.</summary>
    public enum LineBreakMode
    {
        NoWrap,
        WordWrap,
        CharacterWrap,
        HeadTruncation,
        TailTruncation,
        MiddleTruncation,
    }

    /// <summary>A view that a layout measures and arranges.</summary>
    public interface IView
    {
        Size DesiredSize { get; }

        Rect Frame { get; }

        Size Measure(double widthConstraint, double heightConstraint);

        Size Arrange(Rect bounds);

        /// <summary>
        /// Unlike MAUI, where each view implements InvalidateArrange itself, the default
        /// InvalidateArrange in this stub only calls this method.
        /// </summary>
        void InvalidateMeasure();

        /// <summary>Invalidates the arrangement; the window lays out again.</summary>
        void InvalidateArrange() => this.InvalidateMeasure();
    }

    /// <summary>The handler that joins an element to its platform view.</summary>
    public interface IElementHandler
    {
        object? PlatformView { get; }

        object? VirtualView { get; }

        void DisconnectHandler();
    }

    /// <summary>The handler of a view.</summary>
    public interface IViewHandler : IElementHandler
    {
    }
}
