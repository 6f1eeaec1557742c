using System;
using System.IO;
using System.Numerics;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Printing;
using Windows.Foundation;
using Windows.Graphics.Printing;
using Syncfusion.Maui.PdfToImageConverter;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Provides print related functions in PDF viewer for windows.
    /// </summary>
    internal class PrintService
    {
        #region Fields

        private int pageCount;

        private PrintDocument? printDocument;

        private IPrintDocumentSource? printDocumentSource;

        private nint activeWindow;

        private PrintManager? printManager;

        private PrintTask? printTask;

        private string printDocumentName = "document";

        private PdfToImageConverter.PdfToImageConverter? m_pageContentProvider;

        private float m_scaleFactor = 1;

        /// <summary>
        /// Set in RegisterForPrint and cleared on failure or on completion; while true, further
        /// print requests are ignored.
        /// </summary>
        private bool isPrintStarted = false;

        /// <summary>
        /// Action to be called on print task completed
        /// </summary>
        private Action? m_onPrintTaskcompleted;

        #endregion

        #region Internal methods

        /// <summary>
        /// Only a WinUI window handler prints; with any other handler nothing happens and the
        /// callback is not called.
        /// </summary>
        internal void Print(Stream documentStream, Microsoft.Maui.IElementHandler handler, int pageCount, PrintQuality printQuality, Action onPrintTaskCompleted)
        {
            try
            {
                if (handler?.PlatformView is Microsoft.UI.Xaml.Window window)
                {
                    float scaleFactor = GetScaleFactor(printQuality);
                    PrintDocument(documentStream, window, pageCount, scaleFactor, onPrintTaskCompleted);                        
                }
            }
            catch
            {
                // The caller still gets the callback when starting the print throws.
                onPrintTaskCompleted?.Invoke();
            }
        }

        /// <summary>
        /// Returns scale factor based on print quality
        /// </summary>
        /// <param name="quality">print quality.</param>
        /// <returns>scale factor</returns>
        private float GetScaleFactor(PrintQuality quality)
        {
            // Multiplies the size of each rendered page image, for example 2 for Medium; an
            // unknown quality gives 1.
            return quality switch
            {
                PrintQuality.Low => 0.5f,
                PrintQuality.Default => 1f,
                PrintQuality.Medium => 2f,
                PrintQuality.High => 3f,
                PrintQuality.Ultra => 5f,
                _ => 1f
            };
        }

        #region Print Document

        /// <summary>
        /// Prints the given document.
        /// </summary>
        /// <param name="inputDocumentStream">Stream for the document to be printed.</param>
        /// <param name="window">Current window.</param>
        /// <param name="totalPageCount">Total page count of the document.</param>
        /// <param name="scaleFactor">scale factor to be applied to page image to print</param>
        /// <param name="onPrintTaskCompleted">Actiont to be called on print task completed</param>
        internal async void PrintDocument(Stream inputDocumentStream, Microsoft.UI.Xaml.Window window, int totalPageCount, float scaleFactor, Action onPrintTaskCompleted)
        {
            // A request while a print is running returns without calling onPrintTaskCompleted.
            if (isPrintStarted)
                return;

            try
            {
                // Stored before registering, because the print events read these fields.
                m_scaleFactor = scaleFactor;

                m_onPrintTaskcompleted = onPrintTaskCompleted;

                // Create a PdfToImageConverter instance
                m_pageContentProvider = new PdfToImageConverter.PdfToImageConverter(inputDocumentStream);

                // Get the active window handle and cast it into nint type
                activeWindow = WinRT.Interop.WindowNative.GetWindowHandle(window);

                // Both the preview count and AddPages use this count, not the converter's.
                this.pageCount = totalPageCount;

                // Register for the print
                RegisterForPrint();

                // Show the printer UI
                await PrintManagerInterop.ShowPrintUIForWindowAsync(activeWindow);
            }
            catch
            {
                // Unhooks the request handler so the next attempt registers once again.
                isPrintStarted = false;
                if (printManager != null)
                {
                    printManager.PrintTaskRequested -= new TypedEventHandler<PrintManager, PrintTaskRequestedEventArgs>(PrintTaskRequested);
                    printManager = null;
                }
                m_pageContentProvider?.Dispose();
                m_pageContentProvider = null;
                onPrintTaskCompleted?.Invoke();
            }
        }

        /// <summary>
        /// Convert the given stream to random access stream.
        /// </summary>
        /// <param name="stream">Stream to be converted</param>
        /// <returns>Converted random access stream</returns>
        private async Task<Windows.Storage.Streams.IRandomAccessStream> ConvertToRandomAccessStream(Stream stream)
        {
            // CopyTo reads from the stream's current position.
            var contentStream = new MemoryStream();

            stream.CopyTo(contentStream);

            Windows.Storage.Streams.InMemoryRandomAccessStream randomAccessStream = new();

            using (Windows.Storage.Streams.IOutputStream outputStreamAt = randomAccessStream.GetOutputStreamAt(0))
            {
                using (var dataWriter = new Windows.Storage.Streams.DataWriter(outputStreamAt))
                {
                    // WriteBytes only buffers; StoreAsync below commits the bytes to the stream.
                    var dataWriterTask = new Task(() => dataWriter.WriteBytes(contentStream.ToArray()));

                    dataWriterTask.Start();

                    await dataWriterTask;

                    await dataWriter.StoreAsync();

                    await outputStreamAt.FlushAsync();

                    await dataWriter.FlushAsync();

                    outputStreamAt.Dispose();

                    // Detached before Dispose so disposing the writer does not close the stream it
                    // wrote to.
                    dataWriter.DetachStream();

                    dataWriter.Dispose();
                }
            }

            contentStream.Dispose();

            // The caller owns the returned stream and disposes it.
            return randomAccessStream;
        }

        #endregion

        #region Register for print

        /// <summary>
        /// Registers print options.
        /// </summary>
        private void RegisterForPrint()
        {
            // Set before any handler is attached, so a second PrintDocument call is already
            // blocked.
            isPrintStarted = true;

            printDocument = new PrintDocument();
            printDocumentSource = printDocument.DocumentSource;

            // Register the print events.
            printDocument.Paginate += new PaginateEventHandler(CreatePrintPreviewPages);
            printDocument.GetPreviewPage += new GetPreviewPageEventHandler(GetPrintPreviewPage);
            printDocument.AddPages += new AddPagesEventHandler(AddPrintPages);

            // The print manager is bound to the window handle taken in PrintDocument; the handler
            // must be attached before the print UI is shown.
            printManager = PrintManagerInterop.GetForWindow(activeWindow);
            printManager.PrintTaskRequested += new TypedEventHandler<PrintManager, PrintTaskRequestedEventArgs>(PrintTaskRequested);
        }

        /// <summary>
        /// Occurs when the page count is changed.
        /// </summary>
        /// <param name="sender">sender.</param>
        /// <param name="e">paginate event args</param>
        private void CreatePrintPreviewPages(object sender, PaginateEventArgs e)
        {
            e.PrintTaskOptions.PrintQuality = Windows.Graphics.Printing.PrintQuality.Fax;
            // Indicate the count of the pages to be previewed.
            PrintDocument printDocument = (PrintDocument)sender;
            // The count is final, taken from the caller's page count.
            printDocument.SetPreviewPageCount(pageCount, PreviewPageCountType.Final);
        }

        /// <summary>
        /// Occurs when the page is loaded to be previewed.
        /// </summary>
        /// <param name="sender">sender.</param>
        /// <param name="e">paginate event args.</param>
        private async void GetPrintPreviewPage(object? sender, GetPreviewPageEventArgs e)
        {
            PrintDocument document = (PrintDocument)sender!;

            // Preview page numbers are 1-based while the converter takes 0-based indexes: page 1
            // is index 0.
            Stream? pdfPageStream = m_pageContentProvider?.Convert(e.PageNumber - 1, m_scaleFactor);

            if (pdfPageStream != null)
            {
                Windows.Storage.Streams.IRandomAccessStream stream = await ConvertToRandomAccessStream(pdfPageStream);

                Microsoft.UI.Xaml.Controls.Image pdfPage = new Microsoft.UI.Xaml.Controls.Image();
                pdfPage.Name = Guid.NewGuid().ToString();
                BitmapImage bitmap = new BitmapImage();
                // Rewound so the bitmap reads the image from its start.
                stream.Seek(0);
                bitmap.SetSource(stream);
                pdfPage.Source = bitmap;
                stream.Dispose();

                document.SetPreviewPage(e.PageNumber, pdfPage);
            }

            pdfPageStream?.Dispose();
        }

        /// <summary>
        /// Occurs after the user prints the document.
        /// </summary>
        /// <param name="sender">sender.</param>
        /// <param name="e">paginate event args.</param>
        private async void AddPrintPages(object? sender, AddPagesEventArgs e)
        {

            // Every page, 0 to pageCount - 1, is rendered and added in order.
            for (int i = 0; i < pageCount; i++)
            {
                Stream? pdfPageStream = m_pageContentProvider?.Convert(i, m_scaleFactor);

                if (pdfPageStream != null)
                {
                    Windows.Storage.Streams.IRandomAccessStream randomStream = await ConvertToRandomAccessStream(pdfPageStream);

                    Microsoft.UI.Xaml.Controls.Image pdfPage = new Microsoft.UI.Xaml.Controls.Image();
                    BitmapImage bitmap = new BitmapImage();
                    randomStream.Seek(0);
                    bitmap.SetSource(randomStream);
                    pdfPage.Source = bitmap;
                    randomStream.Dispose();

                    printDocument?.AddPage(pdfPage);
                }

                pdfPageStream?.Dispose();
            }

            // Called after the last page so the print can go ahead; the handlers are detached only
            // afterwards.
            printDocument?.AddPagesComplete();

            if(printDocument!=null)
            {
                // Unregister all the print based events.
                printDocument.Paginate -= new PaginateEventHandler(CreatePrintPreviewPages);
                printDocument.GetPreviewPage -= new GetPreviewPageEventHandler(GetPrintPreviewPage);
                printDocument.AddPages -= new AddPagesEventHandler(AddPrintPages);
            }            
        }

        /// <summary>
        /// Occurs when print is requested.
        /// </summary>
        /// <param name="sender">sender.</param>
        /// <param name="e">PrintTaskRequestedEventArgs .</param>
        private void PrintTaskRequested(PrintManager sender, PrintTaskRequestedEventArgs e)
        {
            // The document source is handed over when the print task asks for it.
            printTask = e.Request.CreatePrintTask(printDocumentName, new Windows.Graphics.Printing.PrintTaskSourceRequestedHandler(sourceRequested => sourceRequested.SetSource(printDocumentSource)));
            printTask.Completed += new TypedEventHandler<PrintTask, PrintTaskCompletedEventArgs>(PrintTask_Completed);
        }

        /// <summary>
        /// Occurs when print task is completed.
        /// </summary>
        /// <param name="sender">sender.</param>
        /// <param name="args">PrintTaskCompletedEventArgs .</param>
        private void PrintTask_Completed(PrintTask sender, PrintTaskCompletedEventArgs args)
        {
            // Only when both the task and the manager are set are their handlers released and
            // isPrintStarted cleared.
            if(printTask != null && printManager != null)
            {
                isPrintStarted = false;
                printTask.Completed -= new TypedEventHandler<PrintTask, PrintTaskCompletedEventArgs>(PrintTask_Completed);
                printManager.PrintTaskRequested -= new TypedEventHandler<PrintManager, PrintTaskRequestedEventArgs>(PrintTaskRequested);
                printTask = null;
                printManager = null;
            }

            if (m_pageContentProvider != null)
            {
                m_pageContentProvider.Dispose();
                m_pageContentProvider = null;
            }

            if (printDocument != null || printDocumentSource != null)
            {
                printDocument = null;
                printDocumentSource = null;
            }

            // Called on completion whatever the result, since the event arguments are not read.
            m_onPrintTaskcompleted?.Invoke();
        }
        #endregion
        #endregion
    }
}
