// Stand-in for .NET MAUI's Microsoft.Maui.ScrollOrientation.
namespace Microsoft.Maui
{
    /// <summary>The directions a scroll view scrolls in.</summary>
    public enum ScrollOrientation
    {
        Vertical,
        Horizontal,
        Both,
        Neither,
    }
}
