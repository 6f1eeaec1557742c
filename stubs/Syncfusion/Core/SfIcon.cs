// Stand-in for Syncfusion.Maui.Core.Internals' built-in icons (the maker's icon font).
namespace Syncfusion.Maui.Core.Internals
{
    /// <summary>A built-in icon.</summary>
    public enum SfIcon
    {
        ArrowLeft,
        ArrowUp,
        ArrowRight,
        ArrowDown,
        More,
    }
}
