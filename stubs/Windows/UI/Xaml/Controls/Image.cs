// Stand-in for WinUI's Microsoft.UI.Xaml.Controls.Image (Windows App SDK).
namespace Microsoft.UI.Xaml.Controls
{
    /// <summary>An element that shows an image.</summary>
    public class Image : UIElement
    {
        /// <summary>Gets or sets the name of the element.</summary>
        public string Name { get; set; } = string.Empty;

        /// <summary>Gets or sets the image shown.</summary>
        public Media.ImageSource? Source { get; set; }
    }
}
