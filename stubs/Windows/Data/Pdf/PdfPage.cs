// Stand-in for WinRT's Windows.Data.Pdf.PdfPage (Windows SDK): one page, rendered to PNG through the PDFtoImage package (PDFium, SkiaSharp).
using System.Drawing;
using System.Runtime.InteropServices.WindowsRuntime;
using PDFtoImage;
using Windows.Storage.Streams;

namespace Windows.Data.Pdf
{
    /// <summary>A page of a loaded PDF document.</summary>
    public sealed class PdfPage : IDisposable
    {
        #region Fields

        /// <summary>Device-independent pixels (1/96 inch) per point (1/72 inch).</summary>
        private const double PixelsPerPoint = 96.0 / 72.0;

        /// <summary>The document the page belongs to.</summary>
        private readonly PdfDocument document;

        /// <summary>The zero-based index of the page.</summary>
        private readonly uint index;

        /// <summary>The page size in points.</summary>
        private readonly SizeF pointSize;

        /// <summary>Whether the page was closed.</summary>
        private bool isDisposed;

        #endregion

        #region Constructor

        /// <summary>Initializes the page at the index of the document, of the given size in points.</summary>
        internal PdfPage(PdfDocument document, uint index, SizeF pointSize)
        {
            this.document = document;
            this.index = index;
            this.pointSize = pointSize;
        }

        #endregion

        #region Properties

        /// <summary>Gets the page size in device-independent pixels (1/96 inch).</summary>
        public Windows.Foundation.Size Size
        {
            get { return new Windows.Foundation.Size(this.pointSize.Width * PixelsPerPoint, this.pointSize.Height * PixelsPerPoint); }
        }

        #endregion

        #region Methods

        /// <summary>Renders the options' source rectangle of the page as a PNG of the destination size, written at the stream's position, and leaves the stream at the image's start.</summary>
        public Task RenderToStreamAsync(IRandomAccessStream outputStream, PdfPageRenderOptions options)
        {
            ArgumentNullException.ThrowIfNull(outputStream);
            ArgumentNullException.ThrowIfNull(options);
            ObjectDisposedException.ThrowIf(this.isDisposed, this);
            Stream target = outputStream.AsStream();
            Windows.Foundation.Rect source = options.SourceRect;
            if (source.Width <= 0 || source.Height <= 0)
            {
                source = new Windows.Foundation.Rect(0, 0, this.Size.Width, this.Size.Height);
            }

            double width = options.DestinationWidth;
            double height = options.DestinationHeight;
            if (width == 0 && height == 0)
            {
                width = source.Width;
                height = source.Height;
            }
            else if (width == 0)
            {
                width = height * source.Width / source.Height;
            }
            else if (height == 0)
            {
                height = width * source.Height / source.Width;
            }

            RenderOptions renderOptions = new RenderOptions(
                Width: Math.Max(1, (int)Math.Round(width)),
                Height: Math.Max(1, (int)Math.Round(height)),
                WithAnnotations: true,
                WithFormFill: true,
                WithAspectRatio: false,
                Bounds: new RectangleF((float)(source.X / PixelsPerPoint), (float)(source.Y / PixelsPerPoint), (float)(source.Width / PixelsPerPoint), (float)(source.Height / PixelsPerPoint)),
                DpiRelativeToBounds: true);

            return Task.Run(() =>
            {
                MemoryStream image = new MemoryStream();
                Conversion.SavePng(image, this.document.Data, (int)this.index, this.document.Password, renderOptions);
                long start = target.Position;
                image.Position = 0;
                image.CopyTo(target);
                target.Position = start;
            });
        }

        /// <summary>Closes the page.</summary>
        public void Dispose()
        {
            this.isDisposed = true;
        }

        #endregion
    }
}
