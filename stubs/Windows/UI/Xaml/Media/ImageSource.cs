// Stand-in for WinUI's Microsoft.UI.Xaml.Media.ImageSource (Windows App SDK).
namespace Microsoft.UI.Xaml.Media
{
    /// <summary>The source of an image.</summary>
    public class ImageSource
    {
    }
}
