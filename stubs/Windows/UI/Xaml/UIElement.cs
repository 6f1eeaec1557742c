// Stand-in for WinUI's Microsoft.UI.Xaml.UIElement (Windows App SDK).
namespace Microsoft.UI.Xaml
{
    /// <summary>An element of a WinUI window.</summary>
    public class UIElement
    {
    }
}
