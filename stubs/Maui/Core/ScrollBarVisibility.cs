// Stand-in for .NET MAUI's Microsoft.Maui.ScrollBarVisibility.
namespace Microsoft.Maui
{
    /// <summary>When a scroll bar shows.</summary>
    public enum ScrollBarVisibility
    {
        Default,
        Always,
        Never,
    }
}
