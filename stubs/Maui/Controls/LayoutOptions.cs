// Stand-in for .NET MAUI's Microsoft.Maui.Controls.LayoutOptions.
namespace Microsoft.Maui.Controls
{
    /// <summary>The alignment of a layout option.</summary>
    public enum LayoutAlignment
    {
        Start,
        Center,
        End,
        Fill,
    }

    /// <summary>How a view is placed in the space its parent gives it.</summary>
    public struct LayoutOptions : IEquatable<LayoutOptions>
    {
        public static readonly LayoutOptions Start = new LayoutOptions(LayoutAlignment.Start, false);
        public static readonly LayoutOptions Center = new LayoutOptions(LayoutAlignment.Center, false);
        public static readonly LayoutOptions End = new LayoutOptions(LayoutAlignment.End, false);
        public static readonly LayoutOptions Fill = new LayoutOptions(LayoutAlignment.Fill, false);
        public static readonly LayoutOptions StartAndExpand = new LayoutOptions(LayoutAlignment.Start, true);
        public static readonly LayoutOptions CenterAndExpand = new LayoutOptions(LayoutAlignment.Center, true);
        public static readonly LayoutOptions EndAndExpand = new LayoutOptions(LayoutAlignment.End, true);
        public static readonly LayoutOptions FillAndExpand = new LayoutOptions(LayoutAlignment.Fill, true);

        /// <summary>
        /// An alignment outside the four LayoutAlignment values is stored as given in this stub,
        /// unlike MAUI, whose constructor throws ArgumentOutOfRangeException for it.
        /// </summary>
        public LayoutOptions(LayoutAlignment alignment, bool expands)
        {
            this.Alignment = alignment;
            this.Expands = expands;
        }

        public LayoutAlignment Alignment { get; set; }

        public bool Expands { get; set; }

        public readonly bool Equals(LayoutOptions other) => this.Alignment == other.Alignment && this.Expands == other.Expands;

        public override readonly bool Equals(object? obj) => obj is LayoutOptions other && this.Equals(other);

        public override readonly int GetHashCode() => HashCode.Combine(this.Alignment, this.Expands);

        public static bool operator ==(LayoutOptions left, LayoutOptions right) => left.Equals(right);

        public static bool operator !=(LayoutOptions left, LayoutOptions right) => !left.Equals(right);
    }
}
