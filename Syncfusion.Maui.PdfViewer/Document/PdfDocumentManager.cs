/*
 * Loads a PDF from a stream or a byte array into two PdfLoadedDocument instances. LoadedDocument
 * serves the form field loader, the annotation loader, text extraction and coordinate conversion.
 * RenderingLoadedDocument has its form fields removed and its annotations hidden, and is then
 * given to the PdfPageContentManager for drawing. Encrypted files are re-saved into memory with
 * permissions cleared, and XFA forms, load errors and missing passwords are reported through
 * events. StartLoading stacks all pages vertically in PagesBoundsInfo, centred on the widest page,
 * raises DocumentLoadingCompleted and then loads form fields and afterwards annotations on
 * background tasks. Layout and documents accumulate per load, so UnloadCurrentDocument stops the
 * loops and tasks, disposes both documents and resets the layout before the next load.
 */
using System;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Of the properties, only PageCount raises PropertyChanged, and it does so both when a
    /// document loads and when ResetData sets it back to 0.
    /// </summary>
    internal class PdfDocumentManager : System.ComponentModel.INotifyPropertyChanged
    {
        #region Fields
        /// <summary>
        /// countOfPagesParsed.
        /// </summary>
        private int m_pageCount = 0;

        /// <summary>
        /// totalDocumentHeight.
        /// </summary>
        private double m_totalDocumentHeight = 0;

        /// <summary>
        /// m_pageSpacing.
        /// </summary>
        private double m_pageSpacing = 4.0;

        /// <summary>
        /// CancellationTokenSource.
        /// </summary>
        private CancellationTokenSource? m_cancellationTokenSource = null;

        /// <summary>
        /// Form field cancellation token source.
        /// </summary>
        private CancellationTokenSource? m_formFieldLoadingCancellationTokenSource = null;

        /// <summary>
        /// Created only in the continuation of the form field task, so it stays null until form
        /// fields have loaded successfully; LoadPages and LoadAnnotations also check it for
        /// cancellation.
        /// </summary>
        private CancellationTokenSource? m_annotationLoadingCancellationTokenSource = null;

        /// <summary>
        /// Second copy of the document, used only for drawing: RemoveFormFieldFromRenderingDocument
        /// strips its fields and ProcessAnnotations hides its annotations, so LoadedDocument stays
        /// unmodified.
        /// </summary>
        private PdfLoadedDocument? RenderingLoadedDocument;

        /// <summary>
        /// Stored by StartLoading only after page layout, so it stays null when the load stops
        /// earlier.
        /// </summary>
        internal string? Password = null;

        /// <summary>
        /// Created on the first completed load and then reused through SetData;
        /// UnloadCurrentDocument sets it back to null.
        /// </summary>
        private DocumentLoadedEventArgs? m_documentLoadedEventArgs;
        /// <summary>
        /// LoadPages sets this to false while it lays out pages, and the failure paths set it to
        /// true; UnloadCurrentDocument blocks until it is true.
        /// </summary>
        private bool loadingPagesCancelledOrCompleted = false;

        private double? m_screenSpace;

        /// <summary>
        /// Page size multiplier to identify the created the pages size difference.
        /// </summary>
        private double pageSizeMultiplier = 1.0;
        /// <summary>
        /// Started from the continuation of formFieldLoadingTask, so annotations load only after
        /// form fields load.
        /// </summary>
        private Task? annotationsLoadingTask;
        /// <summary>
        /// Runs LoadForm on a long-running thread-pool task started by StartLoading.
        /// </summary>
        private Task? formFieldLoadingTask;

        /// <summary>
        /// Set by UnloadCurrentDocument and cleared at the start of StartLoading; LoadPages,
        /// RemoveFormFieldFromRenderingDocument and the task continuation check it to stop early.
        /// </summary>
        private bool isUnloadingStarted;

        /// <summary>
        /// Flag to identify whether the flatoptions is present or not
        /// </summary>
        private FlattenOptions? flattenOptions = FlattenOptions.None;
        #endregion

        #region Public events

        /// <summary>
        /// Raised by NotifyDocumentLoadingCompleted right after layout, before the background form
        /// field and annotation tasks finish.
        /// </summary>
        internal event EventHandler<DocumentLoadedEventArgs>? DocumentLoadingCompleted;

        /// <summary>
        /// Raised by InvokeDocumentLoadFailed for XFA forms, load exceptions and cancelled loads.
        /// </summary>
        internal event EventHandler<DocumentLoadFailedEventArgs>? DocumentLoadingFailed;

        /// <summary>
        /// Raised instead of a failure when a load without a password hits the invalid password
        /// exception message.
        /// </summary>
        internal event EventHandler<PasswordRequestedEventArgs>? PasswordRequested;

        /// <summary>
        /// Raised after both documents have opened with the supplied password, before the XFA
        /// check.
        /// </summary>
        internal event EventHandler<EventArgs>? PasswordVerified;

        #endregion
        #region Internal properties

        /// <summary>
        /// Layout rectangle of each page, keyed by zero-based page index, in scaled client units
        /// with pages stacked top to bottom.
        /// </summary>
        internal Dictionary<int, Rect>? PagesBoundsInfo { get; private set; }

        internal PdfPageContentManager? PageContentManager { get; private set; }

        internal PdfLoadedDocument? LoadedDocument { get; private set; }

        internal double MaxPageWidth { get; set; } = 0;

        private double MaxPageSizeMultiplier { get; set; } = 0.0;

        /// <summary>
        /// The setter also copies the value into the static AnnotationConstants.PageSizeMultiplier,
        /// so all code reading that static sees the latest multiplier.
        /// </summary>
        internal double PageSizeMultiplier
        {
            get
            {
                return pageSizeMultiplier;
            }
            set
            {
                pageSizeMultiplier = value;
                AnnotationConstants.PageSizeMultiplier = value;
            }
        }

        internal double DeviceDensity { get; set; } = 1;

        internal TextInfoManager? TextInfoManager { get; set; }

        internal AnnotationsLoader? annotationsLoader;

        internal int PageCount
        {
            get
            {
                return m_pageCount;
            }

            private set
            {
                m_pageCount = value;
                OnPropertyChanged(nameof(PageCount));
            }
        }

        /// <summary>
        /// Only read here; whoever assigns it can cancel a load in progress before or during page
        /// layout.
        /// </summary>
        internal CancellationTokenSource? CancellationTokenSource
        {
            get { return m_cancellationTokenSource; }
            set { m_cancellationTokenSource = value; }
        }

        /// <summary>
        /// Set to false on every path out of StartLoading and in InvokeDocumentLoadFailed.
        /// </summary>
        internal bool IsLoadingInProgress { get; set; } = false;

        /// <summary>
        /// To Notify the property change.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;

        private void OnPropertyChanged(string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Opens the stream as LoadedDocument, replaces encrypted documents with a permission-free
        /// copy, opens the rendering copy from the same source and then calls StartLoading with the
        /// stream.
        /// </summary>
        internal void LoadNewDocument(Stream documentStream, string? password = null, FlattenOptions? flattenOptions = FlattenOptions.None, double? screenSpace = null)
        {
            try
            {
                IsLoadingInProgress = true;
                m_screenSpace = screenSpace;
                MemoryStream? stream = null;

                // A null password first tries to open without one; an encrypted file then throws,
                // and HandledException turns that into PasswordRequested.
                if (password == null)
                {
                    this.LoadedDocument = new PdfLoadedDocument(documentStream);
                    if (this.LoadedDocument != null && this.LoadedDocument.IsEncrypted)
                    {
                        // The copy's stream replaces documentStream, so the rendering copy and the
                        // page content provider read the re-saved bytes and not the original.
                        stream = ProcessEncryptedDocument(this.LoadedDocument);
                        this.LoadedDocument = new PdfLoadedDocument(stream);
                        documentStream = stream;
                    }

                    this.RenderingLoadedDocument = new PdfLoadedDocument(documentStream);
                    // This condition only ever sets Unsupported; other options keep whatever value
                    // the field already had.
                    if (flattenOptions == FlattenOptions.Unsupported)
                        this.flattenOptions = flattenOptions;
                }
                else
                {
                    this.LoadedDocument = new PdfLoadedDocument(documentStream, password);
                    if (this.LoadedDocument != null && this.LoadedDocument.IsEncrypted)
                    {
                        stream = ProcessEncryptedDocument(this.LoadedDocument);
                        this.LoadedDocument = new PdfLoadedDocument(stream, password);
                        documentStream = stream;
                    }

                    this.RenderingLoadedDocument = new PdfLoadedDocument(documentStream, password);
                    if (flattenOptions == FlattenOptions.Unsupported)
                        this.flattenOptions = flattenOptions;

                    PasswordVerified?.Invoke(this, EventArgs.Empty);
                }

                // XFA forms are rejected after both documents are open, and StartLoading is not
                // reached.
                if (this.LoadedDocument != null && this.LoadedDocument.IsXFAForm)
                {
                    var exception = new System.Exception("This PDF cannot be loaded because it contains an XFA form.");
                    InvokeDocumentLoadFailed(exception, exception.Message);
                    return;
                }
            }
            catch (System.Exception ex)
            {
                // Any exception from opening or re-saving ends the load here; StartLoading is
                // skipped.
                HandledException(ex, documentStream, password);
                return;
            }
            // Reached only when both documents opened and the file is not an XFA form; passing the
            // stream lets StartLoading reuse it for rendering.
            StartLoading(password, documentStream);
        }

        /// <summary>
        /// Clears the permission flags on the document, saves it into a new MemoryStream and
        /// rewinds that stream to 0 so it can be read from the start by the next PdfLoadedDocument.
        /// </summary>
        private MemoryStream ProcessEncryptedDocument(PdfLoadedDocument document)
        {
            MemoryStream memoryStream = new MemoryStream();
            document.Security.Permissions = Pdf.Security.PdfPermissionsFlags.None;
            document.Save(memoryStream);
            memoryStream.Position = 0;
            return memoryStream;
        }

        /// <summary>
        /// Byte array counterpart of the stream overload; it calls StartLoading without a stream,
        /// so rendering always goes through a saved copy of RenderingLoadedDocument.
        /// </summary>
        internal void LoadNewDocument(byte[] documentBytes, string? password = null, FlattenOptions? flattenOptions = FlattenOptions.None, double? screenSpace = null)
        {
            try
            {
                m_screenSpace = screenSpace;

                if (password == null)
                {
                    this.LoadedDocument = new PdfLoadedDocument(documentBytes);
                    if (this.LoadedDocument != null && this.LoadedDocument.IsEncrypted)
                    {
                        // The same steps as ProcessEncryptedDocument are done inline, and both
                        // documents are then constructed from this one stream.
                        System.IO.Stream stream = new System.IO.MemoryStream();
                        this.LoadedDocument.Security.Permissions = Pdf.Security.PdfPermissionsFlags.None;
                        this.LoadedDocument.Save(stream);
                        stream.Position = 0;
                        this.LoadedDocument = new PdfLoadedDocument(stream);
                        this.RenderingLoadedDocument = new PdfLoadedDocument(stream);
                    }
                    else
                    {
                        // Unencrypted input opens the rendering copy directly from the original
                        // bytes.
                        this.RenderingLoadedDocument = new PdfLoadedDocument(documentBytes);
                    }
                    if (flattenOptions == FlattenOptions.Unsupported)
                        this.flattenOptions = flattenOptions;
                }
                else
                {
                    this.LoadedDocument = new PdfLoadedDocument(documentBytes, password);
                    if (this.LoadedDocument != null && this.LoadedDocument.IsEncrypted)
                    {
                        System.IO.Stream stream = new System.IO.MemoryStream();
                        this.LoadedDocument.Security.Permissions = Pdf.Security.PdfPermissionsFlags.None;
                        this.LoadedDocument.Save(stream);
                        stream.Position = 0;
                        this.LoadedDocument = new PdfLoadedDocument(stream, password);
                        this.RenderingLoadedDocument = new PdfLoadedDocument(stream, password);
                    }
                    else
                    {
                        this.RenderingLoadedDocument = new PdfLoadedDocument(documentBytes, password);
                    }
                    if (flattenOptions == FlattenOptions.Unsupported)
                        this.flattenOptions = flattenOptions;

                    PasswordVerified?.Invoke(this, EventArgs.Empty);
                }

                if (this.LoadedDocument != null && this.LoadedDocument.IsXFAForm)
                {
                    var exception = new System.Exception("This PDF cannot be loaded because it contains an XFA form.");
                    InvokeDocumentLoadFailed(exception, exception.Message);
                    return;
                }
            }
            catch (System.Exception ex)
            {
                HandledException(ex, documentBytes, password);
                return;
            }

            // No stream is passed, so StartLoading saves RenderingLoadedDocument into a new stream
            // for the page content provider.
            StartLoading(password);
        }

        /// <summary>
        /// Runs on annotationsLoadingTask and hands each page of LoadedDocument, with its one-based
        /// page number, to annotationsLoader; cancellation is checked once before each page.
        /// </summary>
        private void LoadAnnotations()
        {
            if (LoadedDocument != null)
            {
                var pageCount = LoadedDocument.PageCount;
                var pages = LoadedDocument.Pages;
                for (int i = 0; i < pageCount; i++)
                {
                    // Break the loop when the token is requested to cancel.
                    if (m_annotationLoadingCancellationTokenSource != null && m_annotationLoadingCancellationTokenSource.IsCancellationRequested)
                    {
                        break;
                    }

                    var page = pages[i];
                    // With a null token source no page is loaded, but the loop still runs through
                    // all pages.
                    if (m_annotationLoadingCancellationTokenSource != null)
                        annotationsLoader?.LoadAnnotations(page, i + 1, m_annotationLoadingCancellationTokenSource.Token);
                }
            }
        }

        /// <summary>
        /// Blocks the caller until the annotation task ends; it returns at once if no task exists
        /// or it has already finished.
        /// </summary>
        internal void WaitForAnnotationLoading()
        {
            if (annotationsLoadingTask != null && !annotationsLoadingTask.IsCompleted)
                annotationsLoadingTask.Wait();
        }

        /// <summary>
        /// Blocks the caller until the form field task ends; it returns at once when there is
        /// nothing to wait for.
        /// </summary>
        internal void WaitForFormFieldLoading()
        {
            if (formFieldLoadingTask != null && !formFieldLoadingTask.IsCompleted)
                formFieldLoadingTask.Wait();
        }

        /// <summary>
        /// The task is cancelled only when cancelCurrentTask is true; with the default false this
        /// waits for it to run to the end.
        /// </summary>
        internal void CancelAnnotationsLoadingTask(bool cancelCurrentTask = false)
        {
            /// <summary>
            /// Identify whether the current task needs to be cancelled.
            /// </summary>
            if (cancelCurrentTask && m_annotationLoadingCancellationTokenSource != null)
            {
                m_annotationLoadingCancellationTokenSource.Cancel();
            }
            /// <summary>
            /// Wait for the tasks to be completed and only after that proceed further as the tasks may access objects that were disposed previously leading to crashes.
            /// </summary>
            if (annotationsLoadingTask != null && !annotationsLoadingTask.IsCompleted)
                annotationsLoadingTask.Wait();
            // A later StartLoading creates a new source, and this null also stops LoadAnnotations
            // from loading further pages.
            m_annotationLoadingCancellationTokenSource = null;
        }

        /// <summary>
        /// Unlike the annotation version, this always cancels the token before waiting for the form
        /// field task.
        /// </summary>
        internal void CancelFormFieldLoadingTask()
        {
            if (m_formFieldLoadingCancellationTokenSource != null)
            {
                m_formFieldLoadingCancellationTokenSource.Cancel();
            }
            /// <summary>
            /// Wait for the tasks to be completed and only after that proceed further as the tasks may access objects that were disposed previously leading to crashes.
            /// </summary>
            if (formFieldLoadingTask != null && !formFieldLoadingTask.IsCompleted)
                formFieldLoadingTask.Wait();
            m_formFieldLoadingCancellationTokenSource = null;
        }

        /// <summary>
        /// Sets loadingPagesCancelledOrCompleted so a later UnloadCurrentDocument does not block,
        /// then sends either a password request or a load failure.
        /// </summary>
        private void HandledException(Exception? exception, object? documentSource, string? password)
        {
            loadingPagesCancelledOrCompleted = true;
            if (exception != null)
            {
                // Matched by exact message text; a password request is raised only when no
                // password was given, while a wrong supplied password becomes a load failure.
                if (password == null && exception.Message == "Can't open an encrypted document. The password is invalid.")
                    InvokePasswordRequestEvent(documentSource);
                else
                    InvokeDocumentLoadFailed(exception, exception.Message);
            }
            else
                InvokeDocumentLoadFailed(null, null);
        }

        /// <summary>
        /// Setting isUnloadingStarted first makes LoadPages, field removal and the task
        /// continuation stop early, and the order below ensures no task still touches the documents
        /// when they are disposed.
        /// </summary>
        internal void UnloadCurrentDocument()
        {
            isUnloadingStarted = true;
            // Blocks the calling thread until page layout has finished, been cancelled or a
            // failure path has set the flag.
            while (!loadingPagesCancelledOrCompleted)
            {
            }

            /// <summary>
            /// Cancel the form field loading task.
            /// </summary>
            CancelFormFieldLoadingTask();

            /// <summary>
            /// Cancel the annotation  loading task.
            /// </summary>
            CancelAnnotationsLoadingTask(true);

            // Cleared after both tasks have finished or been cancelled, so the next load's WaitFor
            // methods do not see stale tasks.
            annotationsLoadingTask = null;
            formFieldLoadingTask = null;
            // LoadedDocument and RenderingLoadedDocument are separate objects, so each is closed
            // and disposed on its own.
            if (this.LoadedDocument != null)
            {
                this.LoadedDocument.Close(true);
                this.LoadedDocument.Dispose();
                this.LoadedDocument = null;
            }

            if (this.RenderingLoadedDocument != null)
            {
                flattenOptions = FlattenOptions.None;
                this.RenderingLoadedDocument.Close(true);
                this.RenderingLoadedDocument.Dispose();
                this.RenderingLoadedDocument = null;
            }
           
            // The page content provider is dropped while the PdfPageContentManager is kept;
            // StartLoading reuses the manager for the next document.
            PageContentManager?.DestroyCurrentPageContentProvider();

            this.PagesBoundsInfo?.Clear();

            // Clearing PagesBoundsInfo and ResetData lets LoadPages add keys from 0 again and
            // restart MaxPageWidth and the total height from 0.
            ResetData();

            m_documentLoadedEventArgs = null;
            this.TextInfoManager?.ClearTextInfo();
        }

        /// <summary>
        /// Takes a zero-based page index; returns an empty string when no document is loaded and
        /// null when the page is not a PdfLoadedPage.
        /// </summary>
        internal string? ExtractText(int pageIndex)
        {
            if (this.LoadedDocument != null)
            {
                PdfLoadedPage? page = this.LoadedDocument.Pages[pageIndex] as PdfLoadedPage;
                return page?.ExtractText(true);
            }
            return string.Empty;
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Rotates first and then scales; ConvertClientPageRectToPdfPageRect undoes these steps in
        /// reverse order, so a rectangle round-trips between the two spaces.
        /// </summary>
        internal Rect ConvertPdfPageRectToClientPageRect(Drawing.RectangleF pdfPageRect, int pageIndex)
        {
            var clientPageRect = new Rect(pdfPageRect.X, pdfPageRect.Y, pdfPageRect.Width, pdfPageRect.Height);
            if (this.LoadedDocument != null)
            {
                PdfLoadedPage? page = this.LoadedDocument.Pages[pageIndex] as PdfLoadedPage;
                if (page != null)
                {
                    var pageRotationAngle = page.Rotation;
                    // Example with a 612 by 792 page rotated 90 degrees: PDF rect (100, 50, 20,
                    // 10) becomes (792 - 50 - 10, 100, 10, 20) = (732, 100, 10, 20).
                    if (pageRotationAngle != Pdf.PdfPageRotateAngle.RotateAngle0)
                    {
                        clientPageRect = GetRotatedClientPageRect(clientPageRect, page);
                    }
                }

                // Continuing the example with multiplier 2, the result is (1464, 200, 20, 40).
                if (this.PageSizeMultiplier != -1)
                {
                    clientPageRect = GetFactoredRect(clientPageRect, PageSizeMultiplier);
                }
            }
            return clientPageRect;
        }

        /// <summary>
        /// Divides by PageSizeMultiplier and then undoes the page rotation, the reverse of
        /// ConvertPdfPageRectToClientPageRect; scaling here happens only when the page is a
        /// PdfLoadedPage.
        /// </summary>
        internal Drawing.RectangleF ConvertClientPageRectToPdfPageRect(Rect clientPageRect, int pageIndex)
        {
            Drawing.RectangleF pdfPageRect = new Drawing.RectangleF((float)clientPageRect.X, (float)clientPageRect.Y, (float)clientPageRect.Width, (float)clientPageRect.Height);
            if (this.LoadedDocument != null)
            {
                PdfLoadedPage? page = this.LoadedDocument.Pages[pageIndex] as PdfLoadedPage;
                if (page != null)
                {
                    // For the client rect (1464, 200, 20, 40) with multiplier 2 this gives (732,
                    // 100, 10, 20), and the 90 degree normalisation turns it back into (100, 50,
                    // 20, 10).
                    if (this.PageSizeMultiplier != -1)
                    {
                        pdfPageRect = GetFactoredRectangle((Drawing.RectangleF)pdfPageRect, (float)(1 / PageSizeMultiplier));
                    }

                    var pageRotationAngle = page.Rotation;
                    if (pageRotationAngle != Pdf.PdfPageRotateAngle.RotateAngle0)
                    {
                        pdfPageRect = GetNormalizedPdfPageRect(pdfPageRect, page);
                    }

                }
            }
            return pdfPageRect;
        }

        /// <summary>
        /// Scales position and size alike, as used by ConvertPdfPageRectToClientPageRect.
        /// </summary>
        internal Rect GetFactoredRect(Rect rect, double factor)
        {
            return new Rect(rect.X * factor, rect.Y * factor, rect.Width * factor, rect.Height * factor);
        }
        /// <summary>
        /// Float counterpart used by ConvertClientPageRectToPdfPageRect with the inverse
        /// multiplier.
        /// </summary>
        internal Drawing.RectangleF GetFactoredRectangle(Drawing.RectangleF rectangle, float factor)
        {
            return new Drawing.RectangleF(rectangle.X * factor, rectangle.Y * factor, rectangle.Width * factor, rectangle.Height * factor);
        }

        /// <summary>
        /// Wraps the point in a zero-sized rectangle, so width and height drop out of the rotation
        /// formulas and only the location is converted.
        /// </summary>
        internal Drawing.PointF ConvertClientPagePointToPdfPagePoint(Point clientPagePoint, int pageIndex)
        {
            return ConvertClientPageRectToPdfPageRect(new Rect(clientPagePoint, Size.Zero), pageIndex).Location;
        }

        /// <summary>
        /// Same zero-size technique in the other direction, returning only the converted location.
        /// </summary>
        internal Point ConvertPdfPagePointToClientPagePoint(Drawing.PointF pdfPagePoint, int pageIndex)
        {
            return ConvertPdfPageRectToClientPageRect(new Drawing.RectangleF(pdfPagePoint, Drawing.SizeF.Empty), pageIndex).Location;
        }

        /// <summary>
        /// Maps a rectangle from unrotated page coordinates into the page as shown after its
        /// rotation; page.Size is the unrotated size, and 90 and 270 degrees swap width and height.
        /// </summary>
        private Rect GetRotatedClientPageRect(Rect originalClientPageRect, PdfPageBase page)
        {
            Rect rotatedClientPageRect = new Rect();
            var rotationAngle = page.Rotation;
            switch (rotationAngle)
            {
                case Pdf.PdfPageRotateAngle.RotateAngle90:
                    // For 90 degrees the new X measures from the far edge of the page height: page
                    // height 792, Y 50 and height 10 give X 732.
                    rotatedClientPageRect.X = page.Size.Height - originalClientPageRect.Y - originalClientPageRect.Height;
                    rotatedClientPageRect.Y = originalClientPageRect.X;
                    rotatedClientPageRect.Width = originalClientPageRect.Height;
                    rotatedClientPageRect.Height = originalClientPageRect.Width;
                    break;

                case Pdf.PdfPageRotateAngle.RotateAngle180:
                    rotatedClientPageRect.X = page.Size.Width - originalClientPageRect.X - originalClientPageRect.Width;
                    rotatedClientPageRect.Y = page.Size.Height - originalClientPageRect.Y - originalClientPageRect.Height;
                    rotatedClientPageRect.Width = originalClientPageRect.Width;
                    rotatedClientPageRect.Height = originalClientPageRect.Height;
                    break;
                case Pdf.PdfPageRotateAngle.RotateAngle270:
                    // Example on a 612 by 792 page: (100, 50, 20, 10) becomes (50, 612 - 100 - 20,
                    // 10, 20) = (50, 492, 10, 20).
                    rotatedClientPageRect.X = originalClientPageRect.Y;
                    rotatedClientPageRect.Y = page.Size.Width - originalClientPageRect.X - originalClientPageRect.Width;
                    rotatedClientPageRect.Width = originalClientPageRect.Height;
                    rotatedClientPageRect.Height = originalClientPageRect.Width;
                    break;
                case Pdf.PdfPageRotateAngle.RotateAngle0:
                default:
                    rotatedClientPageRect = originalClientPageRect;
                    break;
            }

            return rotatedClientPageRect;
        }

        /// <summary>
        /// Inverse of GetRotatedClientPageRect: each case swaps the size back for 90 and 270
        /// degrees and solves the matching formula for the original X and Y.
        /// </summary>
        private Drawing.RectangleF GetNormalizedPdfPageRect(Drawing.RectangleF rotatedPdfPageRect, PdfPageBase page)
        {
            Drawing.RectangleF normalizedPdfPageRect = new Drawing.RectangleF();
            var rotationAngle = page.Rotation;
            switch (rotationAngle)
            {
                case Pdf.PdfPageRotateAngle.RotateAngle90:
                    normalizedPdfPageRect.Width = rotatedPdfPageRect.Height;
                    normalizedPdfPageRect.Height = rotatedPdfPageRect.Width;
                    // Uses the already swapped Height, so the 90 degree rect (732, 100, 10, 20)
                    // gives Y = 792 - 732 - 10 = 50 and X = 100.
                    normalizedPdfPageRect.Y = page.Size.Height - rotatedPdfPageRect.X - normalizedPdfPageRect.Height;
                    normalizedPdfPageRect.X = rotatedPdfPageRect.Y;
                    break;

                case Pdf.PdfPageRotateAngle.RotateAngle180:
                    normalizedPdfPageRect.Width = rotatedPdfPageRect.Width;
                    normalizedPdfPageRect.Height = rotatedPdfPageRect.Height;
                    normalizedPdfPageRect.X = page.Size.Width - rotatedPdfPageRect.X - rotatedPdfPageRect.Width;
                    normalizedPdfPageRect.Y = page.Size.Height - rotatedPdfPageRect.Y - rotatedPdfPageRect.Height;
                    break;

                case Pdf.PdfPageRotateAngle.RotateAngle270:
                    normalizedPdfPageRect.Width = rotatedPdfPageRect.Height;
                    normalizedPdfPageRect.Height = rotatedPdfPageRect.Width;
                    // For 270 degrees (50, 492, 10, 20) gives X = 612 - 492 - 20 = 100 and Y = 50,
                    // the original rectangle.
                    normalizedPdfPageRect.X = page.Size.Width - rotatedPdfPageRect.Y - normalizedPdfPageRect.Width;
                    normalizedPdfPageRect.Y = rotatedPdfPageRect.X;
                    break;

                case Pdf.PdfPageRotateAngle.RotateAngle0:
                default:
                    normalizedPdfPageRect = rotatedPdfPageRect;
                    break;
            }

            return normalizedPdfPageRect;
        }

        /// <summary>
        /// Also marks page loading as finished so UnloadCurrentDocument does not block after a
        /// failure.
        /// </summary>
        internal void InvokeDocumentLoadFailed(System.Exception? exception, string? message)
        {
            loadingPagesCancelledOrCompleted = true;
            DocumentLoadFailedEventArgs results = new DocumentLoadFailedEventArgs();
            results.SetData(exception, message, null, null);
            DocumentLoadingFailed?.Invoke(this, results);

            IsLoadingInProgress = false;

        }

        private void InvokePasswordRequestEvent(object? documentSource)
        {
            PasswordRequestedEventArgs results = new PasswordRequestedEventArgs();
            // The source is passed back so the handler can retry the same document with a
            // password.
            results.DocumentSource = documentSource!;
            PasswordRequested?.Invoke(this, results);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Body of formFieldLoadingTask; it does nothing if the document or its token source is
        /// missing.
        /// </summary>
        private void LoadForm()
        {
            if (LoadedDocument != null && m_formFieldLoadingCancellationTokenSource != null)
                annotationsLoader?.LoadFormFields(LoadedDocument, m_formFieldLoadingCancellationTokenSource.Token);
        }

        /// <summary>
        /// Runs synchronously on the caller's thread up to the completion event; only form fields
        /// and annotations load afterwards on background tasks.
        /// </summary>
        private void StartLoading(string? password = null, Stream? pageStream = null)
        {
            isUnloadingStarted = false;
            // A cancellation requested before layout ends the load with a failure event and
            // touches nothing else.
            if (CancellationTokenSource != null && CancellationTokenSource.IsCancellationRequested)
            {
                InvokeDocumentLoadFailed(null, "Document loading has been cancelled");
                IsLoadingInProgress = false;
            }
            else if (LoadedDocument == null || (RenderingLoadedDocument == null && flattenOptions == FlattenOptions.Unsupported))
            {
                // Nothing was opened, or the rendering copy is required but missing; the load ends
                // without any event.
                IsLoadingInProgress = false;
            }
            else
            {
                // Assigning PageCount raises PropertyChanged, and the value also sets the end of
                // the layout range below.
                PageCount = LoadedDocument.PageCount;
                if (PageContentManager == null)
                    PageContentManager = new PdfPageContentManager();
                bool containsAnnotation = false;
                // Lays out every page in one pass, from index 0 to PageCount - 1, and reports
                // through containsAnnotation whether any page of the rendering copy has
                // annotations.
                LoadPages(new List<int>() { 0, PageCount - 1 }, ref containsAnnotation);
                this.Password = password;
                // An unload started during layout skips creating the page content provider.
                if (!isUnloadingStarted)
                {
                    try
                    {
                        /// <summary>
                        /// Remove the form field from rendering document.
                        /// </summary>
                        RemoveFormFieldFromRenderingDocument();
                        /// <summary>
                        /// Load the document without any modifications and without sharing resource if there is no form field and annotations.
                        /// The annotations include free text annotations. Sharing resource may cause the issue when font is changed within the session and save that document.
                        /// </summary>
                        if (!containsAnnotation && (LoadedDocument.Form == null || LoadedDocument.Form.Fields.Count < 0) && pageStream != null && flattenOptions != FlattenOptions.Unsupported)
                        {
                            PageContentManager.CreateNewPageContentProvider(this, pageStream, password);
                        }
                        else
                        {
                            // The rendering copy, with form fields removed and annotations hidden,
                            // is saved into a new stream and rewound so the provider draws the
                            // modified document.
                            Stream stream = new MemoryStream();
                            RenderingLoadedDocument?.Save(stream);
                            stream.Position = 0;
                            PageContentManager.CreateNewPageContentProvider(this, stream, password);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Null reference and disposed object errors are swallowed only once an
                        // unload has started, since the documents may be disposed while this runs;
                        // any other case is rethrown.
                        if (!isUnloadingStarted || (!(ex is System.NullReferenceException) && !(ex is System.ObjectDisposedException)))
                            throw;
                    }
                }

                // Cancellation is checked again because layout and provider creation may take
                // long.
                if (CancellationTokenSource == null || !CancellationTokenSource.IsCancellationRequested)
                {
                    if (!isUnloadingStarted)
                    {
                        // Form fields load first on a long-running task; the continuation starts
                        // annotation loading only if that task completed successfully and no
                        // unload has begun.
                        m_formFieldLoadingCancellationTokenSource = new CancellationTokenSource();
                        formFieldLoadingTask = Task.Factory.StartNew(LoadForm, m_formFieldLoadingCancellationTokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
                        formFieldLoadingTask.ContinueWith((t) =>
                        {
                            if (t.IsCompletedSuccessfully && !isUnloadingStarted)
                            {
                                m_annotationLoadingCancellationTokenSource = new CancellationTokenSource();
                                annotationsLoadingTask = Task.Factory.StartNew(LoadAnnotations, m_annotationLoadingCancellationTokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
                            }
                        });
                        // Raised right away with the page count, so the viewer can show pages
                        // while form fields and annotations are still loading.
                        NotifyDocumentLoadingCompleted(PageCount);
                    }
                }
                else
                {
                    // A cancellation during layout disposes what was loaded and then reports the
                    // failure.
                    UnloadCurrentDocument();
                    InvokeDocumentLoadFailed(null, "Document loading has been cancelled");
                }
                IsLoadingInProgress = false;
            }
        }
        /// <summary>
        /// Signed signature fields are marked for flattening and kept, while every other field is
        /// removed from the rendering copy; both passes stop once an unload starts.
        /// </summary>
        private void RemoveFormFieldFromRenderingDocument()
        {
            if (RenderingLoadedDocument != null && RenderingLoadedDocument.Form != null)
            {
                if ((RenderingLoadedDocument.Form.Fields.Count > 0))
                {
                    // Fields are collected in the first pass and removed in the second, so the
                    // field collection is not changed while it is being enumerated.
                    List<PdfLoadedField> loadedFieldList = new List<PdfLoadedField>();
                    foreach (PdfLoadedField loadedField in RenderingLoadedDocument.Form.Fields)
                    {
                        if (isUnloadingStarted)
                        {
                            break;
                        }
                        if (loadedField is PdfLoadedSignatureField pdfLoadedSignatureField && pdfLoadedSignatureField.IsSigned)
                            pdfLoadedSignatureField.Flatten = true;
                        else
                            loadedFieldList.Add(loadedField);
                    }
                    foreach (var loadedField in loadedFieldList)
                    {
                        if (isUnloadingStarted)
                        {
                            break;
                        }
                        RenderingLoadedDocument.Form.Fields.Remove(loadedField);
                    }
                }
            }
        }
        /// <summary>
        /// stateInfo must be a List&lt;int&gt; holding the first and last page index, both
        /// inclusive; other values do nothing, and with zero pages the range 0 to -1 skips the
        /// loop.
        /// </summary>
        private void LoadPages(object? stateInfo, ref bool isAnnotationPresent)
        {
            if (PagesBoundsInfo == null)
                PagesBoundsInfo = new Dictionary<int, Rect>();

            List<int>? loadPageInfo = stateInfo as List<int>;
            if (loadPageInfo != null)
            {
                int startPageIndex = loadPageInfo[0];
                int endPageIndex = loadPageInfo[1];
                // Cleared here and set again when the loop ends or is cancelled, which is what
                // UnloadCurrentDocument waits on.
                loadingPagesCancelledOrCompleted = false;
                for (int i = startPageIndex; i <= endPageIndex; i++)
                {
                    // Any of the external, form field or annotation tokens, or an unload, stops
                    // layout at the current page; pages laid out before it stay in
                    // PagesBoundsInfo.
                    if ((CancellationTokenSource != null && CancellationTokenSource.IsCancellationRequested) ||
                        (m_formFieldLoadingCancellationTokenSource != null && m_formFieldLoadingCancellationTokenSource.IsCancellationRequested) ||
                        (m_annotationLoadingCancellationTokenSource != null && m_annotationLoadingCancellationTokenSource.IsCancellationRequested) || isUnloadingStarted)
                    {
                        loadingPagesCancelledOrCompleted = true;
                        break;
                    }
                    double x = 0;
                    if (this.LoadedDocument != null)
                    {
                        var loadedPage = this.LoadedDocument.Pages[i];

                        // For pages rotated 90 or 270 degrees, width and height come from the
                        // swapped page size, so the layout uses the page as displayed.
                        if (loadedPage.Rotation == PdfPageRotateAngle.RotateAngle90 || loadedPage.Rotation == PdfPageRotateAngle.RotateAngle270)
                        {
                            double pageWidth = loadedPage.Size.Height * PageSizeMultiplier;
                            double pageHeight = loadedPage.Size.Width * PageSizeMultiplier;

                            if (pageWidth > MaxPageWidth)
                            {
                                MaxPageWidth = pageWidth;
                                // A wider page re-centres all pages placed so far; the current
                                // page needs no offset because it is now the widest.
                                if (i != 0)
                                    RealignPageBounds();
                            }
                            else if (pageWidth < MaxPageWidth)
                            {
                                // Narrower pages are centred: with MaxPageWidth 792 and a page
                                // width of 612, x = (792 - 612) / 2 = 90.
                                x = (MaxPageWidth - pageWidth) / 2;
                            }

                            PagesBoundsInfo.Add(i, new Rect(x, m_totalDocumentHeight, pageWidth, pageHeight));
                            m_totalDocumentHeight += pageHeight;
                        }
                        else
                        {
                            // In this branch the names are swapped: pageHeight holds the scaled
                            // width and pageWidth the scaled height, and the rectangle below uses
                            // them in that order.
                            double pageWidth = loadedPage.Size.Height * PageSizeMultiplier;
                            double pageHeight = loadedPage.Size.Width * PageSizeMultiplier;

                            if (pageHeight > MaxPageWidth)
                            {
                                MaxPageWidth = pageHeight;
                                if (i != 0)
                                    RealignPageBounds();
                            }
                            else if (pageHeight < MaxPageWidth)
                            {
                                x = (MaxPageWidth - pageHeight) / 2;
                            }

                            PagesBoundsInfo.Add(i, new Rect(x, m_totalDocumentHeight, pageHeight, pageWidth));
                            m_totalDocumentHeight += pageWidth;
                        }

                        // Only the rendering copy has its annotations hidden; LoadedDocument keeps
                        // them for annotationsLoader.
                        if (this.RenderingLoadedDocument != null)
                        {
                            var renderingPage = this.RenderingLoadedDocument.Pages[i];
                            if (renderingPage.Annotations.Count > 0)
                                ProcessAnnotations(renderingPage, ref isAnnotationPresent);
                        }
                    }

                    // Spacing follows every page except the last page of the document: three pages
                    // 792 high give 3 × 792 + 2 × 4 = 2384.
                    if (i != endPageIndex || endPageIndex != (PageCount - 1))
                        m_totalDocumentHeight += m_pageSpacing;
                }
                // Completion is signalled and the range list is emptied after the loop.
                loadingPagesCancelledOrCompleted = true;
                loadPageInfo.Clear();
            }
        }

        /// <summary>
        /// Marks that annotations exist and sets the NoView flag on the rendering copy's
        /// annotations, so the rendering copy does not draw them.
        /// </summary>
        private void ProcessAnnotations(PdfPageBase loadedPage, ref bool isAnnotationPresent)
        {
            isAnnotationPresent = true;
            // With Unsupported, free text annotations whose intent is None keep their flags, and
            // every other annotation is hidden.
            if (flattenOptions == FlattenOptions.Unsupported)
            {
                foreach (PdfLoadedAnnotation annotation in loadedPage.Annotations)
                {
                    bool isAnnotationIntonNotNone = !(annotation is PdfLoadedFreeTextAnnotation loadedFreeTextAnnotation && loadedFreeTextAnnotation.AnnotationIntent == Pdf.Interactive.PdfAnnotationIntent.None);
                    if (isAnnotationIntonNotNone)
                        annotation.AnnotationFlags = Pdf.Interactive.PdfAnnotationFlags.NoView;
                }
            }
            else
            {
                // In every other mode each annotation on the page is hidden.
                foreach (PdfLoadedAnnotation annotation in loadedPage.Annotations)
                    annotation.AnnotationFlags = Pdf.Interactive.PdfAnnotationFlags.NoView;
            }
        }

        /// <summary>
        /// Re-centres every stored page against the new MaxPageWidth; only X changes, while Y,
        /// width and height stay the same.
        /// </summary>
        private void RealignPageBounds()
        {
            if (PagesBoundsInfo != null)
            {
                foreach (KeyValuePair<int, Rect> page in PagesBoundsInfo)
                {
                    var pageBounds = page.Value;
                    pageBounds.X = (MaxPageWidth - page.Value.Width) / 2;
                    PagesBoundsInfo[page.Key] = pageBounds;
                }
            }
        }

        /// <summary>
        /// Sets PageCount, which raises PropertyChanged, and zeroes the layout totals that
        /// LoadPages builds on.
        /// </summary>
        private void ResetData()
        {
            this.PageCount = 0;
            this.MaxPageWidth = 0;
            m_totalDocumentHeight = 0;
        }

        /// <summary>
        /// Width is the widest scaled page and height the stacked page heights with spacing.
        /// </summary>
        internal Size GetDocumentSize()
        {
            return new Size(this.MaxPageWidth, m_totalDocumentHeight);
        }

        /// <summary>
        /// Reuses one event args object across loads, updating it through SetData instead of
        /// allocating a new one.
        /// </summary>
        private void NotifyDocumentLoadingCompleted(int totalPagesParsed)
        {
            if (m_documentLoadedEventArgs == null)
                m_documentLoadedEventArgs = new DocumentLoadedEventArgs(MaxPageWidth, m_totalDocumentHeight, totalPagesParsed);
            else
                m_documentLoadedEventArgs.SetData(MaxPageWidth, m_totalDocumentHeight, totalPagesParsed);

            DocumentLoadingCompleted?.Invoke(this, m_documentLoadedEventArgs);
        }


        /// <summary>
        /// Only drops references to the helpers; the documents are closed and disposed by
        /// UnloadCurrentDocument.
        /// </summary>
        internal void Dispose()
        {
            this.TextInfoManager = null;
            if (annotationsLoader != null)
                annotationsLoader = null;

            if (PageContentManager != null)
                PageContentManager = null;
        }

        #endregion
    }
}
