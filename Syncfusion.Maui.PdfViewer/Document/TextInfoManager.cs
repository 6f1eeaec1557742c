/*
 * Keeps the text of each page of a loaded PDF and turns pointer positions on a page into a
 * selection at character level, along with the selected string and its line rectangles in client
 * coordinates. StoreTextAsync fills a concurrent cache keyed by 1-based page number on a
 * background task. SelectWord, SelectText and AsssignPageColumnsInfo do nothing until that cache
 * holds a non-null entry for the page. A selection is six line, word and character indices plus
 * CurrentSelectionPageNumber. When their setters raise the changed flag, HandleSelectionChanged
 * rebuilds SelectedTextLineBoundsInPixels and SelectedText and raises SelectionInfoChanged. Page
 * sizes and the conversion from PDF to client coordinates come from the PdfDocumentManager linked
 * by AssignDocumentManager, so that link must exist before any selection.
 */
using Microsoft.Maui;
using Microsoft.Maui.Graphics;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Parsing;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using RectangleF = Syncfusion.Drawing.RectangleF;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents class that is used to manage all the text related actions that happens in PdfViewer.
    /// </summary>
    internal class TextInfoManager
    {

        #region Variables

        /// <summary>
        /// Source of LoadedDocument and ConvertPdfPageRectToClientPageRect. Every selection method
        /// checks it for null first and does nothing without it. Unload sets it back to null.
        /// </summary>
        PdfDocumentManager? documentManager;

        #endregion
        #region Fields

        /// <summary>
        /// A value of -1 in these six fields means nothing is selected. The line index points into
        /// TextLine, the word index into that line's WordCollection, and the character index into
        /// that word's Glyphs and Text. ClearSelectionInfo writes -1 straight into these fields,
        /// bypassing the setters below.
        /// </summary>
        int _currentStartCharacterIndex = -1;
        int _currentEndCharacterIndex = -1;
        int _currentStartLineIndex = -1;
        int _currentEndLineIndex = -1;
        int _currentStartWordIndex = -1;
        int _currentEndWordIndex = -1;
        /// <summary>
        /// The index setters set this flag whenever a value actually changes. SelectWord and
        /// UpdateSelectionInfo read it to decide whether the bounds and text must be rebuilt.
        /// </summary>
        bool isSelectionChanged = false;
        /// <summary>
        /// Computed by AsssignPageColumnsInfo for the latest point. SelectText reads it and widens
        /// line hit areas to the full page width only while it is false.
        /// </summary>
        bool isMoreThanOneColumns = false;
        /// <summary>
        /// Starts as Both and is reset to Both by ClearSelectionInfo. Because of that, the first
        /// SwapSelectionInfo call with Start or End after a clear always collapses the selection.
        /// </summary>
        SelectionEnd previousSelectionEnd = SelectionEnd.Both;

        #endregion

        #region Internal property
        /// <summary>
        /// When true, TextSelectionCrossingRestriction stops one end from being dragged past the
        /// other. When false, every hit is accepted.
        /// </summary>
        internal bool IsSelectionBubbleBased { get; set; }
        /// <summary>
        /// In this class only its null state is read: a non-null value lets SelectText stretch line
        /// hit areas across the page. ClearSelectionInfo resets it to null.
        /// </summary>
        internal Rect? StartCharacterBounds { get; set; }
        internal TextSelectionSettings? Settings { get; set; }
        internal bool EnableTextSelection { get; set; }
        /// <summary>
        /// One rectangle per non-blank selected line, in client page coordinates, filled by
        /// GetSelectedTextBounds and merged by GetBoundingBox.
        /// </summary>
        internal List<Rect> SelectedTextLineBoundsInPixels { get; set; } = new();
        /// <summary>
        /// Maps a 1-based page number to its running extraction task and token source. It is an
        /// ordinary Dictionary, touched by StoreTextAsync and CancelExtractTextProcess on the
        /// caller's thread, and it keeps only the first task added for a page.
        /// </summary>
        internal Dictionary<int, (Task, CancellationTokenSource)> TextExtractionTasks = new ();
        /// <summary>
        /// A 1-based page number, with 0 meaning no selection. Every index above refers to the
        /// lines of pageText for this page.
        /// </summary>
        internal int CurrentSelectionPageNumber { get; set; } = 0;
        /// <summary>
        /// Rebuilt from scratch by UpdateSelectedText each time the selection changes. Each start,
        /// end or middle line that is output ends with a line break.
        /// </summary>
        internal StringBuilder SelectedText { get; set; } = new StringBuilder();
        internal FlowDirection? Direction { get; set; }

        /// <summary>
        /// Writes only when the value differs, so assigning the same index again leaves
        /// isSelectionChanged untouched. The five properties below follow the same pattern.
        /// </summary>
        int CurrentStartCharacterIndex
        {
            get { return _currentStartCharacterIndex; }
            set
            {
                if (_currentStartCharacterIndex != value)
                {
                    _currentStartCharacterIndex = value;
                    SetSelectionChanged(true);
                }
            }
        }
        int CurrentEndCharacterIndex
        {
            get { return _currentEndCharacterIndex; }
            set
            {
                if (_currentEndCharacterIndex != value)
                {
                    _currentEndCharacterIndex = value;
                    SetSelectionChanged(true);
                }
            }
        }
        int CurrentStartLineIndex
        {
            get { return _currentStartLineIndex; }
            set
            {
                if (_currentStartLineIndex != value)
                {
                    _currentStartLineIndex = value;
                    SetSelectionChanged(true);
                }
            }
        }
        int CurrentEndLineIndex
        {
            get { return _currentEndLineIndex; }
            set
            {
                if (_currentEndLineIndex != value)
                {
                    _currentEndLineIndex = value;
                    SetSelectionChanged(true);
                }
            }
        }
        int CurrentStartWordIndex
        {
            get { return _currentStartWordIndex; }
            set
            {
                if (_currentStartWordIndex != value)
                {
                    _currentStartWordIndex = value;
                    SetSelectionChanged(true);
                }
            }
        }
        int CurrentEndWordIndex
        {
            get { return _currentEndWordIndex; }
            set
            {
                if (_currentEndWordIndex != value)
                {
                    _currentEndWordIndex = value;
                    SetSelectionChanged(true);
                }
            }
        }

        #endregion
        #region Private Variables

        /// <summary>
        /// Cache of extracted text keyed by 1-based page number. A null value means extraction is
        /// still running or that ExtractText gave no collection, and readers treat it as "no text
        /// yet". It is concurrent because StoreTextAsync writes it from a pool thread while
        /// selection reads it from the caller.
        /// </summary>
        System.Collections.Concurrent.ConcurrentDictionary<int, TextLineCollection?> pageText = new();

        #endregion
        #region Internal Method
        /// <summary>
        /// Un load the text information and all the related properties.
        /// </summary>
        internal void Unload()
        {
            // Selection indices and SelectedText are not reset here; ClearSelectionInfo does that.
            // Only the bounds and the cached pages go.
            SelectedTextLineBoundsInPixels.Clear();
            // Assigning null inside the class drops every TextMarkupRequested subscriber at once.
            TextMarkupRequested = null;
            // Removes the cache entries without emptying their line lists, unlike ClearTextInfo.
            pageText.Clear();
            if (Settings != null)
            {
                Settings = null;
            }
            if(documentManager != null)
            {
                documentManager = null;
            }
        }
        /// <summary>
        /// Event is raised when the text selection related information changes.
        /// </summary>
        internal event EventHandler? SelectionInfoChanged;

        /// <summary>
        /// Event is raised when the text selection starts.
        /// </summary>
        internal event EventHandler? SelectionStarted;

        /// <summary>
        /// Event is raised when the context menu needed during selection.
        /// </summary>
        internal event EventHandler? ContextMenuNeeded;

        /// <summary>
        /// Updates the flow direction of the text.
        /// </summary>
        internal void UpdateDirection(FlowDirection direction)
        {
            Direction = direction;
        }

        /// <summary>
        /// Event is raised when a word is selected in the page.
        /// </summary>
        internal event EventHandler? WordSelected;

        /// <summary>
        /// Event is raised when text markup annotations needed to be added.
        /// </summary>
        internal event EventHandler<TextMarkupRequestedEventArgs>? TextMarkupRequested;

        /// <summary>
        /// Event is raised when the selection information changes.
        /// </summary>
        internal event EventHandler? SelectionChanged;

        /// <summary>
        /// Event is raised when the selection needed to be cleared.
        /// </summary>
        internal event EventHandler? SelectionClearRequested;
        #endregion
        #region Internal Methods

        /// <summary>
        /// Get text selection bounds.
        /// </summary>
        /// <returns>Returns selcetion bounds</returns>
        internal Rect GetBoundingBox()
        {
            // Unions every line rectangle into one box. For example, (10,20,100,12) and
            // (5,34,60,12) give left 5, top 20, right 110, bottom 46, so the result is
            // Rect(5,20,105,26). With no lines the result is Rect.Zero.
            if (SelectedTextLineBoundsInPixels.Count > 0)
            {
                double left = SelectedTextLineBoundsInPixels[0].X;
                double top = SelectedTextLineBoundsInPixels[0].Y;
                double right = SelectedTextLineBoundsInPixels[0].Right;
                double bottom = SelectedTextLineBoundsInPixels[0].Bottom;
                for (int i = 1; i < SelectedTextLineBoundsInPixels.Count; i++)
                {
                    left = Math.Min(SelectedTextLineBoundsInPixels[i].X, left);
                    top = Math.Min(SelectedTextLineBoundsInPixels[i].Y, top);
                    right = Math.Max(SelectedTextLineBoundsInPixels[i].Right, right);
                    bottom = Math.Max(SelectedTextLineBoundsInPixels[i].Bottom, bottom);
                }
                return new Rect(left, top, right - left, bottom - top);
            }
            else
                return Rect.Zero;
        }

        /// <summary>
        /// Inform selection information have been changed.
        /// </summary>
        internal void InformSelectionChanged()
        {
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Request text markup for the application level.
        /// </summary>
        /// <param name="textMarkupType">Type of th text markup to be requested.</param>
        internal void RequestTextMarkup(string textMarkupType)
        {
            // Raises the event with the markup type string unchanged; nothing happens when no
            // handler is attached.
            if (TextMarkupRequested != null)
            {
                TextMarkupRequested?.Invoke(this, new TextMarkupRequestedEventArgs(textMarkupType));
            }
        }

        /// <summary>
        /// Select word based on the coordinates provided.
        /// </summary>
        /// <param name="pageNumber">Page to be used for word selection.</param>
        /// <param name="positionInPixels">Coordinate to select the word.</param>
        internal void SelectWord(int pageNumber, Point positionInPixels)
        {
            // Needs both a loaded document and a cache entry for the page. A page still being
            // extracted, with a null value, makes the method return without selecting.
            if (documentManager != null && documentManager.LoadedDocument != null && pageText.ContainsKey(pageNumber))
            {
                var textLineCollection = pageText[pageNumber];
                if (textLineCollection != null)
                {
                    for (int i = 0; i < textLineCollection.TextLine.Count; i++)
                    {
                        var textLine = textLineCollection.TextLine[i];

                        // Lines whose text equals this fixed string are skipped, so they can never
                        // be selected. The same comparison appears in every loop over lines in
                        // this class.
                        if (textLine.Text == "Created with a trial version of Syncfusion PDF library.")
                        {
                        }
                        else
                        {
                            // RepairTextLine changes the cached line itself before its bounds are
                            // read, so the hit test uses bounds without trailing space words.
                            RepairTextLine(textLine);
                            var textLineBounds = textLine.Bounds;
                            // The page index passed for conversion is pageNumber - 1, because the
                            // cache and the callers use 1-based page numbers.
                            var textLineRect = documentManager.ConvertPdfPageRectToClientPageRect(textLineBounds, pageNumber - 1);
                            // Unlike SelectText, the line rectangle is not widened here, so only a
                            // point inside the actual text row can select a word.
                            if (textLineRect.Contains(positionInPixels))
                            {
                                for (int j = 0; j < textLine.WordCollection.Count; j++)
                                {
                                    var wordCollection = textLine.WordCollection[j] as TextWord;
                                    var wordBounds = wordCollection!.Bounds;
                                    var wordRect = documentManager.ConvertPdfPageRectToClientPageRect(wordBounds, pageNumber - 1);
                                    if (wordRect.Contains(positionInPixels))
                                    {
                                        UpdateTextSelectionPageNumber(pageNumber);
                                        // Selects the whole word: line i to i, word j to j,
                                        // characters 0 to Text.Length - 1. For "page" the
                                        // character range is 0..3.
                                        UpdateStartAndEndIndex(i, i, j, j, 0, wordCollection.Text.Length - 1);
                                        if (isSelectionChanged)
                                        {
                                            HandleSelectionChanged();
                                        }
                                        // Raised whenever a word is hit, even when the selection
                                        // indices did not change.
                                        WordSelected?.Invoke(this, EventArgs.Empty);
                                        break;
                                    }
                                }
                                // Only the first line containing the point is examined. If no word
                                // in it contains the point, the loop still ends and nothing is
                                // selected.
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Update selected text.
        /// </summary>
        private void UpdateSelectedText()
        {
            // Requires CurrentSelectionPageNumber to be a key in pageText, because the
            // ConcurrentDictionary indexer throws KeyNotFoundException otherwise.
            SelectedText.Clear();
            var textLineCollection = pageText[CurrentSelectionPageNumber];
            if (textLineCollection == null) return;
            for (int i = CurrentStartLineIndex; i <= CurrentEndLineIndex; i++)
            {
                if (textLineCollection.TextLine[i].Text == "Created with a trial version of Syncfusion PDF library.")
                {
                    continue;
                }
                // Works out, for line i, which words and characters are covered. Lines after the
                // start line begin at word 0, character 0, and lines before the end line run to
                // the last character of their last word.
                int startWordIndex, endWordIndex, startCharacterIndex, endCharacterIndex;

                if (i == CurrentStartLineIndex)
                {
                    startWordIndex = CurrentStartWordIndex;
                    startCharacterIndex = CurrentStartCharacterIndex;
                }
                else
                {
                    startWordIndex = 0;
                    startCharacterIndex = 0;
                }

                int wordCollectionCount = textLineCollection.TextLine[i].WordCollection.Count;
                int textLineCount = textLineCollection.TextLine.Count;

                if (i == CurrentEndLineIndex)
                {
                    endWordIndex = CurrentEndWordIndex;
                    endCharacterIndex = CurrentEndCharacterIndex;
                }
                else
                {
                    endWordIndex = wordCollectionCount - 1;
                    // A line with no words, which is not an end line, is skipped completely and
                    // adds no line break.
                    if (wordCollectionCount > 0 && i >= 0 && i < textLineCount)
                    {
                        endCharacterIndex = textLineCollection.TextLine[i].WordCollection[endWordIndex].Text.Length - 1;
                    }
                    else
                    {
                        continue;
                    }
                }
                // True when the line's range starts at its first character and ends at its last
                // one. In that case the line's own Text is appended, rather than the words joined
                // one by one.
                bool isCompleteLineSelected = startWordIndex == 0 && endWordIndex == wordCollectionCount - 1 && startCharacterIndex == 0 && endCharacterIndex == textLineCollection.TextLine[i].WordCollection[endWordIndex].Text.Length - 1;
                if (i == CurrentStartLineIndex || i == CurrentEndLineIndex)
                {
                    if (isCompleteLineSelected)
                    {
                        SelectedText.Append(textLineCollection.TextLine[i].Text);
                    }
                    else
                    {
                        // Words are concatenated without any separator being inserted, so spacing
                        // in the result comes only from the word texts themselves.
                        for (int j = startWordIndex; j <= endWordIndex; j++)
                        {
                            if (j == startWordIndex)
                            {
                                string text = textLineCollection.TextLine[i].WordCollection[j].Text;
                                if (startWordIndex == endWordIndex)
                                {
                                    // For a single word, the count is capped at the characters
                                    // left after the start. For example, "Selection" with start 2
                                    // and end 5 gives min(4, 7) = 4, which is "lect". A start past
                                    // the word's end falls back to appending the whole word.
                                    int currentWordIndex = Math.Min(endCharacterIndex - startCharacterIndex + 1, text.Length - startCharacterIndex);
                                    if (currentWordIndex > 0 && startCharacterIndex < text.Length)
                                    {
                                        SelectedText.Append(text.Substring(startCharacterIndex, currentWordIndex));
                                    }
                                    else
                                    {
                                        SelectedText.Append(text);
                                    }
                                }
                                else
                                    SelectedText.Append(text.Substring(startCharacterIndex));
                            }
                            else if (j == endWordIndex)
                            {
                                string text = textLineCollection.TextLine[i].WordCollection[j].Text;
                                // Takes characters 0 through endCharacterIndex of the last word.
                                // An end index beyond the word length appends the whole word.
                                if (endCharacterIndex < text.Length)
                                {
                                    SelectedText.Append(text.Substring(0, endCharacterIndex + 1));
                                }
                                else
                                {
                                    SelectedText.Append(text);
                                }
                            }
                            else
                            {
                                SelectedText.Append(textLineCollection.TextLine[i].WordCollection[j].Text);
                            }
                        }
                    }
                    // The start and end lines each end with a line break, so a single-line
                    // selection also finishes with one.
                    SelectedText.AppendLine();
                }
                else
                {
                    // Lines strictly between the start and end lines are always copied whole.
                    SelectedText.Append(textLineCollection.TextLine[i].Text);
                    SelectedText.AppendLine();
                }
            }
        }

        /// <summary>
        /// An internal method to assign isSelectionChanged.
        /// </summary>
        /// <param name="selectionChanged"></param>
        private void SetSelectionChanged(bool selectionChanged)
        {
            isSelectionChanged = selectionChanged;
        }
        #endregion
        #region Internal Methods

        /// <summary>
        /// Assign the created PidDocumentManager instance.
        /// </summary>
        /// <param name="pdfDocumentManager"></param>
        internal void AssignDocumentManager(PdfDocumentManager? pdfDocumentManager)
        {
            // Links both ways so the manager can reach this instance. Passing null only clears
            // this side.
            documentManager = pdfDocumentManager;
            if (pdfDocumentManager != null)
                pdfDocumentManager.TextInfoManager = this;
        }

        /// <summary>
        /// Store the text information related to specified page, number in text collection which is used to select range of the text from that page. 
        /// </summary>
        /// <param name="pageNumber">The specific page for which the text will be extracted.</param>
        internal async void StoreTextAsync(int pageNumber)
        {
            // Returns early while a search is running, so extraction is not started during a
            // search.
            if (documentManager != null && documentManager.annotationsLoader != null && documentManager.annotationsLoader.IsSearchStarted)
            {
                return;
            }
            // The key is checked both here and again inside the task. The outer check avoids
            // starting a task at all; the inner one covers another call that added the key while
            // this task was queued.
            if (!pageText.ContainsKey(pageNumber))
            {
                var tokenSource = new CancellationTokenSource();
                // Passing the token to Task.Run means a cancellation before the task starts leaves
                // it cancelled without running the body.
                var task = Task.Run(() =>
                {
                    if (documentManager != null)
                    {
                        if (!pageText.ContainsKey(pageNumber))
                        {
                            TextLineCollection? textLineCollection = null;
                            if (tokenSource.IsCancellationRequested)
                            {
                                tokenSource.Dispose();
                                return;
                            }
                            var document = documentManager.LoadedDocument;
                            // Adds a null placeholder before the slow ExtractText call, so a
                            // concurrent call for the same page sees the key and starts no second
                            // extraction.
                            pageText.TryAdd(pageNumber, textLineCollection);
                            if (tokenSource.IsCancellationRequested)
                            {
                                // Removes the placeholder on cancellation, so a later
                                // StoreTextAsync call for this page can extract again.
                                pageText.TryRemove(pageNumber, out _);
                                tokenSource.Dispose();
                                return;
                            }
                            // Fills textLineCollection for the 0-based page index. If the document
                            // is null, the placeholder stays null.
                            document?.Pages[pageNumber - 1].ExtractText(out textLineCollection);
                            if (tokenSource.IsCancellationRequested)
                            {
                                pageText.TryRemove(pageNumber, out _);
                                tokenSource.Dispose();
                                return;
                            }
                            // Replaces the null placeholder with the result, which makes the page
                            // usable by the selection methods.
                            pageText[pageNumber] = textLineCollection;
                        }
                    }
                }, tokenSource.Token);
                // A page already tracked keeps its earlier task and token source. A task started
                // while another is still tracked therefore cannot be cancelled through
                // CancelExtractTextProcess.
                if (!TextExtractionTasks.ContainsKey(pageNumber))
                    TextExtractionTasks.Add(pageNumber, (task, tokenSource));
                await task.ContinueWith((t) =>
                {
                    // IsCompleted is also true for cancelled and faulted tasks, so the task is
                    // disposed whenever this continuation runs.
                    if (t.IsCanceled || t.IsFaulted || t.IsCompleted)
                    {
                        task.Dispose();
                    }
                });
            }
        }

        /// <summary>
        /// Cancels the extraction tracked for the 1-based page and stops tracking it. The task and
        /// token source are disposed here only if the task has already finished. A running task
        /// disposes the token itself at its next cancellation check.
        /// </summary>
        internal void CancelExtractTextProcess(int pageNumber)
        {
            foreach (var key in TextExtractionTasks)
            {
                if (key.Key == pageNumber)
                {
                    var task = key.Value.Item1;
                    var tokenSource = key.Value.Item2;
                    if(task != null && tokenSource != null)
                    {
                        tokenSource.Cancel();
                        if (task.IsCanceled || task.IsFaulted || task.IsCompleted)
                        {
                            task.Dispose();
                            tokenSource.Dispose();
                        }
                        TextExtractionTasks.Remove(key.Key);
                    }
                }
            }
        }



        /// <summary>
        /// Select text based on the coordinates provided.
        /// </summary>
        /// <param name="pageNumber">Page to be used for word selection.</param>
        /// <param name="positionInPixels">Coordinate to select the word.</param>
        /// <param name="selectionEnd">The selection end to specify the position.</param>
        internal void SelectText(int pageNumber, Point positionInPixels, SelectionEnd selectionEnd)
        {
            // Finds the character under the point and moves the chosen selection end to it. Lines,
            // words and characters are hit-tested in order, and the search stops at the first line
            // whose rectangle contains the point.
            if (documentManager != null && documentManager.LoadedDocument != null && pageText.ContainsKey(pageNumber))
            {
                var textLineCollection = pageText[pageNumber];

                if (textLineCollection == null)
                {
                    return;
                }

                for (int i = 0; i < textLineCollection.TextLine.Count; i++)
                {
                    var textLine = textLineCollection.TextLine[i];

                    if (textLine.Text == "Created with a trial version of Syncfusion PDF library.")
                    {
                        continue;
                    }

                    RepairTextLine(textLine);
                    var textLineBounds = textLine.Bounds;
                    // Once a start character exists and the page is treated as a single column,
                    // the line spans the whole page width. Dragging to the left or right of a row
                    // then still hits that row. On pages with several columns, the real bounds are
                    // kept so a row in the other column is not picked.
                    if (StartCharacterBounds != null && !isMoreThanOneColumns)
                    {
                        textLineBounds.X = 0;
                        textLineBounds.Width = documentManager.LoadedDocument.Pages[pageNumber - 1].Size.Width;
                    }
                    var textLineRect = documentManager.ConvertPdfPageRectToClientPageRect(textLineBounds, pageNumber - 1);
                    if (textLineRect.Contains(positionInPixels))
                    {
                        for (int j = 0; j < textLine.WordCollection.Count; j++)
                        {
                            var wordCollection = textLine.WordCollection[j] as TextWord;
                            var wordBounds = wordCollection!.Bounds;
                            // The last argument is the last word index, not the word count;
                            // AdjustWordRectForFreeSpace compares it with wordIndex to detect the
                            // last word.
                            var wordRect = AdjustWordRectForFreeSpace(j, wordBounds, textLine.WordCollection.Count - 1, pageNumber);

                            if (wordRect.Contains(positionInPixels))
                            {
                                for (int j1 = 0; j1 < wordCollection.Glyphs.Count; j1++)
                                {
                                    var character = wordCollection.Glyphs[j1];
                                    var characterBound = character.Bounds;
                                    var characterRect = AdjustCharacterRectForFreeSpace(j, j1, pageNumber, characterBound, textLine);
                                    if (characterRect.Contains(positionInPixels))
                                    {
                                        // With bubble selection, a hit that would carry this end
                                        // past the other end is ignored and leaves the indices
                                        // unchanged.
                                        if (TextSelectionCrossingRestriction(i, j, j1, selectionEnd))
                                            UpdateSelectionInfo(selectionEnd, pageNumber, i, j, j1);
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Determines whether the current point intersects with multiple column text or not.
        /// </summary>
        /// <param name="positionInPixels"></param>
        /// <param name="pageNumber"></param>
        internal void AsssignPageColumnsInfo(Point positionInPixels, int pageNumber)
        {
            // If the page has no cached text yet, or its entry is still null, the flag keeps its
            // previous value.
            if (documentManager != null && documentManager.LoadedDocument != null && pageText.ContainsKey(pageNumber))
            {
                var textLineCollection = pageText[pageNumber];
                if (textLineCollection == null)
                {
                    return;
                }

                isMoreThanOneColumns = CheckMoreThanOneColumns(textLineCollection, positionInPixels, pageNumber - 1);
            }
        }
        /// <summary>
        /// Widens each line to the full page width while keeping its X, then counts the lines
        /// containing the point. For example, on a page 612 wide with rows starting at X 50 and
        /// 320, a point at x 400 lies in both 50..662 and 320..932. The count reaches 2, so the
        /// page is treated as having several columns. A point at x 100 hits only the first row.
        /// </summary>
        private bool CheckMoreThanOneColumns(TextLineCollection textLineCollection, Point positionInPixels, int pageIndex)
        {
            if (documentManager?.LoadedDocument == null) return false;
            int count = 0;
            var pageWidth = documentManager.LoadedDocument.Pages[pageIndex].Size.Width;
            foreach (var textLine in textLineCollection.TextLine)
            {
                if (textLine.Text == "Created with a trial version of Syncfusion PDF library.")
                    continue;
                var textLineBounds = textLine.Bounds;
                textLineBounds.Width = pageWidth;
                var textLineRect = documentManager.ConvertPdfPageRectToClientPageRect(textLineBounds, pageIndex);
                if (textLineRect.Contains(positionInPixels))
                {
                    count++;
                    if (count > 1)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Handles free space while dragging/tapping on left and right side of characters and words.
        /// </summary>
        /// <param name="wordIndex"></param>
        /// <param name="wordBounds"></param>
        /// <param name="wordCollectionCount"></param>
        /// <param name="pageNumber"></param>
        /// <returns></returns>
        private Rect AdjustWordRectForFreeSpace(int wordIndex, RectangleF wordBounds, int wordCollectionCount, int pageNumber)
        {
            // Stays an empty Rect when there is no loaded document, so no point can hit it.
            Rect wordRect = new Rect();
            if (documentManager != null && documentManager.LoadedDocument != null)
            {
                // The first word is stretched to the left page edge. For a word at X 40 and width
                // 30, this gives X 0 and width 70.
                if (wordIndex == 0)
                {
                    wordBounds.Width += wordBounds.X;
                    wordBounds.X = 0;
                }
                // The last word is stretched to the right page edge. On a page 612 wide, a word
                // ending at 500 gains 112 in width.
                if (wordIndex == wordCollectionCount)
                {
                    wordBounds.Width += documentManager.LoadedDocument.Pages[pageNumber - 1].Size.Width - wordBounds.Right;
                }
                wordRect = documentManager.ConvertPdfPageRectToClientPageRect(wordBounds, pageNumber - 1);
            }
            return wordRect;
        }
        /// <summary>
        /// Handles free space while dragging/tapping on left and right side or top and at bottom z-order of characters and words.
        /// </summary>
        /// <param name="wordIndex"></param>
        /// <param name="characterIndex"></param>
        /// <param name="pageNumber"></param>
        /// <param name="characterBounds"></param>
        /// <param name="textLine"></param>
        /// <returns></returns>
        private Rect AdjustCharacterRectForFreeSpace(int wordIndex, int characterIndex, int pageNumber, RectangleF characterBounds, TextLine textLine)
        {
            Rect characterRect = new Rect();
            var currentWordGlyph = textLine.WordCollection[wordIndex];
            if (documentManager != null && documentManager.LoadedDocument != null)
            {
                // Only the first glyph of the first word and the last glyph of the last word are
                // stretched to the page edges. Glyphs inside the line keep their own bounds.
                if (wordIndex == 0 && characterIndex == 0)
                {
                    characterBounds.Width += characterBounds.X;
                    characterBounds.X = 0;
                }
                if (wordIndex == textLine.WordCollection.Count - 1 && characterIndex == currentWordGlyph.Glyphs.Count - 1)
                {
                    characterBounds.Width += documentManager.LoadedDocument.Pages[pageNumber - 1].Size.Width - characterBounds.Right;
                }
                characterRect = documentManager.ConvertPdfPageRectToClientPageRect(characterBounds, pageNumber - 1);
            }
            return characterRect;
        }


        /// <summary>
        /// Repair line by removing spaces in the word collection.
        /// </summary>
        /// <param name="textLine"></param>
        private void RepairTextLine(TextLine textLine)
        {
            // Trailing words whose text is a single space are removed from the cached line itself,
            // so every later caller sees the trimmed line. Running the method again changes
            // nothing.
            while (textLine.WordCollection.Count > 0 && textLine.WordCollection[textLine.WordCollection.Count - 1].Text == " ")
            {
                textLine.WordCollection.RemoveAt(textLine.WordCollection.Count - 1);
            }

            if (textLine.WordCollection.Count > 0)
            {
                // The new bounds run from the first word's X and Y to the last word's right edge,
                // with height the larger of those two words' heights. For example, words at 10..40
                // and 60..90 give X 10 and width 80.
                textLine.Bounds = new RectangleF(
                                                textLine.WordCollection[0].Bounds.X,
                                                textLine.WordCollection[0].Bounds.Y,
                                                textLine.WordCollection[textLine.WordCollection.Count - 1].Bounds.Right - textLine.WordCollection[0].Bounds.X,
                                                Math.Max(textLine.WordCollection[0].Bounds.Height, textLine.WordCollection[textLine.WordCollection.Count - 1].Bounds.Height));
            }
        }

        /// <summary>
        /// Check for the text selection restrictions that will be needed for the selection by bubbles.
        /// </summary>
        /// <param name="i">Selecting line index.</param>
        /// <param name="j">Selecting word index.</param>
        /// <param name="k">Selecting character index.</param>
        /// <param name="selectionEnd">The selection end which is being moved.</param>
        /// <returns></returns>
        private bool TextSelectionCrossingRestriction(int i, int j, int k, SelectionEnd selectionEnd)
        {
            // Compares the (line, word, character) positions in order, as if they were digits.
            // Start may move to any position up to and including the end, and End to any position
            // from the start on. For example, with the end at (2,3,1), moving the start to (2,3,4)
            // fails because 4 > 1.
            if (!IsSelectionBubbleBased)
                return true;

            if (selectionEnd == SelectionEnd.Start)
            {
                if (i < CurrentEndLineIndex)
                {
                    return true;
                }
                else if (i == CurrentEndLineIndex)
                {
                    if (j < CurrentEndWordIndex)
                    {
                        return true;
                    }
                    else if (j == CurrentEndWordIndex)
                    {
                        if (k <= CurrentEndCharacterIndex)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            else if (selectionEnd == SelectionEnd.End)
            {
                if (i > CurrentStartLineIndex)
                {
                    return true;
                }
                else if (i == CurrentStartLineIndex)
                {
                    if (j > CurrentStartWordIndex)
                    {
                        return true;
                    }
                    else if (j == CurrentStartWordIndex)
                    {
                        if (k >= CurrentStartCharacterIndex)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            // A Both or other value is never restricted.
            return true;
        }

        /// <summary>
        ///Select and update text selection start and end indices.
        /// </summary>
        /// <param name="selectionEnd">The selection end to assgin its value to the base indices..</param>
        internal void SwapSelectionInfo(SelectionEnd selectionEnd)
        {
            // Does something only when the moving end differs from the previous call. Moving Start
            // copies the start onto the end, and moving End copies the end onto the start, so the
            // selection collapses to one point. These writes go through the setters and can set
            // isSelectionChanged.
            if (previousSelectionEnd != selectionEnd)
            {
                previousSelectionEnd = selectionEnd;
                if (selectionEnd == SelectionEnd.Start)
                {
                    CurrentEndLineIndex = CurrentStartLineIndex;
                    CurrentEndWordIndex = CurrentStartWordIndex;
                    CurrentEndCharacterIndex = CurrentStartCharacterIndex;
                }
                else if (selectionEnd == SelectionEnd.End)
                {
                    CurrentStartLineIndex = CurrentEndLineIndex;
                    CurrentStartWordIndex = CurrentEndWordIndex;
                    CurrentStartCharacterIndex = CurrentEndCharacterIndex;
                }
            }
        }
        /// <summary>
        /// Update the selection info based on the selection end provided.
        /// </summary>
        /// <param name="selectionEnd">Bitmask flags to represent more than one enums.</param>
        /// <param name="pageNumber">Page number which the selection bubble is on.</param>
        /// <param name="lineIndex">The text line index at the specified position of the page.</param>
        /// <param name="wordIndex">The text word index at the specified position of the page.</param>
        /// <param name="characterIndex">The text character index at the specified position of the page.</param>
        private void UpdateSelectionInfo(SelectionEnd selectionEnd, int pageNumber, int lineIndex, int wordIndex, int characterIndex)
        {
            // Start and End move one side only and keep the current page number. Any other value
            // also sets the page and collapses both ends to the point, which raises
            // SelectionStarted and ContextMenuNeeded.
            if (selectionEnd == SelectionEnd.Start)
            {
                CurrentStartLineIndex = lineIndex;
                CurrentStartWordIndex = wordIndex;
                CurrentStartCharacterIndex = characterIndex;
            }
            else if (selectionEnd == SelectionEnd.End)
            {
                CurrentEndLineIndex = lineIndex;
                CurrentEndWordIndex = wordIndex;
                CurrentEndCharacterIndex = characterIndex;
            }
            else
            {
                UpdateTextSelectionPageNumber(pageNumber);
                UpdateStartAndEndIndex(lineIndex, lineIndex, wordIndex, wordIndex, characterIndex, characterIndex);
            }

            // The bounds and text are rebuilt only if one of the index setters reported a real
            // change.
            if (isSelectionChanged)
            {
                HandleSelectionChanged();
            }
        }
        /// <summary>
        /// Updates the start and end indices of line, word, character for text selection.
        /// </summary>
        /// <param name="startLineIndex">Start index of the line in document which is used for selection process.</param>
        /// <param name="endLineIndex">End index of the line in document which is used for selection process.</param>
        /// <param name="startWordIndex">Start index of the word in selected line which is used for selection process.</param>
        /// <param name="endWordIndex">End index of the word in selected line which is used for selection process.</param>
        /// <param name="startCharacterIndex">Start index of the character in selected word which is used for selection process.</param>
        /// <param name="endCharacterIndex">End index of the character in selected word which is used for selection process.</param>
        private void UpdateStartAndEndIndex(int startLineIndex, int endLineIndex, int startWordIndex, int endWordIndex, int startCharacterIndex, int endCharacterIndex)
        {
            // Assigned through the setters, so isSelectionChanged is set only by the indices that
            // actually differ.
            CurrentStartLineIndex = startLineIndex;
            CurrentEndLineIndex = endLineIndex;
            CurrentStartWordIndex = startWordIndex;
            CurrentEndWordIndex = endWordIndex;
            CurrentStartCharacterIndex = startCharacterIndex;
            CurrentEndCharacterIndex = endCharacterIndex;

            // Both events are raised on every call, whether or not any index changed.
            SelectionStarted?.Invoke(this, EventArgs.Empty);
            ContextMenuNeeded?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// Updates the page number of the current selection, ensuring that selections remain within a single page boundary.
        /// </summary>
        /// <param name="pageNumber">Page number for the current text selection.</param>
        private void UpdateTextSelectionPageNumber(int pageNumber)
        {
            CurrentSelectionPageNumber = pageNumber;
        }
        /// <summary>
        /// Perform updating of current text selection when the selection changed.
        /// </summary>
        private void HandleSelectionChanged()
        {
            // The bounds and the text are both refreshed before SelectionInfoChanged is raised, so
            // handlers see a consistent state.
            UpdateSelectedTextBounds();
            UpdateSelectedText();
            SelectionInfoChanged?.Invoke(this, EventArgs.Empty);
            SetSelectionChanged(true);
        }
        /// <summary>
        /// Update the bounds of the selected text.
        /// </summary>
        private void UpdateSelectedTextBounds()
        {
            SelectedTextLineBoundsInPixels.Clear();
            // Like UpdateSelectedText, this needs the selected page to be a key in pageText. A
            // null entry just leaves the bounds empty.
            var textLineCollection = pageText[CurrentSelectionPageNumber];
            if (textLineCollection == null)
                return;
            GetSelectedTextBounds(textLineCollection);
        }
        /// <summary>
        /// Converts lines of text in a PDF to client-side rectangles and stores them in a collection for further processing.
        /// </summary>
        /// <param name="textLineCollection">Collection of text lines to be used for get the text bounds.</param>
        private void GetSelectedTextBounds(TextLineCollection textLineCollection)
        {
            // Produces one rectangle per selected line. Lines that are empty or contain only
            // whitespace are skipped and get no rectangle.
            for (int i = CurrentStartLineIndex; i <= CurrentEndLineIndex; i++)
            {
                if (string.IsNullOrEmpty(textLineCollection.TextLine[i].Text.Trim()))
                {
                    continue;
                }
                float left = 0, top = 0, width = 0, height = 0;
                if (i == CurrentStartLineIndex)
                {
                    var textLine = textLineCollection.TextLine[CurrentStartLineIndex];
                    if (textLine.Text == "Created with a trial version of Syncfusion PDF library.")
                    {
                        continue;
                    }

                    var textLineBounds = textLine.Bounds;
                    // The start line begins at the left edge of the start glyph. When the start
                    // and end are on the same line, the width runs to the end glyph's right edge:
                    // a start glyph at X 100 and an end glyph ending at 180 give width 80.
                    left = textLine.WordCollection[CurrentStartWordIndex].Glyphs[CurrentStartCharacterIndex].Bounds.X;
                    top = textLineBounds.Y;
                    height = textLineBounds.Height;

                    if (CurrentStartLineIndex == CurrentEndLineIndex)
                        width = textLine.WordCollection[CurrentEndWordIndex].Glyphs[CurrentEndCharacterIndex].Bounds.Right - left;
                    else
                        width = textLineBounds.Right - left;
                }
                else
                {
                    // Lines after the start line use their full bounds, except the end line, which
                    // ends at the right edge of the end glyph.
                    left = textLineCollection.TextLine[i].Bounds.X;
                    top = textLineCollection.TextLine[i].Bounds.Y;
                    height = textLineCollection.TextLine[i].Bounds.Height;

                    if (i != CurrentEndLineIndex)
                        width = textLineCollection.TextLine[i].Bounds.Width;
                    else
                        width = textLineCollection.TextLine[CurrentEndLineIndex].WordCollection[CurrentEndWordIndex].Glyphs[CurrentEndCharacterIndex].Bounds.Right - left;
                }
                if (documentManager != null)
                {
                    // Converts the rectangle with the 0-based index of the selected page.
                    var textRect = documentManager.ConvertPdfPageRectToClientPageRect(new RectangleF(left, top, width, height), CurrentSelectionPageNumber - 1);
                    SelectedTextLineBoundsInPixels.Add(textRect);
                }
            }
        }

        /// <summary>
        /// Clear selection related information in the text information manager.
        /// </summary>
        internal void ClearSelectionInfo()
        {
            // Does nothing when no page is selected. SelectionClearRequested is raised before the
            // reset, so handlers can still read the old selection.
            if (CurrentSelectionPageNumber != 0)
            {
                SelectionClearRequested?.Invoke(this, EventArgs.Empty);
                CurrentSelectionPageNumber = 0;
                // Writing the backing fields directly skips the setters, so clearing does not set
                // isSelectionChanged.
                _currentStartCharacterIndex = -1;
                _currentEndCharacterIndex = -1;
                _currentStartLineIndex = -1;
                _currentEndLineIndex = -1;
                _currentStartWordIndex = -1;
                _currentEndWordIndex = -1;
                StartCharacterBounds = null;
                previousSelectionEnd = SelectionEnd.Both;
                SelectedTextLineBoundsInPixels.Clear();
                SelectedText.Clear();
            }
        }

        /// <summary>
        /// Clear the text searched information.
        /// </summary>
        internal void ClearTextInfo()
        {
            // for each page, clear its TextLineCollection.
            foreach (var pageTextInfoKey in pageText.Values)
            {
                // Null placeholders left by running extractions have no lists to clear.
                if (pageTextInfoKey == null)
                {
                    continue;
                }

                // for each TextLine, clear its internal TextWord lists
                foreach (TextLine textLIne in pageTextInfoKey.TextLine)
                {
                    // Empties the cached collections themselves, so any other code holding one of
                    // these objects also sees it emptied.
                    textLIne.WordCollection.Clear();
                }

                // clear its internal TextLine list
                pageTextInfoKey.TextLine.Clear();
            }

            // finally, clear the page text collection
            this.pageText.Clear();
        }
        #endregion
    }
}
