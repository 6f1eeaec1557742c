// Stand-in for .NET MAUI's VisualElement.CaptureAsync: there is no renderer here, so a view can't be captured; the capture
// reports no image, as MAUI does on a platform that can't capture.
using Microsoft.Maui.Media;

namespace Microsoft.Maui.Controls
{
    /// <summary>Captures views.</summary>
    public static class VisualElementCaptureExtensions
    {
        /// <summary>Captures the view; without a renderer there is no image.</summary>
        public static Task<IScreenshotResult?> CaptureAsync(this VisualElement view)
        {
            return Task.FromResult<IScreenshotResult?>(null);
        }
    }
}
