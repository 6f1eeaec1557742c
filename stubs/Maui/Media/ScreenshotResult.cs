// Stand-in for .NET MAUI's screenshot result (Microsoft.Maui.Media): the PNG of a captured view.
namespace Microsoft.Maui.Media
{
    /// <summary>A captured image held as PNG bytes.</summary>
    internal class ScreenshotResult : IScreenshotResult
    {
        #region Fields

        /// <summary>The PNG bytes.</summary>
        private readonly byte[] png;

        #endregion

        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="ScreenshotResult"/> class.</summary>
        internal ScreenshotResult(byte[] png, int width, int height)
        {
            this.png = png;
            this.Width = width;
            this.Height = height;
        }

        #endregion

        #region Properties

        /// <inheritdoc/>
        public int Width { get; }

        /// <inheritdoc/>
        public int Height { get; }

        #endregion

        #region Methods

        /// <inheritdoc/>
        public Task<Stream> OpenReadAsync()
        {
            return Task.FromResult<Stream>(new MemoryStream(this.png, false));
        }

        /// <inheritdoc/>
        public Task CopyToAsync(Stream destination)
        {
            return destination.WriteAsync(this.png, 0, this.png.Length);
        }

        #endregion
    }
}
