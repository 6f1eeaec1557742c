// The host part for SfPdfViewer: loads a PDF in its ways (a password-protected one through the password dialog), fails on
// a file that is not a PDF, scrolls, zooms, pages, drags and taps the scroll head, switches the layout, converts
// coordinates, sets theme colours and keys, and unloads; it prints what the viewer shows after each step and writes the
// first page as rendered to <name>-viewer-page1.png.
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.PdfViewer;
using static Example.PdfFormsSample;

namespace Example;

/// <summary>Shows a PDF in an SfPdfViewer.</summary>
internal static partial class PdfViewerExample
{
    /// <summary>Runs the example; the arguments are the PDF file and, for a protected one, its password.</summary>
    internal static int Run(string[] args)
    {
        // The second argument either picks a mode or is taken as the password; a missing file
        // argument returns 2 before anything else runs.
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: pdfviewer <file.pdf> [password|annotations|forms|toolbars|search [text]]");
            return 2;
        }

        // The annotations and forms modes return here, before the dispatcher below is made main.
        // Their results become this method's exit code.
        if (args.Length > 1 && args[1] == "annotations")
        {
            return RunAnnotations(args[0]);
        }

        if (args.Length > 1 && args[1] == "forms")
        {
            return PdfViewerForms.Run(args[0]);
        }

        using IDisposable ui = ((Dispatcher)Dispatcher.GetForCurrentThread()!).BecomeMain();
        // The toolbars mode runs inside the using scope of ui, so the dispatcher stays main until
        // RunToolbars returns and is released after it.
        if (args.Length > 1 && args[1] == "toolbars")
        {
            return RunToolbars(File.ReadAllBytes(args[0]));
        }

        byte[] bytes = File.ReadAllBytes(args[0]);
        // Every second argument other than the three modes above ends up here. That includes
        // "search", which is checked only after the viewer is shown, so a real password of
        // "search" cannot be used.
        string? password = args.Length > 1 ? args[1] : null;
        var viewer = new SfPdfViewer();
        // These handlers stay attached for the whole run and print every load, failure, unload and
        // password event, next to the temporary handlers that Load adds for its own wait.
        viewer.DocumentLoaded += (s, e) => Console.WriteLine($"  DocumentLoaded: {viewer.PageCount} pages");
        viewer.DocumentLoadFailed += (s, e) => Console.WriteLine($"  DocumentLoadFailed: {e.Message}");
        viewer.DocumentUnloaded += (s, e) => Console.WriteLine("  DocumentUnloaded");
        viewer.PasswordRequested += (s, e) => Console.WriteLine("  PasswordRequested");
        // The later gesture points such as (400, 300) sit at the centre of this 800 by 600 size,
        // and the right-to-left step compares the scroll head against the 800 width.
        Program.Show(viewer, 800, 600);
        if (password == "search")
        {
            // Without a third argument the search text is "the".
            return RunSearch(viewer, bytes, args.Length > 2 ? args[2] : "the");
        }

        // With no password, the same bytes are loaded six ways. Each Load call waits for its
        // outcome before the next starts, so the printed events line up with the label printed
        // before them.
        if (password == null)
        {
            Console.WriteLine("1. load");
            Load(viewer, "stream", () => viewer.LoadDocument(new MemoryStream(bytes)));
            Load(viewer, "bytes", () => viewer.LoadDocument(bytes));
            // The returned Task is discarded; Load waits on the viewer's events, not on the task.
            Load(viewer, "stream async", () => _ = viewer.LoadDocumentAsync(new MemoryStream(bytes)));
            Load(viewer, "bytes async", () => _ = viewer.LoadDocumentAsync(bytes));
            Load(viewer, "DocumentSource", () => viewer.DocumentSource = bytes);
            Load(viewer, "LoadDocumentCommand", () => viewer.LoadDocumentCommand.Execute(new MemoryStream(bytes)));
        }
        else
        {
            Console.WriteLine("2. password");
            // Without the password this load is expected to raise PasswordRequested, which also
            // ends Load's wait. A wrong password is then submitted before the real one, so the
            // dialog's error text and its closing both get printed.
            Load(viewer, "stream without password", () => viewer.LoadDocument(new MemoryStream(bytes)));
            SubmitPassword(viewer, password + "-wrong");
            SubmitPassword(viewer, password);
        }

        // If no load succeeded, for example when the password was wrong, PageCount is 0 and the
        // run ends with 1 before any page step.
        if (viewer.PageCount == 0)
        {
            return 1;
        }

        // Only the first three page views are measured, so a long document prints at most three
        // sizes.
        Console.WriteLine($"  page sizes: {string.Join(", ", viewer.DocumentView.Children.OfType<PdfPageView>().Take(3).Select(p => $"{p.Width:0}x{p.Height:0}"))}; in view: pages {string.Join(",", VisiblePages(viewer))}");
        SaveFirstPage(viewer, Path.GetFileNameWithoutExtension(args[0]) + "-viewer-page1.png");

        Console.WriteLine("5. scroll and zoom");
        // After each call, Step prints the resulting page, zoom and offsets, so the output shows
        // how the viewer handled values like an offset past the document's end.
        Step(viewer, "ScrollToOffset(0, 2000)", () => viewer.ScrollToOffset(0, 2000));
        Step(viewer, "ZoomFactor = 2", () => viewer.ZoomFactor = 2);
        // The label names the limits this value is expected to be clamped to; the zoom that Step
        // prints shows what the viewer actually kept.
        Step(viewer, "ZoomFactor = 10 (max 4)", () => viewer.ZoomFactor = 10);
        Step(viewer, "ZoomFactor = 0.1 (min 0.25)", () => viewer.ZoomFactor = 0.1);
        Step(viewer, "ZoomFactor = 1", () => viewer.ZoomFactor = 1);
        // The pinch is driven by calling the first pinch listener of the scroll view directly,
        // with the same centre point for Started, Running at scale 1.5, and Completed.
        IPinchGestureListener pinch = viewer.ScrollView.GetListeners<IPinchGestureListener>().First();
        Step(viewer, "pinch x1.5", () =>
        {
            pinch.OnPinch(new PinchEventArgs(GestureStatus.Started, new Point(400, 300), 1));
            pinch.OnPinch(new PinchEventArgs(GestureStatus.Running, new Point(400, 300), 1.5f));
            pinch.OnPinch(new PinchEventArgs(GestureStatus.Completed, new Point(400, 300), 1));
        });
        // The wheel event goes to the first touch listener at the window centre, with a delta of
        // 300.
        Step(viewer, "wheel down 300", () => viewer.ScrollView.GetListeners<ITouchListener>().First().OnScrollWheel(new ScrollEventArgs(new Point(400, 300), 300)));
        // Key sends the key with Ctrl set to every keyboard listener of the viewer.
        Step(viewer, "Ctrl+plus", () => Key(viewer, KeyboardKey.OemPlus));
        Step(viewer, "Ctrl+minus", () => Key(viewer, KeyboardKey.OemMinus));

        Console.WriteLine("6. zoom mode");
        Step(viewer, "ZoomMode = FitToPage", () => viewer.ZoomMode = ZoomMode.FitToPage);
        Step(viewer, "ZoomMode = FitToWidth", () => viewer.ZoomMode = ZoomMode.FitToWidth);
        Step(viewer, "ZoomFactor = 1", () => viewer.ZoomFactor = 1);

        Console.WriteLine("7. pages");
        Step(viewer, "GoToPage(3)", () => viewer.GoToPage(3));
        Step(viewer, "GoToNextPage", viewer.GoToNextPage);
        Step(viewer, "GoToPreviousPage", viewer.GoToPreviousPage);
        Step(viewer, "GoToLastPage", viewer.GoToLastPage);
        Step(viewer, "GoToFirstPage", viewer.GoToFirstPage);
        // One page past the end. The printed page number shows where the viewer ended up after the
        // out-of-range request.
        Step(viewer, $"GoToPage({viewer.PageCount + 1}), out of range", () => viewer.GoToPage(viewer.PageCount + 1));
        Step(viewer, "GoToNextPageCommand", () => viewer.GoToNextPageCommand.Execute(null));
        // This command is given the page number as a string, unlike GoToPage.
        Step(viewer, "GoToPageCommand(\"2\")", () => viewer.GoToPageCommand.Execute("2"));
        Step(viewer, "GoToLastPageCommand", () => viewer.GoToLastPageCommand.Execute(null));
        Step(viewer, "GoToFirstPageCommand", () => viewer.GoToFirstPageCommand.Execute(null));
        // The offset is a share of the full extent. For example, an extent of 10000 gives an
        // offset of 6000, and the printed page number shows whether the current page followed the
        // scroll.
        Step(viewer, "scroll to 60% (page follows)", () => viewer.ScrollToOffset(0, viewer.ExtentHeight * 0.6));
        Step(viewer, "Ctrl+Up", () => Key(viewer, KeyboardKey.Up));
        Step(viewer, "Ctrl+Right", () => Key(viewer, KeyboardKey.Right));
        Step(viewer, "Ctrl+Down", () => Key(viewer, KeyboardKey.Down));
        Step(viewer, "Ctrl+Left", () => Key(viewer, KeyboardKey.Left));

        Console.WriteLine("8. scroll head");
        // The null-forgiving operator assumes a scroll head exists once a document is loaded in
        // this layout.
        ScrollHeadView head = viewer.ScrollHead!;
        // Going to the first page puts the head at its starting position, so the drag and the
        // printed TranslationY start from a known place.
        Step(viewer, "GoToFirstPage", viewer.GoToFirstPage);
        Console.WriteLine($"  scroll head shown {head.IsVisible} at y {head.TranslationY:0}");
        // The pointer is pressed, moved 200 down from the press point and released, all through
        // the head's first touch listener.
        Step(viewer, "drag the scroll head down 200", () =>
        {
            ITouchListener touch = head.GetListeners<ITouchListener>().First();
            touch.OnTouch(new PointerEventArgs(1, PointerActions.Pressed, new Point(30, 20)));
            touch.OnTouch(new PointerEventArgs(1, PointerActions.Moved, new Point(30, 220)));
            touch.OnTouch(new PointerEventArgs(1, PointerActions.Released, new Point(30, 220)));
        });
        Console.WriteLine($"  scroll head at y {head.TranslationY:0}");
        // The second call asks for five pages past the end, so any error dialog labels it finds
        // are printed.
        GoToPageByDialog(viewer, head, "4");
        GoToPageByDialog(viewer, head, (viewer.PageCount + 5).ToString());

        Console.WriteLine("9. page layout");
        Step(viewer, "PageLayoutMode = Single", () => viewer.PageLayoutMode = PageLayoutMode.Single);
        Step(viewer, "swipe left", () => Swipe(viewer, -300));
        // The 1 px tolerance keeps a page that is wider only by rounding from triggering the extra
        // step. For example, an extent of 1200 in a viewport of 800 qualifies, and 800.5 in 800
        // does not.
        SinglePageScrollView shown = viewer.SinglePageViewContainer!.Pages[1];
        if (shown.ExtentSize?.Width > shown.ViewportWidth + 1)
        {
            Step(viewer, $"page {shown.ExtentSize?.Width:0} px wide in {shown.ViewportWidth:0}: scrolled to its right edge, swipe left", () =>
            {
                // Scrolling to extent width minus viewport width keeps the current ScrollY. With
                // 1200 and 800 this is x 400, the right edge, before the swipe.
                shown.ScrollTo(shown.ExtentSize!.Value.Width - shown.ViewportWidth, shown.ScrollY, false);
                Swipe(viewer, -300);
            });
        }

        // A positive distance moves the pointer from x 400 to 700.
        Step(viewer, "swipe right", () => Swipe(viewer, 300));
        Step(viewer, "GoToPage(2)", () => viewer.GoToPage(2));
        Step(viewer, "PageLayoutMode = Continuous", () => viewer.PageLayoutMode = PageLayoutMode.Continuous);

        Console.WriteLine("10. coordinates");
        // The page is set again after switching back to Continuous, so the client point below is
        // read against page 2.
        Step(viewer, "GoToPage(2)", () => viewer.GoToPage(2));
        Point client = new Point(100, 100);
        // The client point is turned into a page number and page point, then back into client and
        // scroll points, and all of them are printed together so they can be compared.
        int pageNumber = viewer.GetPageNumberFromClientPoint(client);
        Point pagePoint = viewer.ConvertClientPointToPagePoint(client, pageNumber);
        Console.WriteLine($"  client {client} is on page {pageNumber} at page point {pagePoint}; back to client {viewer.ConvertPagePointToClientPoint(pagePoint, pageNumber)}; scroll point {viewer.ConvertPagePointToScrollPoint(pagePoint, pageNumber)}");

        Console.WriteLine("11. theme, right to left, toast");
        // Only ControlBackgroundColor is set; the printout reads the viewer's BackgroundColor to
        // show what that setting led to.
        viewer.ControlBackgroundColor = Colors.LightGray;
        Console.WriteLine($"  ControlBackgroundColor = LightGray: viewer background {viewer.BackgroundColor.ToArgbHex()}");
        // The dispatcher is run once so the toast can be added before the document view is
        // searched for the label with AutomationId "toastText". If no such label is found, the
        // text prints empty.
        viewer.ShowToast("Hello", LayoutOptions.Center);
        Program.RunDispatcher();
        Console.WriteLine($"  ShowToast(\"Hello\"): toast shown with text {FindAll<Label>(viewer.DocumentView).FirstOrDefault(l => l.AutomationId == "toastText")?.Text}");
        // The scroll head's frame X is printed after each direction so the two positions can be
        // compared against the 800 wide window.
        Step(viewer, "FlowDirection = RightToLeft", () => viewer.FlowDirection = FlowDirection.RightToLeft);
        Console.WriteLine($"  scroll head at x {viewer.ScrollHead!.Frame.X:0} (window 800 wide)");
        Step(viewer, "FlowDirection = LeftToRight", () => viewer.FlowDirection = FlowDirection.LeftToRight);
        Console.WriteLine($"  scroll head at x {viewer.ScrollHead!.Frame.X:0}");

        Console.WriteLine("3. a file that is not a PDF");
        // The text bytes are loaded into the viewer that still holds the PDF. Load ends its wait
        // on DocumentLoadFailed.
        Load(viewer, "stream of text", () => viewer.LoadDocument(new MemoryStream("this is not a PDF"u8.ToArray())));
        // Only non-empty label texts from error dialogs in the desktop grid are joined, so an
        // empty result means no such dialog or no text.
        Console.WriteLine($"  message dialog: {string.Join(" / ", FindAll<PageNavigationErrorDialog>(viewer.ScrollViewGridDesktop!).SelectMany(d => FindAll<Label>(d)).Select(l => l.Text).Where(t => !string.IsNullOrEmpty(t)))}");

        Console.WriteLine("4. unload");
        // The document is reloaded before each unload, so both unload paths start from a loaded
        // document. Here the password is null unless one was given.
        Load(viewer, "stream", () => viewer.LoadDocument(new MemoryStream(bytes), password));
        Step(viewer, "UnloadDocument", viewer.UnloadDocument);
        Load(viewer, "stream", () => viewer.LoadDocument(new MemoryStream(bytes), password));
        // The dispatcher runs until the unload task completes, because Step's own waits only look
        // at page views, not at the task.
        Step(viewer, "UnloadDocumentAsync", () =>
        {
            Task unload = viewer.UnloadDocumentAsync();
            RunUntil(() => unload.IsCompleted);
        });
        // After the unload the remaining page views are counted. Reaching this line always returns
        // 0.
        Console.WriteLine($"  page views left: {viewer.DocumentView.Children.OfType<PdfPageView>().Count()}");
        return 0;
    }

    /// <summary>Starts a load and waits until the document is loaded or failed.</summary>
    private static void Load(SfPdfViewer viewer, string how, Action load)
    {
        Console.WriteLine($" {how}:");
        bool done = false;
        // PasswordRequested also counts as done, because a protected document loaded without its
        // password raises neither DocumentLoaded nor DocumentLoadFailed before a password is
        // submitted.
        EventHandler<EventArgs> loaded = (s, e) => done = true;
        EventHandler<DocumentLoadFailedEventArgs> failed = (s, e) => done = true;
        EventHandler<PasswordRequestedEventArgs> asked = (s, e) => done = true;
        viewer.DocumentLoaded += loaded;
        viewer.DocumentLoadFailed += failed;
        viewer.PasswordRequested += asked;
        load();
        RunUntil(() => done);
        // The condition never holds, so this runs the dispatcher for the full limit of 300 and
        // lets work after the load event finish.
        RunUntil(() => false, 300);
        // The handlers are removed so they don't pile up across the many Load calls.
        viewer.DocumentLoaded -= loaded;
        viewer.DocumentLoadFailed -= failed;
        viewer.PasswordRequested -= asked;
    }

    /// <summary>Types the password into the password dialog and submits it.</summary>
    private static void SubmitPassword(SfPdfViewer viewer, string password)
    {
        // The first CustomizedEntry in the desktop grid is taken as the password box; without one
        // the method only prints a note.
        CustomizedEntry? entry = FindAll<CustomizedEntry>(viewer.ScrollViewGridDesktop!).FirstOrDefault();
        if (entry == null)
        {
            Console.WriteLine("  no password dialog");
            return;
        }

        Console.WriteLine($" password dialog: \"{password}\" submitted:");
        // HasError on this layout is what ends the wait when the password is rejected, since no
        // load event comes then.
        SfTextInputLayout box = FindAll<SfTextInputLayout>(viewer.ScrollViewGridDesktop!).First();
        bool loaded = false;
        EventHandler<EventArgs> onLoaded = (s, e) => loaded = true;
        viewer.DocumentLoaded += onLoaded;
        entry.Text = password;
        // SendCompleted stands in for pressing Enter in the entry.
        entry.SendCompleted();
        RunUntil(() => loaded || box.HasError);
        viewer.DocumentLoaded -= onLoaded;
        Console.WriteLine($"  password dialog {(box.HasError ? "notes: " + box.ErrorText : "closed")}");
    }

    /// <summary>Taps the scroll head and submits a page number in the go-to-page dialog.</summary>
    private static void GoToPageByDialog(SfPdfViewer viewer, ScrollHeadView head, string page)
    {
        // The tap uses the same point in the head as the drag's press point; running the
        // dispatcher afterwards lets the dialog open before it is read.
        head.OnTap(new TapEventArgs(new Point(30, 20), 1));
        Program.RunDispatcher();
        PageNavigationDialog dialog = head.PageNavigationDialog!;
        Console.WriteLine($" tap the scroll head: dialog \"{dialog.TitleLabel?.Text}\" open {dialog.IsOpen}");
        Step(viewer, $"enter {page}", () =>
        {
            // The page text is set and then completed, as if typed and confirmed, inside Step so
            // the resulting page is printed.
            dialog.PageEntry.Text = page;
            dialog.PageEntry.SendCompleted();
        });
        // Non-empty label texts are gathered from every error dialog in the desktop grid, and they
        // are printed only if there are any.
        string[] errors = FindAll<PageNavigationErrorDialog>(viewer.ScrollViewGridDesktop!).SelectMany(d => FindAll<Label>(d)).Select(l => l.Text).Where(t => !string.IsNullOrEmpty(t)).ToArray();
        if (errors.Length > 0)
        {
            Console.WriteLine($"  error dialog: {string.Join(" / ", errors)}");
        }
    }

    /// <summary>Swipes the single page layout horizontally by the distance.</summary>
    private static void Swipe(SfPdfViewer viewer, double distance)
    {
        // The gesture presses at the window centre, moves horizontally by the distance and
        // releases there. A negative distance swipes left.
        ITouchListener touch = viewer.SinglePageViewContainer!.GetListeners<ITouchListener>().First();
        touch.OnTouch(new PointerEventArgs(1, PointerActions.Pressed, new Point(400, 300)));
        touch.OnTouch(new PointerEventArgs(1, PointerActions.Moved, new Point(400 + distance, 300)));
        touch.OnTouch(new PointerEventArgs(1, PointerActions.Released, new Point(400 + distance, 300)));
    }

    /// <summary>Presses a key with Ctrl on the viewer.</summary>
    private static void Key(SfPdfViewer viewer, KeyboardKey key)
    {
        // Only OnPreviewKeyDown is sent, with no key-up.
        foreach (IKeyboardListener listener in viewer.GetListeners<IKeyboardListener>())
        {
            listener.OnPreviewKeyDown(new KeyEventArgs(key) { IsCtrlKeyPressed = true });
        }
    }

    /// <summary>Runs a step, lets the viewer settle and prints the page, zoom, offsets and pages in view.</summary>
    private static void Step(SfPdfViewer viewer, string name, Action step)
    {
        step();
        // A fixed settle of 200 comes first. Then the wait runs until every page view of the
        // current layout reports rendered content, or the limit of 3000 passes. For example, 4
        // views with 4 rendered ends it early.
        RunUntil(() => false, 200);
        RunUntil(() => RenderedPages(viewer).Count() == PageViews(viewer).Count(), 3000);
        Console.WriteLine($" {name}: page {viewer.PageNumber}/{viewer.PageCount}, zoom {viewer.ZoomFactor:0.##} ({viewer.ZoomMode}), offset {viewer.HorizontalOffset:0},{viewer.VerticalOffset:0}, in view {string.Join(",", VisiblePages(viewer))} (rendered {string.Join(",", RenderedPages(viewer))})");
    }

    /// <summary>Gets the page views of the layout: the document's, or the single page layout's current one.</summary>
    private static IEnumerable<PdfPageView> PageViews(SfPdfViewer viewer)
    {
        // In any layout other than Continuous, only the container's page contents that are page
        // views for the current page number count, and a missing container gives an empty list.
        return viewer.PageLayoutMode == PageLayoutMode.Continuous
            ? viewer.DocumentView.Children.OfType<PdfPageView>()
            : viewer.SinglePageViewContainer?.Pages.Select(p => p?.Content).OfType<PdfPageView>().Where(p => p.PageNumber == viewer.PageNumber) ?? Enumerable.Empty<PdfPageView>();
    }

    /// <summary>Gets the numbers of the pages whose views show rendered content.</summary>
    private static IEnumerable<int> RenderedPages(SfPdfViewer viewer)
    {
        // Sorted ascending so the printed lists are stable between steps.
        return PageViews(viewer).Where(p => p.IsContentRendered).Select(p => p.PageNumber).OrderBy(p => p);
    }

    /// <summary>Gets the numbers of the pages that cross the visible part of the scroll view.</summary>
    private static IEnumerable<int> VisiblePages(SfPdfViewer viewer)
    {
        // The single layout reports only the current page, without any geometry check.
        if (viewer.PageLayoutMode == PageLayoutMode.Single)
        {
            return new[] { viewer.PageNumber };
        }

        // Offsets and viewport are divided by the zoom to match the page views' layout bounds, and
        // null offsets count as 0. For example, at zoom 2, an offset of 2000 and a viewport of 600
        // give a visible y range of 1000 to 1300.
        double zoom = viewer.ZoomFactor;
        Rect visible = new Rect((viewer.HorizontalOffset ?? 0) / zoom, (viewer.VerticalOffset ?? 0) / zoom, viewer.ScrollView.ViewportWidth / zoom, viewer.ScrollView.ViewportHeight / zoom);
        // Only vertical overlap is tested. A page with bounds from y 900 to 1900 is in view for
        // the range 1000 to 1300, and one ending at 1000 is not.
        return PageViews(viewer).Where(p => AbsoluteLayout.GetLayoutBounds(p) is Rect b && b.Y < visible.Bottom && b.Bottom > visible.Y).Select(p => p.PageNumber).OrderBy(p => p);
    }

    /// <summary>Writes the image the viewer rendered for the first page.</summary>
    private static void SaveFirstPage(SfPdfViewer viewer, string fileName)
    {
        // The wait ends at 5000 even if page 1 has not rendered; the file is then written only if
        // a stream image is already there.
        RunUntil(() => RenderedPages(viewer).Contains(1), 5000);
        PdfPageView? page = viewer.DocumentView.Children.OfType<PdfPageView>().FirstOrDefault(p => p.PageNumber == 1);
        // Nothing is written or printed unless the first content view's source is a
        // StreamImageSource.
        if (page?.Children.OfType<PdfPageContentView>().FirstOrDefault()?.Source is StreamImageSource source)
        {
            using Stream image = source.Stream!(CancellationToken.None).Result;
            using FileStream file = File.Create(fileName);
            image.CopyTo(file);
            // The file length is read after the copy, so it is the number of bytes written.
            Console.WriteLine($"  first page as rendered: {fileName} ({file.Length} bytes)");
        }
    }
}
