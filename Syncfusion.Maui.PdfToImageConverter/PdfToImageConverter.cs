using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Maui.Graphics;
using Windows.Data.Pdf;
using Windows.Storage.Streams;
using System.Linq;

namespace Syncfusion.Maui.PdfToImageConverter
{
    /// <summary>
    /// Represents a helper class for converting a PDF document to images.
    /// </summary>
    public class PdfToImageConverter : IDisposable
    {
        #region Fields

        /// <summary>
        /// The input stream to be converted.
        /// </summary>
        private Stream? m_stream;

        /// <summary>
        /// The password for accessing the input PDF stream.
        /// </summary>
        private string? m_password;

        /// <summary>  
        /// The PDF document instance  
        /// </summary>  
        private PdfDocument? m_document;

        /// <summary>
        /// The random access stream associated with this instance.
        /// </summary>
        private IRandomAccessStream? m_randomAccessStream;

        /// <summary>
        /// Count of pages in the converting document.
        /// </summary>
        private int m_pageCount = 0;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfToImageConverter"/> class.
        /// </summary>
        public PdfToImageConverter()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfToImageConverter"/> class with the specified input stream.
        /// </summary>
        /// <param name="inputStream">The input stream.</param>
        public PdfToImageConverter(Stream inputStream)
        {
            // The stream is only stored here. Nothing is read until PageCount or a conversion
            // first needs the document.
            if (inputStream == null)
                throw new ArgumentNullException(nameof(inputStream), "inputStream cannot be null");
            m_stream = inputStream;
        }

        /// <summary>  
        /// Initializes a new instance of the <see cref="PdfToImageConverter"/> class with the specified input stream and password.  
        /// </summary>  
        /// <param name="inputStream"> The Inputstream which have to be converting.</param> 
        /// <param name="password">Password for the specified input stream.</param>
        public PdfToImageConverter(Stream inputStream, string password)
        {
            if (inputStream == null)
                throw new ArgumentNullException(nameof(inputStream), "inputStream cannot be null");
            m_stream = inputStream;

            // An empty password is not stored, so m_password stays null and the document is opened
            // without a password.
            if (!string.IsNullOrEmpty(password))
            {
                m_password = password;
            }
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the count of pages in document.
        /// </summary>
        public int PageCount
        {
            get
            {
                // Zero means "not yet computed". A document that really has zero pages is queried
                // again on every read, though the loaded document is reused. Reading PageCount
                // also loads the document, which later conversions reuse.
                if (m_pageCount == 0)
                {
                    if (m_stream != null)
                    {
                        m_pageCount = GetPageCount(m_stream);
                    }
                }
                return m_pageCount;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Loads the given input stream.
        /// </summary>
        /// <param name="inputStream">The input stream.</param>
        public void Load(Stream inputStream)
        {
            // The count and document are cleared before the null check. A call that throws
            // therefore still drops the loaded document, while m_stream keeps the earlier stream,
            // which would be loaded again on next use.
            m_pageCount = 0;
            DisposeDocument();
            if (inputStream == null)
                throw new ArgumentNullException(nameof(inputStream), "inputStream cannot be null");
            m_stream = inputStream;
        }

        /// <summary>
        /// Loads the given input stream with the provided password.
        /// </summary>
        /// <param name="inputStream">The input stream.</param>
        /// <param name="password">The password for the input stream.</param>
        public void Load(Stream inputStream, string password)
        {
            // The password is stored as given, including null or empty. Both mean no password when
            // the document is loaded.
            m_pageCount = 0;
            DisposeDocument();
            if (inputStream == null)
                throw new ArgumentNullException(nameof(inputStream), "inputStream cannot be null");
            m_stream = inputStream;
            m_password = password;
        }

        /// <summary>
        /// Converts the PDF document to an array of image streams.
        /// </summary>
        /// <param name="scaleFactor">The scale factor for the conversion.</param>
        /// <returns>
        /// An array of Stream objects representing the converted image streams.
        /// </returns>
        public Stream[]? Convert(float scaleFactor = 1)
        {
            // Null when no stream has been given, as after the parameterless constructor with no
            // Load call.
            return m_stream != null ? ExportAsImage(m_stream, scaleFactor: scaleFactor) : null;
        }

        /// <summary>
        /// Converts the PDF document to an array of stream images with the specified size.
        /// </summary>
        /// <param name="size">The size of the images.</param>
        /// <param name="scaleFactor">The scale factor for resizing the images.</param>
        /// <returns>An array of stream images representing the converted PDF document.</returns>
        public Stream[]? Convert(Size size, float scaleFactor = 1)
        {
            return m_stream != null ? ExportAsImage(m_stream, size: size, scaleFactor: scaleFactor) : null;
        }

        /// <summary>
        /// Converts the PDF document to an array of image streams with specified bounds and scale factor.
        /// </summary>
        /// <param name="bounds">The cropping bounds of the images.</param>
        /// <param name="scaleFactor">The scale factor for resizing the images.</param>
        /// <returns>An array of image streams resulting from the conversion.</returns>
        public Stream[]? Convert(Rect bounds, float scaleFactor = 1)
        {
            return m_stream != null ? ExportAsImage(m_stream, cropRect: bounds, scaleFactor: scaleFactor) : null;
        }

        /// <summary>
        /// Converts the specified PDF page to a stream.
        /// </summary>
        /// <param name="pageIndex">The index of the PDF page to convert.</param>
        /// <param name="scaleFactor">The scale factor for resizing the image.</param>
        /// <returns>The converted stream image.</returns>
        public Stream? Convert(int pageIndex, float scaleFactor = 1)
        {
            Stream?[]? streams = m_stream != null ? ExportAsImage(m_stream, pageIndex, scaleFactor: scaleFactor) : null;
            // Null only when nothing is loaded or the export returned nothing. An out-of-range
            // pageIndex yields an empty stream, not null.
            return streams != null && streams.Length > 0 ? streams[0] : null;
        }

        /// <summary>
        /// Converts the specified PDF page to a Stream image with the specified size.
        /// </summary>
        /// <param name="pageIndex">The index of the PDF page to convert.</param>
        /// <param name="size">The size of the resulting image.</param>
        /// <param name="scaleFactor">The scale factor for resizing the image (default is 1).</param>
        /// <returns>The converted Stream image.</returns>
        public Stream? Convert(int pageIndex, Size size, float scaleFactor = 1)
        {
            Stream?[]? streams = m_stream != null ? ExportAsImage(m_stream, pageIndex, size: size, scaleFactor: scaleFactor) : null;
            return streams != null && streams.Length > 0 ? streams[0] : null;
        }

        /// <summary>
        /// Converts the specified PDF page to an image stream.
        /// </summary>
        /// <param name="pageIndex">The index of the PDF page to convert.</param>
        /// <param name="bounds">The cropping bounds of the image.</param>
        /// <param name="scaleFactor">The scale factor for resizing the image.</param>
        /// <returns>The converted image stream.</returns>
        public Stream? Convert(int pageIndex, Rect bounds, float scaleFactor = 1)
        {
            Stream?[]? streams = m_stream != null ? ExportAsImage(m_stream, pageIndex, cropRect: bounds, scaleFactor: scaleFactor) : null;
            return streams != null && streams.Length > 0 ? streams[0] : null;
        }

        /// <summary>
        /// Converts PDF pages in the specified range to streams.
        /// </summary>
        /// <param name="startPageIndex">The index of the starting page in the PDF document.</param>
        /// <param name="endPageIndex">The index of the ending page in the PDF document.</param>
        /// <param name="scaleFactor">The scale factor for resizing the images.</param>
        /// <returns>
        /// An array of converted streams.
        /// </returns>
        internal Stream?[]? Convert(int startPageIndex, int endPageIndex, float scaleFactor = 1)
        {
            Stream?[]? streams = m_stream != null ? ExportAsImage(m_stream, startPageIndex, endPageIndex, scaleFactor: scaleFactor) : null;
            // An empty result is reported as null, so callers only need to check for null.
            return streams != null && streams.Length > 0 ? streams : null;
        }

        /// <summary>
        /// Converts PDF pages within the specified range to stream images with the specified size.
        /// </summary>
        /// <param name="startPageIndex">The index of the starting page in the PDF document.</param>
        /// <param name="endPageIndex">The index of the ending page in the PDF document.</param>
        /// <param name="size">The desired size of the output images.</param>
        /// <param name="scaleFactor">The scale factor for resizing the images (default is 1).</param>
        /// <returns>An array of converted stream images.</returns>
        internal Stream?[]? Convert(int startPageIndex, int endPageIndex, Size size, float scaleFactor = 1)
        {
            Stream?[]? streams = m_stream != null ? ExportAsImage(m_stream, startPageIndex, endPageIndex, size: size, scaleFactor: scaleFactor) : null;
            return streams != null && streams.Length > 0 ? streams : null;
        }

        /// <summary>  
        /// Converts a range of PDF pages to stream images with the specified cropping bounds.  
        /// </summary>  
        /// <param name="startPageIndex"> The index of the starting page in the PDF document to convert, where the indexing starts at 0.</param>  
        /// <param name="endPageIndex">The index of the ending page in the PDF document to convert, where the indexing starts at 0.</param>  
        /// <param name="bounds">The cropping bounds of the images.</param>
        /// <param name="scaleFactor"> A factor by which to scale the resulting stream image (default is 1).</param>
        /// <returns> An array of converted stream images.</returns>
        internal Stream?[]? Convert(int startPageIndex, int endPageIndex, Rect bounds, float scaleFactor = 1)
        {
            Stream?[]? streams = m_stream != null ? ExportAsImage(m_stream, startPageIndex, endPageIndex, cropRect: bounds, scaleFactor: scaleFactor) : null;
            return streams != null && streams.Length > 0 ? streams : null;
        }

        /// <summary>  
        ///  Asynchronously converts the PDF document to images.
        /// </summary>  
        /// <param name="scaleFactor">The factor by which to scale the resulting stream image.</param>
        /// <param name="cancellationToken">The cancellation token to cancel the asynchronous operation.</param> 
        /// <returns>A task representing the asynchronous operation. The task result contains an array of Stream objects representing the converted images.</returns>  
        public async Task<Stream?[]?> ConvertAsync(float scaleFactor = 1, CancellationToken cancellationToken = default)
        {
            return m_stream != null ? await ExportAsImageAsync(m_stream, scaleFactor: scaleFactor, cancellationToken: cancellationToken) : null;
        }

        /// <summary>  
        ///  Asynchronously converts the PDF document to images with the specified size.
        /// </summary>  
        /// <param name="size">The size of the images.</param>
        /// <param name="scaleFactor"> A factor by which to scale the resulting stream image (default is 1).</param>
        /// <param name="cancellationToken">The cancellation token to cancel the asynchronous operation.</param> 
        /// <returns>A task representing the asynchronous operation. The task result contains an array of Stream objects representing the converted images.</returns>  
        public async Task<Stream?[]?> ConvertAsync(Size size, float scaleFactor = 1, CancellationToken cancellationToken = default)
        {
            return m_stream != null ? await ExportAsImageAsync(m_stream, size: size, scaleFactor: scaleFactor, cancellationToken: cancellationToken) : null;
        }

        /// <summary>  
        ///  Asynchronously converts the PDF document to images with specified cropping bounds.
        /// </summary>    
        /// <param name="bounds">The cropping bounds of the images.</param>
        /// <param name="scaleFactor"> A factor by which to scale the resulting stream image (default is 1).</param>
        /// <param name="cancellationToken">The cancellation token to cancel the asynchronous operation.</param> 
        /// <returns>A task representing the asynchronous operation. The task result contains an array of Stream objects representing the converted images.</returns>  
        public async Task<Stream?[]?> ConvertAsync(Rect bounds, float scaleFactor = 1, CancellationToken cancellationToken = default)
        {
            return m_stream != null ? await ExportAsImageAsync(m_stream, cropRect: bounds, scaleFactor: scaleFactor, cancellationToken: cancellationToken) : null;
        }

        /// <summary>  
        ///  Asynchronously converts the PDF page at a specific page index to an image.
        /// </summary>  
        /// <param name="pageIndex"> The index of the PDF page to convert, where indexing starts at 0.</param>
        /// <param name="scaleFactor"> A factor by which to scale the resulting stream image (default is 1).</param>
        /// <param name="cancellationToken">The cancellation token to cancel the asynchronous operation.</param> 
        /// <returns>A task representing the asynchronous operation. The task result contains the Stream of the converted image.</returns>  
        public async Task<Stream?> ConvertAsync(int pageIndex, float scaleFactor = 1, CancellationToken cancellationToken = default)
        {
            Stream[]? result = m_stream != null ? await ExportAsImageAsync(m_stream, pageIndex, scaleFactor: scaleFactor, cancellationToken: cancellationToken) : null;
            // A single pageIndex always produces exactly one entry, so index 0 is present whenever
            // the result is not null.
            return result != null ? result[0] : null;
        }

        /// <summary>  
        ///  Asynchronously converts the PDF page at a specific page index to an image with specified size.
        /// </summary> 
        /// <param name="pageIndex"> The index of the PDF page to convert, where indexing starts at 0.</param>
        /// <param name="size"> The size of the resulting images.</param>
        /// <param name="scaleFactor"> A factor by which to scale the resulting stream image (default is 1).</param>
        /// <param name="cancellationToken">The cancellation token to cancel the asynchronous operation.</param> 
        /// <returns>A task representing the asynchronous operation. The task result contains the Stream of the converted image.</returns>  
        public async Task<Stream?> ConvertAsync(int pageIndex, Size size, float scaleFactor = 1, CancellationToken cancellationToken = default)
        {
            Stream[]? result = m_stream != null ? await ExportAsImageAsync(m_stream, pageIndex, size: size, scaleFactor: scaleFactor, cancellationToken: cancellationToken) : null;
            return result != null ? result[0] : null;
        }

        /// <summary>  
        ///  Asynchronously converts the PDF page at a specific page index to an image with specified bounds.
        /// </summary>  
        /// <param name="pageIndex"> The index of the PDF page to convert, where indexing starts at 0.</param>
        /// <param name="bounds">The cropping bounds of the images.</param>
        /// <param name="scaleFactor"> A factor by which to scale the resulting stream image (default is 1).</param>
        /// <param name="cancellationToken">The cancellation token to cancel the asynchronous operation.</param> 
        /// <returns>A task representing the asynchronous operation. The task result contains the Stream of the converted image.</returns>  
        public async Task<Stream?> ConvertAsync(int pageIndex, Rect bounds, float scaleFactor = 1, CancellationToken cancellationToken = default)
        {
            Stream[]? result = m_stream != null ? await ExportAsImageAsync(m_stream, pageIndex, cropRect: bounds, scaleFactor: scaleFactor, cancellationToken: cancellationToken) : null;
            return result != null ? result[0] : null;
        }

        /// <summary>  
        ///  Asynchronously converts a range of PDF pages to images, starting from the specified startPageIndex and ending at the specified endPageIndex.
        /// </summary>  
        /// <param name="startPageIndex"> The index of the starting page in the PDF document to convert, where the indexing starts at 0.</param>  
        /// <param name="endPageIndex">The index of the ending page in the PDF document to convert, where the indexing starts at 0.</param>  
        /// <param name="scaleFactor"> A factor by which to scale the resulting stream image (default is 1).</param>
        /// <param name="cancellationToken">The cancellation token to cancel the asynchronous operation.</param> 
        /// <returns>A task representing the asynchronous operation. The task result contains an array of Stream objects representing the converted images.</returns>  
        internal async Task<Stream?[]?> ConvertAsync(int startPageIndex, int endPageIndex, float scaleFactor = 1, CancellationToken cancellationToken = default)
        {
            Stream[]? result = m_stream != null ? await ExportAsImageAsync(m_stream, startPageIndex, endPageIndex, scaleFactor: scaleFactor, cancellationToken: cancellationToken) : null;
            // The array is returned as produced, including empty streams for indexes past the last
            // page.
            return result != null ? result : null;
        }

        /// <summary>  
        ///  Asynchronously converts a range of PDF pages to images with the specified size, starting from the specified startPageIndex and ending at the specified endPageIndex.
        /// </summary>  
        /// <param name="startPageIndex"> The index of the starting page in the PDF document to convert, where the indexing starts at 0.</param>  
        /// <param name="endPageIndex">The index of the ending page in the PDF document to convert, where the indexing starts at 0.</param>  
        /// <param name="size">The size of the resulting images.</param>
        /// <param name="scaleFactor"> A factor by which to scale the resulting stream image (default is 1.0).</param>
        /// <param name="cancellationToken">The cancellation token to cancel the asynchronous operation.</param> 
        /// <returns>A task representing the asynchronous operation. The task result contains an array of Stream objects representing the converted images.</returns>  
        internal async Task<Stream?[]?> ConvertAsync(int startPageIndex, int endPageIndex, Size size, float scaleFactor = 1, CancellationToken cancellationToken = default)
        {
            Stream[]? result = m_stream != null ? await ExportAsImageAsync(m_stream, startPageIndex, endPageIndex, size: size, scaleFactor: scaleFactor, cancellationToken: cancellationToken) : null;
            return result != null ? result : null;
        }

        /// <summary>  
        ///  Asynchronously converts a range of PDF pages to images with the specified cropping bounds, starting from the specified startPageIndex and ending at the specified endPageIndex.
        /// </summary>  
        /// <param name="startPageIndex"> The index of the starting page in the PDF document to convert, where the indexing starts at 0.</param>  
        /// <param name="endPageIndex">The index of the ending page in the PDF document to convert, where the indexing starts at 0.</param>  
        /// <param name="bounds">The cropping bounds of the images.</param>
        /// <param name="scaleFactor"> A factor by which to scale the resulting stream image (default is 1).</param>
        /// <param name="cancellationToken">The cancellation token to cancel the asynchronous operation.</param> 
        /// <returns>A task representing the asynchronous operation. The task result contains an array of Stream objects representing the converted images.</returns>  
        internal async Task<Stream?[]?> ConvertAsync(int startPageIndex, int endPageIndex, Rect bounds, float scaleFactor = 1, CancellationToken cancellationToken = default)
        {
            Stream[]? result = m_stream != null ? await ExportAsImageAsync(m_stream, startPageIndex, endPageIndex, cropRect: bounds, scaleFactor: scaleFactor, cancellationToken: cancellationToken) : null;
            return result != null ? result : null;
        }
        #endregion

        #region IDisposable Implementation

        /// <summary>
        /// Disposes the PDF document and associated resources.
        /// </summary>
        public void Dispose()
        {
            // m_stream is kept, so a conversion after Dispose loads the same input again.
            m_pageCount = 0;
            DisposeDocument();
        }

        /// <summary>
        /// Exports the current PDF stream as an array of PNG streams.
        /// </summary>
        /// <param name="inputStream">The input Stream</param>
        /// <param name="pageIndex">The index of the starting page in the PDF document to convert, where the indexing starts at 0.</param>
        /// <param name="endIndex">The index of the ending page in the PDF document to convert, where the indexing starts at 0.</param>
        /// <param name="size"> The size of the resulting images.</param>
        /// <param name="cropRect">The cropping bounds of the images.</param>
        /// <param name="scaleFactor">A factor by which to scale the resulting stream image (default is 1).</param>
        /// <returns>An array of PNG streams representing the pages of the PDF document.</returns>
        private Stream[]? ExportAsImage(Stream inputStream, int? pageIndex = null, int? endIndex = null, Size? size = null, Rect? cropRect = null, float scaleFactor = 1)
        {
            // Runs the async export on the thread pool and blocks the caller until it finishes, so
            // the awaits inside do not resume on the caller's synchronization context. Failures
            // surface wrapped in an AggregateException through Result.
            return Task.Run(() => ExportAsImageAsync(inputStream, pageIndex, endIndex, size, cropRect, scaleFactor)).Result;
        }

        /// <summary>
        /// Exports the current PDF stream as an array of PNG streams asynchronously.
        /// </summary>
        /// <param name="inputStream">The input Stream</param>
        /// <param name="pageIndex">The index of the starting page in the PDF document to convert, where the indexing starts at 0.</param>
        /// <param name="endIndex">The index of the ending page in the PDF document to convert, where the indexing starts at 0.</param>
        /// <param name="size">The size of the image.</param>
        /// <param name="cropRect">The cropping bounds of the images.</param>
        /// <param name="scaleFactor">A factor by which to scale the resulting stream image (default is 1).</param>
        /// <param name="cancellationToken">The cancellation token to cancel the asynchronous operation.</param>
        /// <returns>A task representing the asynchronous operation. The task result contains an array of PNG streams representing the pages of the PDF document.</returns>
        private async Task<Stream[]?> ExportAsImageAsync(Stream inputStream, int? pageIndex = null, int? endIndex = null, Size? size = null, Rect? cropRect = null, float scaleFactor = 1, CancellationToken cancellationToken = default)
        {
            // The document is loaded once and reused by later conversions and PageCount until Load
            // or Dispose clears it. A true result from InitializeAsync means cancellation was seen
            // before loading, and the export returns null.
            if (m_document == null)
            {
                bool result = await InitializeAsync(inputStream, cancellationToken);
                if (result)
                    return null;
            }

            Stream[]? imageStreams = null;
            // A document with no pages skips rendering, leaving imageStreams null.
            if (m_document != null && m_document.PageCount != 0)
            {
                // PageCount is unsigned in WinRT and is cast so it can be compared with the int
                // indexes.
                int pageCount = (int)m_document.PageCount;

                // Picks the pages to render. With no pageIndex, every page is rendered. With no
                // endIndex, or a start past the end, only pageIndex is rendered. Otherwise the
                // range is inclusive, so start 2 and end 4 gives a count of 3 (pages 2, 3 and 4).
                List<int> indexes = pageIndex == null ? Enumerable.Range(0, pageCount).ToList() :
                    pageIndex > endIndex || endIndex == null ? new List<int>() { (int)pageIndex } : Enumerable.Range((int)pageIndex, (int)(endIndex - pageIndex + 1)).ToList();

                imageStreams = new Stream[indexes.Count];

                int index = 0;
                foreach (int i in indexes)
                {
                    // Fresh streams are made for every index, including out-of-range ones whose
                    // MemoryStream is returned empty.
                    InMemoryRandomAccessStream randomAccessStream = new();
                    MemoryStream memoryStream = new();
                    // An index at or past the page count is not rendered and raises no error. Its
                    // slot still receives an empty MemoryStream of length 0, so single-page
                    // callers get an empty stream rather than null for an out-of-range index.
                    if (pageCount > i)
                    {
                        // Cancellation is checked before and after fetching the page. On
                        // cancellation, every stream produced so far is disposed and null is
                        // returned, so callers never receive a partial set of images.
                        if (cancellationToken.IsCancellationRequested)
                        {
                            for (int j = 0; j < imageStreams.Length; j++)
                            {
                                imageStreams[j]?.Dispose();
                            }
                            Array.Clear(imageStreams, 0, imageStreams.Length);
                            imageStreams = null!;
                            return null;
                        }
                        // Each page is disposed as soon as it has been rendered, so only one page
                        // is held at a time.
                        using (PdfPage pdfPage = m_document.GetPage((uint)i))
                        {
                            if (cancellationToken.IsCancellationRequested)
                            {
                                for (int j = 0; j < imageStreams.Length; j++)
                                {
                                    imageStreams[j]?.Dispose();
                                }
                                Array.Clear(imageStreams, 0, imageStreams.Length);
                                imageStreams = null!;
                                return null;
                            }
                            PdfPageRenderOptions pdfPageRenderOptions = new();
                            Windows.Foundation.Size pageSize = pdfPage.Size;
                            double destWidth = pageSize.Width;
                            double destHeight = pageSize.Height;

                            // Size.Zero is treated the same as no size, so the page's own
                            // dimensions are used.
                            if (size != null && size != Microsoft.Maui.Graphics.Size.Zero)
                            {
                                destWidth = size.Value.Width;
                                destHeight = size.Value.Height;
                            }

                            // A crop rectangle takes precedence over the plain size branch.
                            // destWidth and destHeight are only used in the else branch. When a
                            // size is passed with a crop, the destination dimensions are left at
                            // the render options' defaults.
                            if (cropRect != null && cropRect != Microsoft.Maui.Graphics.Rect.Zero)
                            {
                                if (size == null)
                                {
                                    // Without a size, the output matches the crop area in pixels
                                    // times the scale. A 72-point-wide crop becomes 96 pixels, or
                                    // 192 at scale 2. The cast to uint drops any fraction.
                                    pdfPageRenderOptions.DestinationWidth = (uint)(ConvertPointToPixel(cropRect.Value.Width) * scaleFactor);
                                    pdfPageRenderOptions.DestinationHeight = (uint)(ConvertPointToPixel(cropRect.Value.Height) * scaleFactor);
                                }

                                // The source rectangle is converted from points to pixels but is
                                // not multiplied by scaleFactor. The scale applies only to the
                                // destination dimensions.
                                double x = (double)ConvertPointToPixel(cropRect.Value.X);
                                double y = (double)ConvertPointToPixel(cropRect.Value.Y);
                                double width = (double)ConvertPointToPixel(cropRect.Value.Width);
                                double height = (double)ConvertPointToPixel(cropRect.Value.Height);
                                pdfPageRenderOptions.SourceRect = new Windows.Foundation.Rect(x, y, width, height);
                            }
                            else
                            {
                                // Without a crop, the output is the page size or the requested
                                // size, times the scale. A 612 x 792 page at scale 1.5 gives 918 x
                                // 1188. The cast truncates fractions.
                                pdfPageRenderOptions.DestinationWidth = (uint)(destWidth * scaleFactor);
                                pdfPageRenderOptions.DestinationHeight = (uint)(destHeight * scaleFactor);
                            }
                            await pdfPage.RenderToStreamAsync(randomAccessStream, pdfPageRenderOptions);
                            Stream ras = randomAccessStream.AsStream();
                            // The rendered image is copied into a managed MemoryStream so that it
                            // outlives the WinRT stream disposed just below.
                            ras.CopyTo(memoryStream);
                            ras.Dispose();
                            randomAccessStream.Dispose();
                            pdfPageRenderOptions = null!;
                            // The copy leaves the position at the end. Rewinding lets callers read
                            // the image from the start without seeking.
                            if (memoryStream.Position != 0)
                                memoryStream.Position = 0;
                            // Reset variables for safety
                            pdfPageRenderOptions = null!;
                            pageSize = default;
                            ras = null!;
                        }
                    }
                    // The slot counter advances for every index, rendered or not, so each entry in
                    // the result lines up with its position in indexes.
                    imageStreams[index++] = memoryStream;
                    randomAccessStream = null!;
                    memoryStream = null!;
                }
            }
            return imageStreams.ToArray();
        }

        /// <summary>
        /// Disposes the PdfDocument and releases associated resources.
        /// </summary>
        private void DisposeDocument()
        {
            // Dropping the document forces the next conversion or PageCount read to reload from
            // m_stream. The caller's input stream is never disposed here and stays owned by the
            // caller.
            m_randomAccessStream?.Dispose();
            m_randomAccessStream = null!;
            m_document = null!;
        }

        /// <summary>
        /// Gets the total number of pages in the PDF document.
        /// </summary>
        /// <param name="inputStream">The input stream to be converted.</param>
        /// <returns>The total count of pages in the specified PDF document.</returns>
        private int GetPageCount(Stream inputStream)
        {
            int count = 0;
            if (inputStream != null)
            {
                if (m_document == null)
                {
                    // GetAwaiter().GetResult() rethrows a load failure directly instead of
                    // wrapping it. The cancellation flag returned by InitializeAsync is ignored
                    // here because no token is passed.
                    Task.Run(() => InitializeAsync(inputStream)).GetAwaiter().GetResult();
                }
                count = m_document != null ? (int)m_document.PageCount : 0;
            }
            return count;
        }

        /// <summary>
        /// Asynchronously initializes the PDF to image converter.
        /// </summary>
        /// <param name="inputStream">The input stream to be converted.</param>
        /// <param name="cancellationToken">The cancellation token to cancel the asynchronous operation.</param>
        /// <returns>A task representing the asynchronous operation.</returns>
        private async Task<bool> InitializeAsync(Stream inputStream, CancellationToken cancellationToken = default)
        {
            // Returning true signals cancellation to the caller before any stream is copied or
            // document loaded.
            if (cancellationToken.IsCancellationRequested)
                return true;
            m_randomAccessStream = await ConvertToRandomAccessStream(inputStream);
            // An empty or null password uses the overload without a password. An empty string
            // stored by Load therefore behaves like no password.
            m_document = string.IsNullOrEmpty(m_password) ? await PdfDocument.LoadFromStreamAsync(m_randomAccessStream) :
                await PdfDocument.LoadFromStreamAsync(m_randomAccessStream, m_password);

            return false;
        }

        /// <summary>
        /// Converts a value from points to pixels based on the display's DPI.
        /// </summary>
        /// <param name="value">The value in points to be converted.</param>
        /// <returns>The equivalent value in pixels based on the display's DPI.</returns>
        private double ConvertPointToPixel(double value)
        {
            // This ratio is 96/72 (72 points become 96 pixels). It is a fixed value, and the
            // actual display DPI is never queried.
            double dpiFactor = 1.3333333333333333;
            return value * dpiFactor;
        }

        /// <summary>
        /// Asynchronously converts a Stream to an IRandomAccessStream for Windows Runtime compatibility.
        /// </summary>
        /// <param name="memoryStream">The Stream to convert.</param>
        /// <returns>A task representing the asynchronous operation, containing the converted IRandomAccessStream.</returns>
        private async Task<IRandomAccessStream> ConvertToRandomAccessStream(Stream memoryStream)
        {
            InMemoryRandomAccessStream randomAccessStream = new();
            // The input is rewound and fully copied, so it must be seekable. Its position is left
            // at its end afterwards. The document reads from this in-memory copy, so later writes
            // to the caller's stream are not seen until the document is reloaded.
            memoryStream.Position = 0;
            // The whole PDF is buffered in memory twice here, once in this copy and once in the
            // random access stream.
            MemoryStream clonedMemoryStream = new();
            memoryStream.CopyTo(clonedMemoryStream);
            using (IOutputStream outputStream = randomAccessStream.GetOutputStreamAt(0))
            {
                using (DataWriter writer = new(outputStream))
                {
                    // StoreAsync commits the buffered bytes to the random access stream. Without
                    // it, the PDF loader would read an empty stream.
                    writer.WriteBytes(clonedMemoryStream.ToArray());
                    await writer.StoreAsync();
                    await outputStream.FlushAsync();
                    await writer.FlushAsync();
                    outputStream.Dispose();
                    // Detaching releases the writer's hold on the output stream, so disposing the
                    // writer does not act on that stream.
                    writer.DetachStream();
                    writer.Dispose();
                }
            }
            return randomAccessStream;
        }

        #endregion
    }
}
