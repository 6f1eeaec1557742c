using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Graphics;
using System.IO;
using System.Threading;
using Size = Microsoft.Maui.Graphics.Size;
using Syncfusion.Maui.PdfToImageConverter;
using System.Threading.Tasks;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents class which is used to manage content of PDF.
    /// </summary>
    internal class PdfPageContentManager
    {
        /// <summary>
        /// Holds the reference of the page content provider instance ,the instance is used to provide
        /// the page content as image stream.
        /// </summary>
        private PdfToImageConverter.PdfToImageConverter m_pageContentProvider;
        /// <summary>
        /// Owned by this manager once passed to CreateNewPageContentProvider:
        /// DestroyCurrentPageContentProvider disposes it together with the converter that reads
        /// from it.
        /// </summary>
        private System.IO.Stream m_stream;

        #region Internal methods

        /// <summary>
        /// Creates an instance of PdfToImageConvert class based on the stream and password provided.
        /// </summary>
        /// <param name="pdfDocumentManager">PdfDocumentManager to be used with the created instance</param>
        /// <param name="stream">Stream which has the loaded PDF document</param>
        /// <param name="password">Document password </param>
        internal void CreateNewPageContentProvider(PdfDocumentManager pdfDocumentManager, Stream stream, string? password = null)
        {
            m_stream = stream;
            // A null password selects the constructor without a password. Any non-null value,
            // including an empty one, goes to the password overload.
            if (password == null)
            {
                m_pageContentProvider = new PdfToImageConverter.PdfToImageConverter(stream);
            }
            else
            {
                m_pageContentProvider = new PdfToImageConverter.PdfToImageConverter(stream, password);
            }
        }

        /// <summary>
        /// Destroy the current instance of page content provider
        /// </summary>
        internal void DestroyCurrentPageContentProvider()
        {
            // The converter is disposed before the stream it reads from, and both fields end up
            // null, so every GetPage* call returns null until a new provider is created.
            if (m_pageContentProvider != null)
            {
                m_pageContentProvider.Dispose();
            }
            if (m_stream != null)
            {
                m_stream.Dispose();
                m_stream = null;
            }
            m_pageContentProvider = null;
        }

        /// <summary>
        /// Returns the formatted (scaled) content of the page specified, with the page scaled to the size specified.
        /// This method will be called by the platform-dependent part of PDFViewer.
        /// You can either use this method to get the content of the page and do not want to handle platform specific code. 
        /// You can also use this method to facilitate scrolling through the pages.
        /// </summary>
        /// <param name="pageIndex">Index of the page for which the content is required</param>
        /// <param name="size">The target size to which the page has to be scaled and the content to be formatted to</param>
        /// <param name="zoomFactor">The zoom factor availbale for the document</param>
        /// <returns>Stream which has the scaled page content in PNG format</returns>
        internal Stream GetPage(int pageIndex, Size size, double zoomFactor)
        {
            // Returns null when no provider has been created yet or after it was destroyed.
            if (m_pageContentProvider == null)
                return null;

            // The scale passed to the converter is zoom times screen density. For example, zoom
            // 1.5 at density 2 renders at 3.
            var imageStream = m_pageContentProvider.Convert(pageIndex, size, (float)(zoomFactor * DeviceDensity));

            ValidateResult(imageStream);

            return imageStream;
        }
       
        /// <summary>
        /// Returns the formatted (scaled) content of the page specified, with the page scaled to the size specified.
        /// This method will be called by the platform-dependent part of PDFViewer in asynchronous manner and it will not block the main UI thread.
        /// You can either use this method to get the content of the page and do not want to handle platform specific code. 
        /// You can also use this method to facilitate scrolling through the pages.
        /// </summary>
        /// <param name="pageIndex">Index of the page for which the content is required</param>
        /// <param name="size">The target size to which the page has to be scaled and the content to be formatted to</param>
        /// <param name="zoomFactor">The zoom factor availbale for the document</param>
        /// <param name="cancellationToken">Indicates to stop the current task execution</param>
        /// <returns>Stream which has the scaled page content in PNG format</returns>
        internal async Task<Stream> GetPageAsync(int pageIndex, Size size, double zoomFactor, CancellationToken cancellationToken = default)
        {
            if (m_pageContentProvider == null)
                return null;

            var imageStream = await m_pageContentProvider.ConvertAsync(pageIndex, size, (float)(zoomFactor * DeviceDensity), cancellationToken);

            // The caller receives null when the token was cancelled after conversion finished.
            return ValidateResult(imageStream, cancellationToken);
        }

        /// <summary>
        /// Returns the formatted (scaled) content of the specified region of the page, with the region scaled to the size specified.
        /// This method will be called by the platform-dependent part of PDFViewer in asynchronous manner and it will not block the main UI thread.
        /// You can use this method to get the content of the page and do not want to handle platform specific code. 
        /// </summary>
        /// <param name="pageIndex">Index of the page for which the content is required</param>
        /// <param name="region">The region defined for the specified page</param>
        /// <param name="zoomFactor">The zoom factor available for the document</param>
        /// <param name="cancellationToken">Indicates to stop the current task execution</param>
        /// <returns>Stream which has the scaled page content in PNG format</returns>
        internal async Task<Stream> GetPageRegionAsync(int pageIndex, Rect region, double zoomFactor, CancellationToken cancellationToken = default)
        {
            if (m_pageContentProvider == null)
                return null;

            // The region overloads pass zoomFactor as given. DeviceDensity is not applied to them,
            // unlike GetPage and GetPageAsync.
            var imageStream = await m_pageContentProvider.ConvertAsync(pageIndex, region, (float)zoomFactor, cancellationToken);

            return ValidateResult(imageStream, cancellationToken);
        }

        /// <summary>
        /// Returns the formatted (scaled) content of the specified region of the page, with the region scaled to the size specified. You can use this method to get the content of the page and do not want to handle platform specific code. 
        /// </summary>
        /// <param name="pageIndex">Index of the page for which the content is required</param>
        /// <param name="region">The region defined for the specified page</param>
        /// <param name="zoomFactor">The zoom factor available for the document</param>
        /// <returns>Stream which has the scaled page content in PNG format</returns>
        internal Stream GetPageRegion(int pageIndex, Rect region, double zoomFactor)
        {
            if (m_pageContentProvider == null)
                return null;

            var imageStream = m_pageContentProvider.Convert(pageIndex, region, (float)zoomFactor);

            ValidateResult(imageStream);

            return imageStream;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Rewinds the image stream to position 0 so readers start at the first byte. If
        /// cancellation was requested while converting, the stream is disposed and null is
        /// returned, so callers treat a cancelled render the same as "no content". The synchronous
        /// callers pass the default token, which is never cancelled, so for them this only rewinds.
        /// </summary>
        Stream? ValidateResult(Stream? result, CancellationToken cancellationToken = default)
        {
            if (result != null)
            {
                result.Position = 0;
                if (cancellationToken.IsCancellationRequested)
                {
                    result.Dispose();
                    result = null;
                }
            }

            return result;
        }
        
        #endregion
        #region Fields
        /// <summary>
        /// Holds the device density information for content formatting
        /// </summary>
        internal double DeviceDensity = 1.0;
        #endregion
    }
}
