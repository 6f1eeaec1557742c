// The host part for SfPdfViewer's text jobs (pdfviewer <file.pdf> search [text]): searches a text and steps through its
// matches (by code, the command, the desktop search dialog and the mobile search toolbar), selects text by a long press
// and a drag of the end bubble, copies it (context menu, Ctrl+C, CopySelectedText), and turns selections into text markups.
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Controls.Shapes;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.PdfViewer;
using static Example.PdfFormsSample;
using ShapeRectangle = Microsoft.Maui.Controls.Shapes.Rectangle;

namespace Example;

/// <summary>The search, selection and text markup steps of the PdfViewer example.</summary>
internal static partial class PdfViewerExample
{
    /// <summary>Loads the PDF and runs the text steps with the text (by default "the").</summary>
    private static int RunSearch(SfPdfViewer viewer, byte[] bytes, string text)
    {
        Load(viewer, "stream", () => viewer.LoadDocument(new MemoryStream(bytes)));
        // A document with no pages ends the text steps with exit code 1.
        if (viewer.PageCount == 0)
        {
            return 1;
        }

        Console.WriteLine($"12. search \"{text}\"");
        // Shared with the progress handler below. It updates progress, searched and last on each
        // event, and it cancels the token when the count of pages searched equals cancelAfter.
        int progress = 0, searched = 0, cancelAfter = 0;
        TextSearchResult? last = null;
        // One token source serves the whole run. It is passed only to the cancellable search, and
        // once cancelled it stays cancelled.
        var cancel = new CancellationTokenSource();
        viewer.TextSearchProgress += (s, e) =>
        {
            (progress, searched, last) = (progress + 1, e.TotalPagesSearched, e.SearchResult);
            if (e.TotalPagesSearched == cancelAfter)
            {
                cancel.Cancel();
            }
        };
        TextSearchResult? result = Search(viewer, $"SearchTextAsync(\"{text}\")", () => viewer.SearchTextAsync(text));
        Console.WriteLine($"  TextSearchProgress raised {progress} times, the last after {searched} of {viewer.PageCount} pages");
        // Every later step needs at least one match, so a failed or empty search ends with exit
        // code 1.
        if (result == null || result.TotalMatchesCount == 0)
        {
            return 1;
        }

        (int Page, string Color, Rect Bounds) first = ShowMatch(viewer, result);
        Step(viewer, "GoToNextMatch", result.GoToNextMatch);
        ShowMatch(viewer, result);
        Step(viewer, "GoToPreviousMatch", result.GoToPreviousMatch);
        ShowMatch(viewer, result);
        // Upper-cases the first character, so "the" becomes "The". The text must be at least one
        // character long, or text[0] throws.
        string capital = char.ToUpperInvariant(text[0]) + text[1..];
        Search(viewer, $"SearchTextAsync(\"{capital}\")", () => viewer.SearchTextAsync(capital));
        Search(viewer, $"SearchTextAsync(\"{capital}\", MatchCase)", () => viewer.SearchTextAsync(capital, TextSearchOptions.MatchCase));
        Search(viewer, "SearchTextAsync(\"zqxj-no-such-text\")", () => viewer.SearchTextAsync("zqxj-no-such-text"));
        // From now on, the handler cancels the token once 3 pages have been searched.
        cancelAfter = 3;
        result = Search(viewer, $"SearchTextAsync(\"{text}\"), cancelled after 3 pages", () => viewer.SearchTextAsync(text, TextSearchOptions.None, cancel));
        Console.WriteLine($"  pages searched {searched}");
        // Clear is skipped when the cancelled search returned null.
        result?.Clear();
        RunUntil(() => false, 200);
        Console.WriteLine($" Clear: {result?.TotalMatchesCount} matches, highlights left {Highlights(viewer).Count()}");
        // SearchTextCommand returns no task, so the end of the search is detected through the
        // progress handler. progress is reset because searched may already equal PageCount after
        // the cancelled search, for example in a PDF of 3 pages or fewer.
        progress = 0;
        viewer.SearchTextCommand.Execute(text);
        RunUntil(() => searched == viewer.PageCount && progress > 0);
        RunUntil(() => false, 200);
        Console.WriteLine($" SearchTextCommand(\"{text}\"): {last?.TotalMatchesCount} matches, highlights shown {Highlights(viewer).Count()}");

        // The null-forgiving operator assumes the viewer has a desktop toolbar.
        TapToolbarItem(viewer.TopToolbarDesktop!, "Search");
        Program.RunDispatcher();
        SearchDialog dialog = viewer.SearchDialog!;
        Console.WriteLine($" the primary toolbar's Search: search dialog shown {dialog.IsVisible}");
        SearchInDialog(dialog, $"Enter \"{text}\"", () => Enter(dialog.TextEntry!, text));
        // The next button is found by its Command being the dialog's next-match command, not by
        // its text.
        SearchInDialog(dialog, "next", () => FindAll<Button>(dialog).First(b => b.Command == dialog.GoToNextMatchCommand).SendClicked());
        SearchInDialog(dialog, $"Enter \"{capital}\"", () => Enter(dialog.TextEntry!, capital));
        // Calls the checkbox's tap listener directly, at a point near its top-left corner. Single
        // throws unless the dialog holds exactly one checkbox and that checkbox has exactly one
        // listener.
        SearchInDialog(dialog, "tap Match Case", () => FindAll<SfCheckBox>(dialog).Single().GetListeners<ITapGestureListener>().Single().OnTap(new TapEventArgs(new Point(8, 8), 1)));
        SearchInDialog(dialog, "Enter \"zqxj-no-such-text\"", () => Enter(dialog.TextEntry!, "zqxj-no-such-text"));
        dialog.Close();
        Program.RunDispatcher();

        Console.WriteLine(" the mobile search toolbar:");
        var toolbar = new SearchToolbar(viewer);
        Enter(toolbar.searchEntry!, text);
        Console.WriteLine($"  Enter \"{text}\": toast {Toast(viewer)}");
        // Entering the same text a second time should move to the second match, as the toast check
        // that follows expects.
        Enter(toolbar.searchEntry!, text);
        Console.WriteLine($"  Enter again: toast {Toast(viewer)}");
        Enter(toolbar.searchEntry!, "zqxj-no-such-text");
        // Waits until the toast no longer reads as the second of all matches. With 12 matches, it
        // waits until the toast stops being "2 / 12".
        RunUntil(() => Toast(viewer) != $"2 / {last?.TotalMatchesCount}");
        Console.WriteLine($"  Enter \"zqxj-no-such-text\": toast {Toast(viewer)}");
        toolbar.HideSearchToolbar();
        Program.RunDispatcher();

        Console.WriteLine("13. select and copy");
        viewer.TextSelectionChanged += (s, e) => Console.WriteLine($"  TextSelectionChanged: \"{e.SelectedText.Trim().ReplaceLineEndings(" | ")}\" on page {e.PageNumber}, {e.SelectedTextLineBounds.Count} line(s)");
        Rect word = first.Bounds;
        // Aims 300 units right of the word's left edge and 0.6 word heights below its bottom,
        // which is on the next line. A word at x 72, bottom 100 and height 12 gives (372, 107.2).
        Point target = new Point(word.X + 300, word.Bottom + (word.Height * 0.6));
        Step(viewer, $"GoToPage({first.Page}), the first match in view", () =>
        {
            viewer.GoToPage(first.Page);
            // A null vertical offset counts as 0. The scroll is shifted by the word's Y less 100.
            viewer.ScrollToOffset(0, (viewer.VerticalOffset ?? 0) + word.Y - 100);
        });
        // First throws if no view for that page is among the document view's children.
        PdfPageView page = viewer.DocumentView.Children.OfType<PdfPageView>().First(p => p.PageNumber == first.Page);
        SelectText(viewer, page, word, target);
        Console.WriteLine($"  context menu: {string.Join(", ", ContextMenu(page).Select(b => b.Text))}");
        ContextMenu(page).First(b => b.Text == "Copy").SendClicked();
        Copied(viewer, " context menu Copy", page);
        // The word is selected again before each copy method because Copied reports how much
        // selection remains after each copy.
        SelectText(viewer, page, word, null);
        Key(viewer, KeyboardKey.C);
        Copied(viewer, " Ctrl+C", page);
        SelectText(viewer, page, word, null);
        viewer.CopySelectedText();
        Copied(viewer, " CopySelectedText", page);
        // Selection is turned off only for this one attempt and turned back on before the markup
        // steps.
        viewer.EnableTextSelection = false;
        Console.WriteLine(" EnableTextSelection = false:");
        SelectText(viewer, page, word, null);
        viewer.EnableTextSelection = true;

        Console.WriteLine("14. text markups");
        // The cast assumes every annotation added from here on is a text markup; any other kind
        // would throw.
        viewer.AnnotationAdded += (s, e) => Console.WriteLine($"  AnnotationAdded: {e.Annotation.GetType().Name} on page {e.Annotation.PageNumber}, {((TextMarkupAnnotation)e.Annotation).GetTextBounds().Count} line(s), colour {e.Annotation.Color.ToArgbHex(true)}; its view draws {Marks(page)}");
        foreach (AnnotationMode mode in new[] { AnnotationMode.Highlight, AnnotationMode.Underline, AnnotationMode.StrikeOut, AnnotationMode.Squiggly })
        {
            viewer.AnnotationMode = mode;
            Console.WriteLine($" AnnotationMode = {mode}, drag the mouse from {Show(new Point(word.X + 1, word.Center.Y))} to {Show(target)}:");
            // The touch listener is fetched again for each mode from the page's first annotation
            // container.
            ITouchListener touch = page.Children.OfType<AnnotationContainerExt>().First().GetListeners<ITouchListener>().First();
            Point from = new Point(word.X + 1, word.Center.Y);
            // Simulates a mouse drag. It presses at the word's left edge, moves 2 units right,
            // moves to the target, then releases there.
            touch.OnTouch(new PointerEventArgs(1, PointerActions.Pressed, PointerDeviceType.Mouse, from));
            touch.OnTouch(new PointerEventArgs(1, PointerActions.Moved, PointerDeviceType.Mouse, new Point(from.X + 2, from.Y)));
            touch.OnTouch(new PointerEventArgs(1, PointerActions.Moved, PointerDeviceType.Mouse, target));
            touch.OnTouch(new PointerEventArgs(1, PointerActions.Released, PointerDeviceType.Mouse, target));
            RunUntil(() => false, 300);
        }

        // With no annotation mode set, a fresh selection and the context menu's Strikeout give a
        // markup by a second path.
        viewer.AnnotationMode = AnnotationMode.None;
        SelectText(viewer, page, word, null);
        Console.WriteLine(" context menu Strikeout:");
        ContextMenu(page).First(b => b.Text == "Strikeout").SendClicked();
        RunUntil(() => false, 300);
        Console.WriteLine($"  annotations: {string.Join(", ", viewer.Annotations.Select(a => a.GetType().Name))}");
        return 0;
    }

    /// <summary>Runs a search to its end and prints the number of matches.</summary>
    private static TextSearchResult? Search(SfPdfViewer viewer, string name, Func<Task<TextSearchResult?>> search)
    {
        Task<TextSearchResult?> task = search();
        RunUntil(() => task.IsCompleted);
        RunUntil(() => false, 300);
        // Reading Result is safe from blocking here because the task is already complete. A null
        // result counts as 0 matches.
        Console.WriteLine($" {name}: {task.Result?.TotalMatchesCount ?? 0} matches");
        return task.Result;
    }

    /// <summary>Prints the current match with its page and bounds and the highlights of that page; returns the match.</summary>
    private static (int Page, string Color, Rect Bounds) ShowMatch(SfPdfViewer viewer, TextSearchResult result)
    {
        string current = viewer.TextSearchSettings.CurrentMatchHighlightColor.ToArgbHex(true);
        // The current match is recognised only by the current-match colour. First throws if no
        // shown highlight has that colour.
        var match = Highlights(viewer).First(h => h.Color == current);
        var others = Highlights(viewer).Where(h => h.Page == match.Page && h.Color != current).ToList();
        // When the page has no other highlight, FirstOrDefault gives a default tuple whose Color
        // is null, printed as "-".
        Console.WriteLine($"  match {result.CurrentMatchIndex + 1} of {result.TotalMatchesCount} on page {match.Page} at {Show(match.Bounds)}; that page shows it in {current}, {others.Count} other(s) in {others.FirstOrDefault().Color ?? "-"}");
        return match;
    }

    /// <summary>Runs a step of the search dialog and prints what the dialog shows.</summary>
    private static void SearchInDialog(SearchDialog dialog, string name, Action step)
    {
        step();
        RunUntil(() => false, 1000);
        // Prints the visible, non-blank labels, leaving out the first and the last of them.
        Console.WriteLine($"  {name}: {string.Join(" / ", FindAll<Label>(dialog).Where(l => l.IsVisible && !string.IsNullOrWhiteSpace(l.Text)).Select(l => l.Text).Skip(1).SkipLast(1))}");
    }

    /// <summary>Types the text into the entry and presses Enter.</summary>
    private static void Enter(Entry entry, string text)
    {
        entry.Text = text;
        // SendCompleted stands in for pressing Enter in the entry.
        entry.SendCompleted();
        RunUntil(() => false, 1000);
    }

    /// <summary>Selects the word under a rectangle by a long press, and drags the end bubble to the target when one is given.</summary>
    private static void SelectText(SfPdfViewer viewer, PdfPageView page, Rect word, Point? target)
    {
        ITouchListener touch = page.Children.OfType<AnnotationContainerExt>().First().GetListeners<ITouchListener>().First();
        Console.WriteLine($" long press at {Show(word.Center)}:");
        // A press, the page's long-press listener, then a release stand in for a long press on the
        // word's centre.
        touch.OnTouch(new PointerEventArgs(1, PointerActions.Pressed, word.Center));
        page.GetListeners<ILongPressGestureListener>().First().OnLongPress(new LongPressEventArgs(word.Center));
        touch.OnTouch(new PointerEventArgs(1, PointerActions.Released, word.Center));
        RunUntil(() => false, 300);
        Console.WriteLine($"  selection {string.Join(", ", Selection(viewer, page).Select(Show))}");
        // The last Ellipse on the page is taken as the end bubble. With no target or no ellipse,
        // no drag is done.
        if (target is Point to && page.Children.OfType<Ellipse>().LastOrDefault() is View bubble)
        {
            Rect end = AbsoluteLayout.GetLayoutBounds(bubble);
            // Moves the target down by half the bubble's height. A bubble 20 high moves the drop
            // point 10 lower.
            to = new Point(to.X, to.Y + (end.Height / 2));
            Console.WriteLine($" drag the end bubble from {Show(end.Center)} to {Show(to)}:");
            touch.OnTouch(new PointerEventArgs(1, PointerActions.Pressed, end.Center));
            touch.OnTouch(new PointerEventArgs(1, PointerActions.Moved, to));
            touch.OnTouch(new PointerEventArgs(1, PointerActions.Released, to));
            RunUntil(() => false, 300);
            Console.WriteLine($"  selection {string.Join(", ", Selection(viewer, page).Select(Show))}");
        }
    }

    /// <summary>Prints what a copy put on the clipboard and empties the clipboard.</summary>
    private static void Copied(SfPdfViewer viewer, string name, PdfPageView page)
    {
        RunUntil(() => false, 200);
        // Result waits on the clipboard read.
        Console.WriteLine($"{name}: clipboard \"{Clipboard.GetTextAsync().Result?.Trim().ReplaceLineEndings(" | ")}\", selection left {Selection(viewer, page).Count()}");
        // Emptied so the next copy cannot show text left over from this one.
        Clipboard.SetTextAsync(null);
    }

    /// <summary>Gets the buttons of the text selection's context menu on a page.</summary>
    private static IEnumerable<Button> ContextMenu(PdfPageView page)
    {
        // Casts each menu's Content to Grid, which throws if the content is some other view.
        return page.Children.OfType<TextSelectionContextMenu>().SelectMany(menu => ((Grid)menu.Content).Children.OfType<Button>());
    }

    /// <summary>Gets the marks that the page's last text markup view draws.</summary>
    private static string Marks(PdfPageView page)
    {
        // Takes the last markup view across all annotation containers of the page, and gives an
        // empty string when there is none.
        TextMarkupAnnotationView? view = page.Children.OfType<AnnotationContainerExt>().SelectMany(c => c.Children.OfType<TextMarkupAnnotationView>()).LastOrDefault();
        return string.Join(", ", view?.Children.Select(m => $"{m.GetType().Name} {Show(AbsoluteLayout.GetLayoutBounds((BindableObject)m))}") ?? Array.Empty<string>());
    }

    /// <summary>Gets the text the viewer's toast shows.</summary>
    private static string? Toast(SfPdfViewer viewer)
    {
        return FindAll<Label>(viewer.DocumentView).FirstOrDefault(l => l.AutomationId == "toastText")?.Text;
    }

    /// <summary>Gets the bounds of the selection rectangles a page shows.</summary>
    private static IEnumerable<Rect> Selection(SfPdfViewer viewer, PdfPageView page)
    {
        string selection = viewer.TextSelectionSettings.HighlightColor.ToArgbHex(true);
        // Selection rectangles are told apart from other rectangles only by colour, so the
        // selection colour must differ from the search colours.
        return Rectangles(page).Where(r => r.Color == selection).Select(r => r.Bounds);
    }

    /// <summary>Gets the search highlights the page views show, with their page and colour.</summary>
    private static IEnumerable<(int Page, string Color, Rect Bounds)> Highlights(SfPdfViewer viewer)
    {
        string[] colors = { viewer.TextSearchSettings.CurrentMatchHighlightColor.ToArgbHex(true), viewer.TextSearchSettings.OtherMatchesHighlightColor.ToArgbHex(true) };
        // Gathers the highlights of every page view, so callers filter by page where they need to.
        return viewer.DocumentView.Children.OfType<PdfPageView>().SelectMany(Rectangles).Where(r => colors.Contains(r.Color));
    }

    /// <summary>Gets the rectangles a page shows, with its page and colour.</summary>
    private static IEnumerable<(int Page, string Color, Rect Bounds)> Rectangles(PdfPageView page)
    {
        // A rectangle's solid fill colour is used when it has one, and its background colour
        // otherwise. ToArgbHex(true) includes alpha, matching the strings built from the settings'
        // colours.
        return page.Children.OfType<ShapeRectangle>().Select(r => (page.PageNumber, ((r.Fill as SolidColorBrush)?.Color ?? r.BackgroundColor).ToArgbHex(true), AbsoluteLayout.GetLayoutBounds(r)));
    }

    /// <summary>Writes a point in whole units.</summary>
    private static string Show(Point point) => $"({point.X:0},{point.Y:0})";

    /// <summary>Writes a rectangle in whole units.</summary>
    private static string Show(Rect rect) => $"({rect.X:0},{rect.Y:0} {rect.Width:0}x{rect.Height:0})";
}
