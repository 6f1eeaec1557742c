using System.Text;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Controls.Shapes;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.PdfViewer;
using static Example.PdfFormsSample;
using ShapeRectangle = Microsoft.Maui.Controls.Shapes.Rectangle;

namespace Tests
{
    /// <summary>SfPdfViewer's text jobs (search, selection and copy, text markups) on a PDF whose text is known, shown on a UI thread of its own as the other viewer tests do.</summary>
    public class SfPdfViewerSearchTests
    {
        #region Fields

        /// <summary>The first line of the first page, in Helvetica 12 pt from (20, 40) pt: "beta" takes x 54.0 to 77.4, "Gamma" 80.7 to 123.4, the line y 30.4 to 42.4.</summary>
        private const string FirstLine = "Alpha beta Gamma";

        /// <summary>The second line, 14 pt lower: "gamma" takes x 20 to 60, "delta" 63.3 to 89.4, the line y 44.4 to 56.4.</summary>
        private const string SecondLine = "gamma delta Beta";

        /// <summary>The middle of "beta" on the first page.</summary>
        private static readonly Point Beta = new Point(65, 36);

        /// <summary>The last letter of "delta" on the first page.</summary>
        private static readonly Point Delta = new Point(88, 50);

        /// <summary>The viewer of the running test, 400 x 600, shown.</summary>
        private SfPdfViewer viewer = null!;

        #endregion

        #region Jobs

        /// <summary>A search finds every match with its page, highlights them with the current one apart, steps through them across pages and clears them.</summary>
        [Fact]
        public void SearchTextAsync_HighlightsAndStepsThroughTheMatches() => this.OnLoaded(() =>
        {
            int progress = 0;
            // The handler keeps the last count it was given. The full search ends at 2 because the
            // document has two pages.
            this.viewer.TextSearchProgress += (s, e) => progress = e.TotalPagesSearched;
            TextSearchSettings colors = this.viewer.TextSearchSettings;

            // Without MatchCase "gamma" matches three times: "Gamma" and "gamma" on page 1, then
            // "gamma" in "Omega gamma" on page 2.
            TextSearchResult result = this.Search("gamma", TextSearchOptions.None)!;
            // Page 1's highlights come in match order, so the first colour belongs to the current
            // match.
            Color[] first = this.Highlights(1).Select(h => h.Color).ToArray();
            result.GoToNextMatch();
            Color[] second = this.Highlights(1).Select(h => h.Color).ToArray();
            // The third match is on page 2, so this step leaves page 1.
            result.GoToNextMatch();
            // Lets page 2's view draw the highlight of the match that is now current.
            Host.Run();
            Color third = this.Highlights(2).Single().Color;
            // After two steps from the first match the index reads 2.
            int index = result.CurrentMatchIndex;
            result.Clear();
            // Lets the page views drop the highlights before page 1 is read again.
            Host.Run();

            Assert.Equal(2, progress);
            Assert.Equal(new[] { colors.CurrentMatchHighlightColor, colors.OtherMatchesHighlightColor }, first);
            Assert.Equal(new[] { colors.OtherMatchesHighlightColor, colors.CurrentMatchHighlightColor }, second);
            Assert.Equal(colors.CurrentMatchHighlightColor, third);
            Assert.Equal(2, index);
            Assert.Empty(this.Highlights(1));
        });

        /// <summary>The primary toolbar's search dialog and the mobile search toolbar run the same search and step to the next match.</summary>
        [Fact]
        public void SearchDialogAndSearchToolbar_RunTheSearch() => this.OnLoaded(() =>
        {
            // Opens the desktop toolbar's search dialog.
            TapToolbarItem(this.viewer.TopToolbarDesktop!, "Search");
            SearchDialog dialog = this.viewer.SearchDialog!;
            Enter(dialog.TextEntry!, "gamma");
            // Without match case the dialog counts all three matches.
            string found = Status(dialog);
            // Taps the dialog's only checkbox, which turns on match case. With it, "gamma" leaves
            // out "Gamma", so the status becomes "1 / 2".
            FindAll<SfCheckBox>(dialog).Single().GetListeners<ITapGestureListener>().Single().OnTap(new TapEventArgs(Point.Zero, 1));
            // The search runs on another thread, so the status is read only after a wait.
            Wait();
            string matchCase = Status(dialog);
            dialog.Close();
            var toolbar = new SearchToolbar(this.viewer);
            // The mobile toolbar searches without match case and shows its count as a toast.
            Enter(toolbar.searchEntry!, "gamma");
            string? toast = this.Toast();
            // The same text entered again steps to the next match rather than starting over, so
            // the toast reads "2 / 3".
            Enter(toolbar.searchEntry!, "gamma");

            Assert.Equal("1 / 3", found);
            Assert.Equal("1 / 2", matchCase);
            Assert.Equal("1 / 3", toast);
            Assert.Equal("2 / 3", this.Toast());
        });

        /// <summary>A long press selects a word and a drag of the end bubble extends it (a toast shown before the page views came does not hide them); the context menu's Copy, Ctrl+C and CopySelectedText copy it; with text selection off a long press selects nothing.</summary>
        [Fact]
        public void SelectText_LongPressAndDrag_SelectsAndCopies() => this.OnLoaded(() =>
        {
            var selected = new List<string>();
            this.viewer.TextSelectionChanged += (s, e) => selected.Add(e.SelectedText.Trim());
            // This toast is shown before the document is loaded again below, so the selection
            // afterwards shows that the toast does not hide the page views.
            this.viewer.ShowToast("a toast before the pages", LayoutOptions.Center);
            this.Load();
            PdfPageView page = PageView(this.viewer, 1);

            // The long press selects "beta". The drag to the end of "delta" raises a second change
            // that spans both lines.
            this.Select(page, Beta, Delta);
            string[] menu = ContextMenu(page).Select(button => button.Text).ToArray();
            ContextMenu(page).Single(button => button.Text == "Copy").SendClicked();
            string? copied = Clipboard.GetTextAsync().Result;
            // Selects "beta" again so the Ctrl+C below copies a single word.
            this.Select(page, Beta, null);
            // Empties the clipboard so the next read shows only what the key copied.
            Clipboard.SetTextAsync(null);
            // The key goes to every keyboard listener the viewer has, as a key press on the viewer
            // would.
            this.viewer.GetListeners<IKeyboardListener>().ToList().ForEach(listener => listener.OnPreviewKeyDown(new KeyEventArgs(KeyboardKey.C) { IsCtrlKeyPressed = true }));
            string? keyed = Clipboard.GetTextAsync().Result;
            this.Select(page, Beta, null);
            // Empties the clipboard so the next read shows only what CopySelectedText copied.
            Clipboard.SetTextAsync(null);
            this.viewer.CopySelectedText();
            string? byCode = Clipboard.GetTextAsync().Result;
            this.viewer.EnableTextSelection = false;
            // With text selection off, a long press on "delta" draws no selection rectangle.
            this.Select(page, Delta, null);

            Assert.Equal(new[] { "beta", "beta Gamma" + Environment.NewLine + "gamma delta", "beta", "beta" }, selected);
            Assert.Equal(new[] { "Copy", "Highlight", "Underline", "Strikeout", "Squiggly" }, menu);
            Assert.Equal("beta Gamma" + Environment.NewLine + "gamma delta", copied?.Trim());
            Assert.Equal(("beta", "beta"), (keyed?.Trim(), byCode?.Trim()));
            Assert.Empty(this.Selection(page));
        });

        /// <summary>In the highlight mode a drag over two lines becomes a highlight on those lines, drawn by its view; the context menu's Underline underlines a selected word.</summary>
        [Fact]
        public void TextMarkup_FromTheSelection() => this.OnLoaded(() =>
        {
            var added = new List<Annotation>();
            this.viewer.AnnotationAdded += (s, e) => added.Add(e.Annotation);
            PdfPageView page = PageView(this.viewer, 1);
            // Touches go to the annotation container's touch listener, the same one Select uses.
            ITouchListener touch = page.Children.OfType<AnnotationContainerExt>().Single().GetListeners<ITouchListener>().Single();

            this.viewer.AnnotationMode = AnnotationMode.Highlight;
            // A press on "beta", a 2 pt move, then a move and release on the end of "delta" sweep
            // across the first and second lines.
            foreach ((PointerActions action, Point point) in new[] { (PointerActions.Pressed, Beta), (PointerActions.Moved, Beta.Offset(2, 0)), (PointerActions.Moved, Delta), (PointerActions.Released, Delta) })
            {
                touch.OnTouch(new PointerEventArgs(1, action, PointerDeviceType.Mouse, point));
            }

            // Mode None lets the long press below select a word instead of marking.
            this.viewer.AnnotationMode = AnnotationMode.None;
            this.Select(page, Beta, null);
            ContextMenu(page).Single(button => button.Text == "Underline").SendClicked();
            // Lets the container create the views of the new annotations.
            Host.Run();
            TextMarkupAnnotationView[] views = page.Children.OfType<AnnotationContainerExt>().Single().Children.OfType<TextMarkupAnnotationView>().ToArray();

            Assert.Equal(new[] { typeof(HighlightAnnotation), typeof(UnderlineAnnotation) }, added.Select(annotation => annotation.GetType()));
            // The highlight has one text bound for each line it covers.
            Assert.Equal(2, ((HighlightAnnotation)added[0]).TextBoundsCollection.Count);
            Assert.Single(((UnderlineAnnotation)added[1]).TextBoundsCollection);
            // Each markup view holds one child per text bound, 2 and 1.
            Assert.Equal(new[] { 2, 1 }, views.Select(view => view.Children.Count));
            Assert.Equal(added, this.viewer.Annotations);
        });

        #endregion

        #region Rules

        /// <summary>A match's bounds span its glyphs: a match of two words spans from the first's start to the second's end, over the spaces between.</summary>
        [Fact]
        public void SearchTextAsync_MatchBoundsSpanTheMatchedGlyphs() => this.OnLoaded(() =>
        {
            Rect beta = this.SearchOne("beta");
            Rect gamma = this.SearchOne("Gamma");
            Rect both = this.SearchOne("beta Gamma");

            // 54.0 is where "beta" starts, given Helvetica 12 pt from x 20.
            Assert.Equal(54.0, beta.X, 1);
            Assert.Equal(123.4, gamma.Right, 1);
            // The two-word match starts exactly where "beta" starts.
            Assert.Equal((beta.Left, beta.Top), (both.Left, both.Top));
            // It ends where "Gamma" ends, so it covers the space between the words.
            Assert.Equal(gamma.Right, both.Right, 3);
        });

        /// <summary>Without MatchCase the case is ignored, with it only the same case matches; a text with no match reports none and highlights nothing.</summary>
        [Fact]
        public void SearchTextAsync_MatchesByCase_AndReportsNone() => this.OnLoaded(() =>
        {
            // Without MatchCase, "GAMMA" matches both spellings on page 1 and the one on page 2.
            Assert.Equal(3, this.Search("GAMMA", TextSearchOptions.None)?.TotalMatchesCount);
            Assert.Equal(1, this.Search("Gamma", TextSearchOptions.MatchCase)?.TotalMatchesCount);
            Assert.Equal(0, this.Search("zeta", TextSearchOptions.None)?.TotalMatchesCount);
            // A search with no match leaves page 1 with no highlight, not even from the searches
            // before it.
            Assert.Empty(this.Highlights(1));
        });

        /// <summary>A search cancelled after the first page searches no further page; a lone match stays current after GoToNextMatch.</summary>
        [Fact]
        public void SearchTextAsync_CancelledAndLoneMatch() => this.OnLoaded(() =>
        {
            var cancel = new CancellationTokenSource();
            int pages = 0;
            this.viewer.TextSearchProgress += (s, e) =>
            {
                pages = e.TotalPagesSearched;
                // Cancels at the first progress report, so only page 1 is searched.
                cancel.Cancel();
            };
            // The handler stays subscribed, but the searches below take no token, so they run to
            // the end.
            Task<TextSearchResult?> search = this.viewer.SearchTextAsync("gamma", TextSearchOptions.None, cancel);
            RunUntil(() => search.IsCompleted);
            (int Pages, int Matches) cancelled = (pages, search.Result!.TotalMatchesCount);

            // "Alpha" occurs only once in the document.
            TextSearchResult lone = this.Search("Alpha", TextSearchOptions.None)!;
            lone.GoToNextMatch();
            Host.Run();

            // One page searched yields page 1's two matches.
            Assert.Equal((1, 2), cancelled);
            Assert.Equal(this.viewer.TextSearchSettings.CurrentMatchHighlightColor, this.Highlights(1).Single().Color);
        });

        /// <summary>A selection dragged from a word to a lower line takes the rest of the first line and the start of the last; the end bubble does not pass the start.</summary>
        [Fact]
        public void SelectText_AcrossLines_TakesTheLinesBetweenTheEnds() => this.OnLoaded(() =>
        {
            string text = string.Empty;
            this.viewer.TextSelectionChanged += (s, e) => text = e.SelectedText.Trim();
            PdfPageView page = PageView(this.viewer, 1);

            // The end bubble is dragged to the last letter of "delta" on the second line.
            this.Select(page, Beta, Delta);
            Rect[] lines = this.Selection(page).ToArray();
            // Drags the end bubble to x 25, left of where "beta" starts (54.0) on the same line.
            // The text asserted below shows the selection stays as it was.
            this.Select(page, null, new Point(25, 36));

            Assert.Equal(2, lines.Length);
            Assert.Equal(new[] { 54.0, 123.4, 20.0, 89.4 }, lines.SelectMany(line => new[] { Math.Round(line.Left, 1), Math.Round(line.Right, 1) }));
            Assert.Equal("beta Gamma" + Environment.NewLine + "gamma delta", text);
        });

        #endregion

        #region Methods

        /// <summary>Makes a PDF of 300 x 200 pt pages whose lines are written in Helvetica 12 pt, 14 pt apart, from (20, 40) pt.</summary>
        internal static byte[] MakeTextPdf(params string[][] pages)
        {
            // Object 2, the page tree, stays empty until every page's number is known. Object 3 is
            // the font the pages call F1.
            var objects = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>", string.Empty, "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>" };
            var kids = new List<string>();
            foreach (string[] lines in pages)
            {
                // PDF y runs upward, so y 160 on a 200 pt page is 40 pt from the top. T* moves
                // down by the 14 pt leading. The lines go into the literal strings unescaped, so
                // they must be ASCII and hold no parentheses or backslashes.
                string content = "BT /F1 12 Tf 14 TL 20 160 Td " + string.Concat(lines.Select(line => $"({line}) Tj T* ")) + "ET";
                // /Length counts characters. This equals bytes only because the file is ASCII.
                objects.Add($"<< /Length {content.Length} >>\nstream\n{content}\nendstream");
                // Object numbers are list positions plus one, so objects.Count is the number of
                // the content stream just added. For the first page this is 4, and the page itself
                // is 5.
                objects.Add($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 300 200] /Resources << /Font << /F1 3 0 R >> >> /Contents {objects.Count} 0 R >>");
                kids.Add($"{objects.Count} 0 R");
            }

            // Fills in object 2 now that the page objects are known, e.g. "[5 0 R 7 0 R]" for two
            // pages.
            objects[1] = $"<< /Type /Pages /Kids [{string.Join(" ", kids)}] /Count {pages.Length} >>";
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                // The offset is taken before the object is appended, so it points at the object's
                // "n 0 obj" line, as the xref table requires.
                offsets.Add(pdf.Length);
                pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }

            int xref = pdf.Length;
            // Entry 0 is the free list head with generation 65535. Each entry is exactly 20 bytes:
            // 10-digit offset, space, 5-digit generation, space, type, space and newline.
            pdf.Append($"xref\n0 {objects.Count + 1}\n0000000000 65535 f \n").Append(string.Concat(offsets.Select(offset => $"{offset:D10} 00000 n \n")));
            // /Size counts entry 0 too, so it is one more than the object count.
            pdf.Append($"trailer\n<< /Size {objects.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }

        /// <summary>Runs a test on the host's UI thread with the two-page text PDF loaded.</summary>
        private void OnLoaded(Action test)
        {
            Host.OnUiThread(() =>
            {
                this.viewer = new SfPdfViewer();
                Host.Show(this.viewer, 400, 600);
                this.Load();
                test();
            });
        }

        /// <summary>Loads the two-page text PDF and waits until the first page takes touches and has its text, which is read on another thread (a long press selects then; a tap clears it).</summary>
        private void Load()
        {
            // Page 1 holds the two known lines. Page 2 holds "Omega gamma", which gives a third
            // "gamma".
            LoadAndWait(this.viewer, MakeTextPdf(new[] { FirstLine, SecondLine }, new[] { "Omega gamma" }));
            PdfPageView? page = null;
            // Waits until page 1 has a view with an annotation container, because touches go to
            // that container.
            RunUntil(() => (page = this.viewer.DocumentView.Children.OfType<PdfPageView>().FirstOrDefault(view => view.PageNumber == 1))?.Children.OfType<AnnotationContainerExt>().Any() == true);
            // The text is read on another thread, so the long press is repeated until it yields a
            // selection.
            RunUntil(() =>
            {
                page!.GetListeners<ILongPressGestureListener>().Single().OnLongPress(new LongPressEventArgs(Beta));
                return this.Selection(page).Any();
            });
            // The tap clears the probe selection, so every test starts with none.
            page!.Children.OfType<AnnotationContainerExt>().Single().GetListeners<ITapGestureListener>().Single().OnTap(new TapEventArgs(Point.Zero, 1));
            Host.Run();
        }

        /// <summary>Searches the text to the end and lets the page views show the highlights.</summary>
        private TextSearchResult? Search(string text, TextSearchOptions options)
        {
            Task<TextSearchResult?> search = this.viewer.SearchTextAsync(text, options);
            RunUntil(() => search.IsCompleted);
            // The task ends before the page views have drawn, so the dispatcher runs once more.
            Host.Run();
            return search.Result;
        }

        /// <summary>Searches a text with one match on the first page and gives the bounds of its highlight.</summary>
        private Rect SearchOne(string text)
        {
            // MatchCase keeps the match single on page 1, so Single below does not throw.
            Assert.Equal(1, this.Search(text, TextSearchOptions.MatchCase)?.TotalMatchesCount);
            return this.Highlights(1).Single().Bounds;
        }

        /// <summary>Gets the search highlights of a page with their colours, in the order of the matches.</summary>
        private List<(Color Color, Rect Bounds)> Highlights(int pageNumber)
        {
            // Only the two search colours count, so the selection's rectangles are left out.
            Color[] colors = { this.viewer.TextSearchSettings.CurrentMatchHighlightColor, this.viewer.TextSearchSettings.OtherMatchesHighlightColor };
            return Rectangles(PageView(this.viewer, pageNumber)).Where(r => colors.Contains(r.Color)).ToList();
        }

        /// <summary>Gets the selection rectangles of a page.</summary>
        private IEnumerable<Rect> Selection(PdfPageView page)
        {
            return Rectangles(page).Where(r => r.Color.Equals(this.viewer.TextSelectionSettings.HighlightColor)).Select(r => r.Bounds);
        }

        /// <summary>Selects the word at a point by a long press (when a point is given) and drags the end bubble to a point (when one is given).</summary>
        private void Select(PdfPageView page, Point? word, Point? end)
        {
            ITouchListener touch = page.Children.OfType<AnnotationContainerExt>().Single().GetListeners<ITouchListener>().Single();
            if (word is Point at)
            {
                // Press, long press and release at one point follow the sequence a finger gives.
                touch.OnTouch(new PointerEventArgs(1, PointerActions.Pressed, at));
                page.GetListeners<ILongPressGestureListener>().Single().OnLongPress(new LongPressEventArgs(at));
                touch.OnTouch(new PointerEventArgs(1, PointerActions.Released, at));
            }

            // The end bubble is taken as the last ellipse on the page, and there is none without a
            // selection.
            if (end is Point to && page.Children.OfType<Ellipse>().LastOrDefault() is View bubble)
            {
                Rect bounds = AbsoluteLayout.GetLayoutBounds(bubble);
                // The press lands half a bubble below its top, so the target moves by the same
                // half height. This keeps the bubble's top on the given point.
                to = to.Offset(0, bounds.Height / 2);
                touch.OnTouch(new PointerEventArgs(1, PointerActions.Pressed, bounds.Center));
                touch.OnTouch(new PointerEventArgs(1, PointerActions.Moved, to));
                touch.OnTouch(new PointerEventArgs(1, PointerActions.Released, to));
            }

            Host.Run();
        }

        /// <summary>Gets the text the viewer's toast shows.</summary>
        private string? Toast()
        {
            // The toast text is found by its automation id "toastText".
            return FindAll<Label>(this.viewer.DocumentView).FirstOrDefault(label => label.AutomationId == "toastText")?.Text;
        }

        /// <summary>Gets the rectangles a page shows with their colours (a changed fill over the background colour).</summary>
        private static IEnumerable<(Color Color, Rect Bounds)> Rectangles(PdfPageView page)
        {
            // Uses the fill when it is a solid brush, otherwise the background colour.
            return page.Children.OfType<ShapeRectangle>().Select(r => ((r.Fill as SolidColorBrush)?.Color ?? r.BackgroundColor, AbsoluteLayout.GetLayoutBounds(r)));
        }

        /// <summary>Gets the buttons of the text selection's context menu on a page.</summary>
        private static IEnumerable<Button> ContextMenu(PdfPageView page)
        {
            // The menu's content is cast to Grid, so this throws if the menu has another content.
            return page.Children.OfType<TextSelectionContextMenu>().SelectMany(menu => ((Grid)menu.Content).Children.OfType<Button>());
        }

        /// <summary>Gets the status "current / total" that the search dialog shows.</summary>
        private static string Status(SearchDialog dialog)
        {
            // First throws when no label shows " / ", i.e. when the dialog has no result.
            return FindAll<Label>(dialog).Select(label => label.Text).First(text => text?.Contains(" / ") == true);
        }

        /// <summary>Types a text into an entry, presses Enter and lets the search run.</summary>
        private static void Enter(Entry entry, string text)
        {
            entry.Text = text;
            entry.SendCompleted();
            Wait();
        }

        /// <summary>Runs the dispatcher for a second of real time, while a search runs on another thread.</summary>
        private static void Wait()
        {
            // The condition is never true, so RunUntil runs the dispatcher for its whole 1000 ms
            // limit.
            RunUntil(() => false, 1000);
        }

        #endregion
    }
}
