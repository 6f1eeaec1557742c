// Stand-in for .NET MAUI's Microsoft.Maui.GridLength.
namespace Microsoft.Maui
{
    /// <summary>The length of a grid column or row: absolute, automatic or a share of the rest.</summary>
    public readonly struct GridLength
    {
        public static readonly GridLength Auto = new GridLength(1, GridUnitType.Auto);
        public static readonly GridLength Star = new GridLength(1, GridUnitType.Star);

        public GridLength(double value)
            : this(value, GridUnitType.Absolute)
        {
        }

        public GridLength(double value, GridUnitType type)
        {
            this.Value = value;
            this.GridUnitType = type;
        }

        public double Value { get; }

        public GridUnitType GridUnitType { get; }

        public bool IsAbsolute => this.GridUnitType == GridUnitType.Absolute;

        public bool IsAuto => this.GridUnitType == GridUnitType.Auto;

        public bool IsStar => this.GridUnitType == GridUnitType.Star;

        public static implicit operator GridLength(double absoluteValue) => new GridLength(absoluteValue);
    }
}
