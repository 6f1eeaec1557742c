using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.PdfViewer;
using static Example.PdfFormsSample;

namespace Tests
{
    /// <summary>SfPdfViewer as a host joins it: shown in a window on a thread whose dispatcher is the UI thread's, PDFs made with PDFsharp, input fed to the listeners.</summary>
    public partial class SfPdfViewerTests
    {
        #region Fields

        /// <summary>The password of the protected test PDF.</summary>
        private const string Password = "secret";

        /// <summary>The viewer of the running test, 400 x 600, shown.</summary>
        private SfPdfViewer viewer = null!;

        #endregion

        #region Jobs

        /// <summary>Loading a stream raises DocumentLoaded and renders the pages in view through the converter.</summary>
        [Fact]
        public void LoadDocument_Stream_LoadsAndRendersTheFirstPage() => this.OnUiThread(() =>
        {
            int loaded = 0;
            this.viewer.DocumentLoaded += (s, e) => loaded++;

            // null means no password. Each size given makes one page, so three sizes give
            // PageCount 3.
            this.Load(() => this.viewer.LoadDocument(PdfToImageConverterTests.MakePdf(null, 400, 400, 400)));

            Assert.Equal(1, loaded);
            Assert.Equal(3, this.viewer.PageCount);
            Assert.Equal(1, this.viewer.PageNumber);
            // Rendering finishes after the load event, so this waits until a page image has a
            // source.
            Assert.True(RunUntil(() => this.PageView(1)?.Children.OfType<PdfPageContentView>().Any(image => image.Source != null) == true));
        });

        /// <summary>Loading bytes asynchronously loads the document from a background task.</summary>
        [Fact]
        public void LoadDocumentAsync_Bytes_Loads() => this.OnUiThread(() =>
        {
            byte[] bytes = PdfToImageConverterTests.MakePdf(null, 400, 400).ToArray();

            // The task is discarded because Load waits for the loaded event instead.
            this.Load(() => _ = this.viewer.LoadDocumentAsync(bytes));

            Assert.Equal(2, this.viewer.PageCount);
        });

        /// <summary>A protected PDF asks for its password in the dialog: a wrong one is noted there, the right one opens it.</summary>
        [Fact]
        public void LoadDocument_Protected_OpensThroughThePasswordDialog() => this.OnUiThread(() =>
        {
            int asked = 0;
            this.viewer.PasswordRequested += (s, e) => asked++;
            // A protected file ends this Load through PasswordRequested, not DocumentLoaded.
            this.Load(() => this.viewer.LoadDocument(PdfToImageConverterTests.MakePdf(Password, 400)));
            CustomizedEntry entry = FindAll<CustomizedEntry>(this.viewer.ScrollViewGridDesktop!).Single();

            Submit(entry, "wrong");
            // The wrong password shows as an error on the password field's layout.
            bool noted = RunUntil(() => FindAll<SfTextInputLayout>(this.viewer.ScrollViewGridDesktop!).Single().HasError);
            this.Load(() => Submit(entry, Password));

            // The wrong password does not raise PasswordRequested a second time.
            Assert.Equal(1, asked);
            Assert.True(noted);
            Assert.Equal(1, this.viewer.PageCount);
        });

        /// <summary>A file that is not a PDF raises DocumentLoadFailed and shows the message dialog.</summary>
        [Fact]
        public void LoadDocument_NotAPdf_FailsWithTheMessageDialog() => this.OnUiThread(() =>
        {
            string? message = null;
            this.viewer.DocumentLoadFailed += (s, e) => message = e.Message;

            // Load ends here through DocumentLoadFailed.
            this.Load(() => this.viewer.LoadDocument(new MemoryStream("not a PDF"u8.ToArray())));

            Assert.NotNull(message);
            Assert.Contains(FindAll<PageNavigationErrorDialog>(this.viewer.ScrollViewGridDesktop!).SelectMany(dialog => FindAll<Label>(dialog)), label => label.Text == message);
        });

        /// <summary>Unloading raises DocumentUnloaded and clears the page views.</summary>
        [Fact]
        public void UnloadDocument_ClearsThePageViews() => this.OnUiThread(() =>
        {
            this.Load(() => this.viewer.LoadDocument(PdfToImageConverterTests.MakePdf(null, 400, 400)));
            // Subscribed after the load so only the unload is counted.
            int unloaded = 0;
            this.viewer.DocumentUnloaded += (s, e) => unloaded++;

            this.viewer.UnloadDocument();
            // Lets the document view remove its page views.
            Host.Run();

            Assert.Equal(1, unloaded);
            Assert.Empty(this.viewer.DocumentView.Children.OfType<PdfPageView>());
        });

        /// <summary>Scrolling moves the current page with it; a pinch and Ctrl+plus zoom, within the largest zoom factor.</summary>
        [Fact]
        public void ScrollAndZoom_FollowTheInput() => this.OnUiThread(() =>
        {
            this.Load(() => this.viewer.LoadDocument(PdfToImageConverterTests.MakePdf(null, 400, 400, 400, 400)));

            this.viewer.ScrollToOffset(0, 700);
            // The page number follows the scroll only after layout, so this waits for it.
            RunUntil(() => this.viewer.PageNumber == 3);
            double? scrolled = this.viewer.VerticalOffset;
            IPinchGestureListener pinch = this.viewer.ScrollView.GetListeners<IPinchGestureListener>().Single();
            // A pinch at the viewer's centre with scale 2 doubles the zoom from 1.
            pinch.OnPinch(new PinchEventArgs(GestureStatus.Started, new Point(200, 300), 1));
            pinch.OnPinch(new PinchEventArgs(GestureStatus.Running, new Point(200, 300), 2));
            pinch.OnPinch(new PinchEventArgs(GestureStatus.Completed, new Point(200, 300), 1));
            double pinched = this.viewer.ZoomFactor;
            // From 3.9, Ctrl+plus would pass 4. The assertion shows the zoom stops at 4.
            this.viewer.ZoomFactor = 3.9;
            this.Key(KeyboardKey.OemPlus);

            Assert.Equal(700, scrolled);
            Assert.Equal(3, this.viewer.PageNumber);
            Assert.Equal(2, pinched);
            Assert.Equal(4, this.viewer.ZoomFactor);
        });

        /// <summary>Fit to page zooms the current page to the viewport's height.</summary>
        [Fact]
        public void ZoomMode_FitToPage_FitsThePageHeight() => this.OnUiThread(() =>
        {
            this.Load(() => this.viewer.LoadDocument(PdfToImageConverterTests.MakePdf(null, 1200)));

            this.viewer.ZoomMode = ZoomMode.FitToPage;

            // The expected zoom is the viewport height over the 1200 pt page height.
            Assert.Equal(this.viewer.ScrollView.ViewportHeight / 1200, this.viewer.ZoomFactor, 3);
        });

        /// <summary>Fit to width zooms the page to the viewer's whole width.</summary>
        [Fact]
        public void ZoomMode_FitToWidth_FitsThePageToTheViewerWidth() => this.OnUiThread(() =>
        {
            this.Load(() => this.viewer.LoadDocument(PdfToImageConverterTests.MakePdf(null, 400)));

            this.viewer.ZoomMode = ZoomMode.FitToWidth;

            // The expected 400 / 300.0 takes the page as 300 wide against the viewer's 400.
            Assert.Equal(400 / 300.0, this.viewer.ZoomFactor, 3);
        });

        /// <summary>The page moves go where asked; a page out of range is refused; Ctrl+Down goes to the last page.</summary>
        [Fact]
        public void GoToPage_MovesWithinTheDocument() => this.OnUiThread(() =>
        {
            this.Load(() => this.viewer.LoadDocument(PdfToImageConverterTests.MakePdf(null, 400, 400, 400)));

            this.viewer.GoToPage(2);
            int second = this.viewer.PageNumber;
            // The document has three pages, so page 4 is refused and the viewer stays on page 2.
            this.viewer.GoToPage(4);
            int refused = this.viewer.PageNumber;
            this.viewer.GoToNextPageCommand.Execute(null);
            int next = this.viewer.PageNumber;
            this.viewer.GoToFirstPage();
            // Starts from page 1 so that reaching page 3 shows the key went to the last page.
            this.Key(KeyboardKey.Down);

            Assert.Equal((2, 2, 3), (second, refused, next));
            Assert.Equal(3, this.viewer.PageNumber);
        });

        /// <summary>A drag of the scroll head scrolls; a tap opens the go-to-page dialog, whose bad number opens the error dialog.</summary>
        [Fact]
        public void ScrollHead_DragsAndOpensTheGoToPageDialog() => this.OnUiThread(() =>
        {
            this.Load(() => this.viewer.LoadDocument(PdfToImageConverterTests.MakePdf(null, 400, 400, 400, 400)));
            ScrollHeadView head = this.viewer.ScrollHead!;
            ITouchListener touch = head.GetListeners<ITouchListener>().Single();

            // Drags the scroll head 200 down from its press point.
            touch.OnTouch(new PointerEventArgs(1, PointerActions.Pressed, new Point(30, 20)));
            touch.OnTouch(new PointerEventArgs(1, PointerActions.Moved, new Point(30, 220)));
            touch.OnTouch(new PointerEventArgs(1, PointerActions.Released, new Point(30, 220)));
            double dragged = this.viewer.VerticalOffset ?? 0;
            head.OnTap(new TapEventArgs(new Point(30, 20), 1));
            // 9 is past the four pages, so the error dialog opens.
            head.PageNavigationDialog!.PageEntry.Text = "9";
            head.PageNavigationDialog.PageEntry.SendCompleted();
            Host.Run();

            Assert.True(head.IsVisible);
            Assert.True(dragged > 0);
            Assert.Contains(FindAll<PageNavigationErrorDialog>(this.viewer.ScrollViewGridDesktop!).SelectMany(dialog => FindAll<Label>(dialog)), label => label.Text == "Invalid page number");
        });

        /// <summary>The single page layout shows one page; a swipe to the left goes to the next.</summary>
        [Fact]
        public void PageLayoutMode_Single_SwipesToTheNextPage() => this.OnUiThread(() =>
        {
            this.Load(() => this.viewer.LoadDocument(PdfToImageConverterTests.MakePdf(null, 400, 400, 400)));
            this.viewer.PageLayoutMode = PageLayoutMode.Single;
            ITouchListener touch = this.viewer.SinglePageViewContainer!.GetListeners<ITouchListener>().Single();

            // A 250-wide drag to the left is the swipe.
            touch.OnTouch(new PointerEventArgs(1, PointerActions.Pressed, new Point(300, 300)));
            touch.OnTouch(new PointerEventArgs(1, PointerActions.Moved, new Point(50, 300)));
            touch.OnTouch(new PointerEventArgs(1, PointerActions.Released, new Point(50, 300)));

            Assert.Equal(2, this.viewer.PageNumber);
        });

        /// <summary>A client point converts to its page and page point and back.</summary>
        [Fact]
        public void ConvertPoints_RoundTrip() => this.OnUiThread(() =>
        {
            this.Load(() => this.viewer.LoadDocument(PdfToImageConverterTests.MakePdf(null, 400, 400, 400)));
            this.viewer.GoToPage(2);
            // GoToPage scrolls after layout, so this waits until the offset has moved.
            RunUntil(() => this.viewer.VerticalOffset > 0);

            int page = this.viewer.GetPageNumberFromClientPoint(new Point(150, 50));
            Point pagePoint = this.viewer.ConvertClientPointToPagePoint(new Point(150, 50), page);

            Assert.Equal(2, page);
            Assert.Equal(new Point(150, 50), this.viewer.ConvertPagePointToClientPoint(pagePoint, page));
            // The scroll point lies the current vertical offset below the client point.
            Assert.Equal((this.viewer.VerticalOffset ?? 0) + 50, this.viewer.ConvertPagePointToScrollPoint(pagePoint, page).Y, 3);
        });

        /// <summary>A theme colour set through its property shows on the viewer; right to left moves the scroll head to the left edge.</summary>
        [Fact]
        public void ThemeAndFlowDirection_Apply() => this.OnUiThread(() =>
        {
            this.Load(() => this.viewer.LoadDocument(PdfToImageConverterTests.MakePdf(null, 400, 400)));

            this.viewer.ControlBackgroundColor = Colors.LightGray;
            this.viewer.FlowDirection = FlowDirection.RightToLeft;
            // Lets the layout place the scroll head for right to left.
            Host.Run();

            Assert.Equal(Colors.LightGray, this.viewer.BackgroundColor);
            Assert.Equal(0, this.viewer.ScrollHead!.Frame.X);
        });

        #endregion

        #region Methods

        /// <summary>Runs a test on a thread of its own, as an app's UI thread, with a viewer shown (400 wide, or as given); rethrows what the test threw.</summary>
        private void OnUiThread(Action test, double width = 400)
        {
            Host.OnUiThread(() =>
            {
                this.viewer = new SfPdfViewer();
                Host.Show(this.viewer, width, 600);
                test();
            });
        }

        /// <summary>Types the text into the entry (or editor) and completes it.</summary>
        private static void Submit(InputView entry, string text)
        {
            entry.Text = text;
            entry.SendCompleted();
        }

        /// <summary>Starts a load and runs until the document is loaded, failed or needs a password.</summary>
        private void Load(Action load)
        {
            bool done = false;
            EventHandler<EventArgs> loaded = (s, e) => done = true;
            EventHandler<DocumentLoadFailedEventArgs> failed = (s, e) => done = true;
            // All three ends are handled because a load may succeed, fail or stop for a password.
            EventHandler<PasswordRequestedEventArgs> asked = (s, e) => done = true;
            // Subscribed before load() runs, in case the load raises its event within the call.
            this.viewer.DocumentLoaded += loaded;
            this.viewer.DocumentLoadFailed += failed;
            this.viewer.PasswordRequested += asked;
            load();
            // RunUntil gives false on timeout, so a load that never ends fails the test here.
            Assert.True(RunUntil(() => done));
            Host.Run();
            // The handlers are removed so they do not pile up over several Loads in one test.
            this.viewer.DocumentLoaded -= loaded;
            this.viewer.DocumentLoadFailed -= failed;
            this.viewer.PasswordRequested -= asked;
        }

        /// <summary>Gets the view of a page in the continuous layout.</summary>
        private PdfPageView? PageView(int pageNumber)
        {
            return this.viewer.DocumentView.Children.OfType<PdfPageView>().FirstOrDefault(page => page.PageNumber == pageNumber);
        }

        /// <summary>Presses a key with Ctrl on the viewer.</summary>
        private void Key(KeyboardKey key)
        {
            foreach (IKeyboardListener listener in this.viewer.GetListeners<IKeyboardListener>())
            {
                // Every keyboard listener gets the key, as the selection test does for Ctrl+C.
                listener.OnPreviewKeyDown(new KeyEventArgs(key) { IsCtrlKeyPressed = true });
            }
        }

        #endregion
    }
}
