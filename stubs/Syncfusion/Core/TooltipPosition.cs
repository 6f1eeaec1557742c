// Stand-in for Syncfusion.Maui.Core's tooltip positions (the maker's tooltip).
namespace Syncfusion.Maui.Core
{
    /// <summary>Where a tooltip shows beside its target.</summary>
    public enum TooltipPosition
    {
        Left,
        Right,
        Top,
        Bottom,
        Start,
    }
}
