// Stand-in for WinUI's Microsoft.UI.Xaml.Window (Windows App SDK): the platform window of a MAUI window.
namespace Microsoft.UI.Xaml
{
    /// <summary>A WinUI window.</summary>
    public class Window
    {
    }
}
