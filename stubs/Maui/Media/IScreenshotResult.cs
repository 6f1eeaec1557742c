// Stand-in for .NET MAUI's Microsoft.Maui.Media.IScreenshotResult: a captured image of a view.
namespace Microsoft.Maui.Media
{
    /// <summary>A captured image.</summary>
    public interface IScreenshotResult
    {
        /// <summary>Gets the width in pixels.</summary>
        int Width { get; }

        /// <summary>Gets the height in pixels.</summary>
        int Height { get; }

        /// <summary>Opens the image as PNG.</summary>
        Task<Stream> OpenReadAsync();

        /// <summary>Copies the image as PNG to a stream.</summary>
        Task CopyToAsync(Stream destination);
    }
}
