using System.Text;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Parsing;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Finds a text in the pages of the document (from the page in view on, round to it), and steps through the matches.</summary>
    internal class TextSearchManager
    {
        #region Fields

        private PdfDocumentManager? documentManager;

        /// <summary>
        /// Matches in search order, from the start page round to it, not in page order;
        /// currentMatch indexes this list.
        /// </summary>
        private readonly List<(int PageIndex, int ItemIndex)> matches = new List<(int PageIndex, int ItemIndex)>();

        /// <summary>
        /// -1 means there is no current match.
        /// </summary>
        private int currentMatch = -1;

        #endregion

        #region Events

        /// <summary>Occurs when the first match is found.</summary>
        internal event EventHandler? SearchStarted;

        /// <summary>Occurs when the search is cleared.</summary>
        internal event EventHandler? SearchEnded;

        /// <summary>Occurs when the current match changes.</summary>
        internal event EventHandler? CurrentMatchChanged;

        /// <summary>Occurs after each page is searched.</summary>
        internal event EventHandler<TextSearchProgressEventArgs>? SearchProgress;

        #endregion

        #region Properties

        /// <summary>Gets or sets the highlight colours of the matches.</summary>
        internal TextSearchSettings? Settings { get; set; }

        /// <summary>Gets or sets the index of the page the search starts on.</summary>
        internal int StartingPageIndex { get; set; }

        /// <summary>Gets the result of the last search.</summary>
        internal TextSearchResult? SearchResults { get; private set; }

        /// <summary>Gets the bounds of the matches on each page searched (by index), in page units; null where a page has none.</summary>
        internal Dictionary<int, List<Rect>?> MatchCollection { get; } = new Dictionary<int, List<Rect>?>();

        /// <summary>Gets the index of the page of the current match.</summary>
        internal int CurrentInstancePageIndex { get; private set; } = -1;

        /// <summary>Gets the index of the current match on its page.</summary>
        internal int CurrentInstanceItemIndex { get; private set; } = -1;

        /// <summary>Gets the index of the page of the match before the current one.</summary>
        internal int PreviousInstancePageIndex { get; private set; } = -1;

        /// <summary>Gets the index of that match on its page.</summary>
        internal int PreviousInstanceItemIndex { get; private set; } = -1;

        /// <summary>Gets a value indicating whether a search is going on.</summary>
        internal bool IsSearchProgressing { get; private set; }

        #endregion

        #region Methods

        /// <summary>Hands the manager the document.</summary>
        internal void AssignDocumentManager(PdfDocumentManager documentManager)
        {
            this.documentManager = documentManager;
        }

        /// <summary>Searches every page for the text; the first match becomes current.</summary>
        internal void SearchText(string text, CancellationTokenSource cancellationTokenSource, TextSearchOptions searchOptions)
        {
            // Cleared first, so an empty text or a missing document still ends a previous search.
            this.Clear();
            PdfLoadedDocument? document = this.documentManager?.LoadedDocument;
            if (document == null || string.IsNullOrEmpty(text))
            {
                return;
            }

            this.SearchResults = new TextSearchResult(this);
            this.IsSearchProgressing = true;
            // MatchCase gives Ordinal; without it the comparison is OrdinalIgnoreCase. No other
            // option is looked at.
            StringComparison comparison = searchOptions.HasFlag(TextSearchOptions.MatchCase) ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            int pageCount = document.PageCount;
            // Keeps the start inside the document: 7 in a 5-page document gives 4. With no pages
            // it gives 0 and the loop never runs.
            int start = Math.Clamp(this.StartingPageIndex, 0, Math.Max(0, pageCount - 1));
            for (int searched = 0; searched < pageCount; searched++)
            {
                // Cancelling keeps the matches found so far.
                if (cancellationTokenSource.IsCancellationRequested)
                {
                    break;
                }

                // For example, starting at 3 in 5 pages searches 3, 4, 0, 1, 2.
                int pageIndex = (start + searched) % pageCount;
                List<Rect> pageMatches = this.FindOnPage(document, pageIndex, text, comparison);
                // A page with no match is stored as null, so every searched page has a key.
                this.MatchCollection[pageIndex] = pageMatches.Count > 0 ? pageMatches : null;
                for (int item = 0; item < pageMatches.Count; item++)
                {
                    this.matches.Add((pageIndex, item));
                }

                this.SearchResults.TotalMatchesCount = this.matches.Count;
                this.SearchResults.CurrentParsedPageIndex = pageIndex;
                // The first match becomes current as soon as it is found, before the remaining
                // pages are searched.
                if (this.currentMatch == -1 && this.matches.Count > 0)
                {
                    this.SetCurrentMatch(0);
                    this.SearchResults.CurrentMatchIndex = 0;
                    this.SearchStarted?.Invoke(this, EventArgs.Empty);
                }

                this.SearchProgress?.Invoke(this, new TextSearchProgressEventArgs(this.SearchResults) { TotalPagesSearched = searched + 1 });
            }

            this.IsSearchProgressing = false;
        }

        /// <summary>Makes the next match current, after the last the first; a lone match stays current.</summary>
        internal void GoToNextMatch()
        {
            if (this.matches.Count > 1)
            {
                // After the last comes the first: with 3 matches, index 2 goes to 0.
                this.SetCurrentMatch((this.currentMatch + 1) % this.matches.Count);
                this.CurrentMatchChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Makes the previous match current, before the first the last; a lone match stays current.</summary>
        internal void GoToPreviousMatch()
        {
            if (this.matches.Count > 1)
            {
                // Adding the count keeps the index non-negative: with 3 matches, 0 goes to 2.
                this.SetCurrentMatch((this.currentMatch - 1 + this.matches.Count) % this.matches.Count);
                this.CurrentMatchChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Forgets the matches and ends the search.</summary>
        internal void Clear()
        {
            // True once any page was searched, even with no match, since null entries count.
            bool hadMatches = this.MatchCollection.Count > 0;
            this.matches.Clear();
            this.MatchCollection.Clear();
            this.currentMatch = -1;
            this.CurrentInstancePageIndex = this.CurrentInstanceItemIndex = -1;
            this.PreviousInstancePageIndex = this.PreviousInstanceItemIndex = -1;
            this.IsSearchProgressing = false;
            if (hadMatches)
            {
                this.SearchEnded?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Makes a match current and keeps the one before.</summary>
        private void SetCurrentMatch(int index)
        {
            // The previous indexes take the old current ones; the first match sets them to -1.
            this.PreviousInstancePageIndex = this.CurrentInstancePageIndex;
            this.PreviousInstanceItemIndex = this.CurrentInstanceItemIndex;
            this.currentMatch = index;
            (this.CurrentInstancePageIndex, this.CurrentInstanceItemIndex) = this.matches[index];
        }

        /// <summary>Finds the text on a page, line by line, and gives the bounds of each match in page units.</summary>
        private List<Rect> FindOnPage(PdfLoadedDocument document, int pageIndex, string text, StringComparison comparison)
        {
            var found = new List<Rect>();
            // A page that is not a loaded page, or the lack of a document manager, gives no
            // matches.
            if (document.Pages[pageIndex] is not PdfLoadedPage page || this.documentManager == null)
            {
                return found;
            }

            page.ExtractText(out TextLineCollection lines);
            foreach (TextLine line in lines.TextLine)
            {
                var characters = new StringBuilder();
                var bounds = new List<Syncfusion.Drawing.RectangleF>();
                foreach (TextWord word in line.WordCollection)
                {
                    for (int index = 0; index < word.Glyphs.Count; index++)
                    {
                        // One character per glyph, padded with a space where the word has fewer
                        // characters, so a position in the line text is also a position in the
                        // bounds; words are joined without a separator.
                        characters.Append(index < word.Text.Length ? word.Text[index] : ' ');
                        bounds.Add(word.Glyphs[index].Bounds);
                    }
                }

                string lineText = characters.ToString();
                // The next search starts after the match, so overlapping matches count once: "aa"
                // in "aaa" is found once.
                for (int at = lineText.IndexOf(text, comparison); at >= 0; at = lineText.IndexOf(text, at + text.Length, comparison))
                {
                    // The match's box is the union of its glyphs' bounds, converted from PDF page
                    // units to client page units.
                    var glyphs = bounds.Skip(at).Take(text.Length).ToList();
                    float left = glyphs.Min(glyph => glyph.X);
                    float top = glyphs.Min(glyph => glyph.Y);
                    float right = glyphs.Max(glyph => glyph.X + glyph.Width);
                    float bottom = glyphs.Max(glyph => glyph.Y + glyph.Height);
                    found.Add(this.documentManager.ConvertPdfPageRectToClientPageRect(new Syncfusion.Drawing.RectangleF(left, top, right - left, bottom - top), pageIndex));
                }
            }

            return found;
        }

        #endregion
    }
}
