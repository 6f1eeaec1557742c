// Stand-in for Syncfusion.Maui.Core's effect kinds (the maker's touch and hover effects).
namespace Syncfusion.Maui.Core
{
    /// <summary>The effects an effects view shows.</summary>
    [Flags]
    public enum SfEffects
    {
        /// <summary>No effect.</summary>
        None = 0,

        /// <summary>The hover highlight.</summary>
        Hover = 1,

        /// <summary>The touch ripple.</summary>
        Touch = 2,
    }
}
