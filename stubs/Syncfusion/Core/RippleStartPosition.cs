// Stand-in for Syncfusion.Maui.Core's ripple start positions (the maker's touch and hover effects).
namespace Syncfusion.Maui.Core
{
    /// <summary>Where a ripple starts.</summary>
    public enum RippleStartPosition
    {
        /// <summary>At the point pressed.</summary>
        Pressed,
    }
}
