namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// The single page layout: the previous, current and next page, each in its own scroll view side by side; the current one
    /// fills the view. A horizontal swipe (or the navigation calls) goes to the next or previous page.
    /// </summary>
    internal class SinglePageViewContainer : SfView, ITouchListener
    {
        #region Fields

        /// <summary>The part of the width a swipe must cover to turn the page.</summary>
        private const double SwipeThreshold = 0.25;

        private readonly SfPdfViewer pdfViewer;

        private double viewWidth;

        private double viewHeight;

        private ViewportManager? viewportManager;

        private PdfDocumentManager? documentManager;

        private TextInfoManager? textInfoManager;

        private TextSearchManager? textSearchManager;

        /// <summary>
        /// Where the tracked swipe began; null when no swipe is being tracked.
        /// </summary>
        private Point? swipeStart;

        #endregion

        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="SinglePageViewContainer"/> class.</summary>
        internal SinglePageViewContainer(double width, double height, double minZoomFactor, double maxZoomFactor, SfPdfViewer pdfViewer)
        {
            this.viewWidth = width;
            this.viewHeight = height;
            this.pdfViewer = pdfViewer;
            // Clipping hides the previous and next slots, which are arranged outside the bounds.
            this.ClipToBounds = true;
            for (int index = 0; index < this.Pages.Length; index++)
            {
                this.Pages[index] = new SinglePageScrollView(minZoomFactor, maxZoomFactor);
                this.Children.Add(this.Pages[index]);
            }

            this.AddTouchListener(this);
        }

        #endregion

        #region Properties

        /// <summary>Gets the scroll views of the previous, current and next page.</summary>
        internal SinglePageScrollView[] Pages { get; } = new SinglePageScrollView[3];

        /// <summary>Gets the number of pages of the document.</summary>
        internal int PageCount => this.documentManager?.PageCount ?? 0;

        /// <summary>Gets the number (from 1) of the page shown.</summary>
        internal int CurrentPageNumber { get; private set; }

        /// <summary>Gets or sets a value indicating whether the scroll head is moving through the pages.</summary>
        internal bool IsMovedByScrollHead { get; set; }

        #endregion

        #region Methods

        /// <summary>Hands the container the viewport manager.</summary>
        internal void AssignViewportManager(ViewportManager viewportManager)
        {
            this.viewportManager = viewportManager;
            foreach (SinglePageScrollView page in this.Pages)
            {
                page.AssignViewportManager(viewportManager);
            }
        }

        /// <summary>Hands the container the document manager.</summary>
        internal void AssignDocumentManager(PdfDocumentManager documentManager)
        {
            this.documentManager = documentManager;
        }

        /// <summary>Hands the container the text info manager.</summary>
        internal void AssignTextInfoManager(TextInfoManager textInfoManager)
        {
            this.textInfoManager = textInfoManager;
        }

        /// <summary>Hands the container the text search manager.</summary>
        internal void AssignTextSearchManager(TextSearchManager textSearchManager)
        {
            this.textSearchManager = textSearchManager;
        }

        /// <summary>Lets the pages be scrolled and zoomed, and puts the viewport manager in single page view.</summary>
        internal void Activate()
        {
            foreach (SinglePageScrollView page in this.Pages)
            {
                page.Activate();
            }

            if (this.viewportManager != null)
            {
                this.viewportManager.IsSinglePageView = true;
            }
        }

        /// <summary>Shows a page (and its neighbours, ready for a swipe) and makes it current.</summary>
        internal void Intialize(int pageNumber, bool isPageChanged = true)
        {
            // Page numbers start at 1. A number out of range, or no page bounds yet, leaves the
            // current page as it is.
            if (this.documentManager?.PagesBoundsInfo == null || pageNumber < 1 || pageNumber > this.PageCount)
            {
                return;
            }

            this.CurrentPageNumber = pageNumber;
            if (this.viewportManager != null)
            {
                this.viewportManager.IsSinglePageView = true;
                this.viewportManager.CurrentPageNumber = pageNumber;
            }

            for (int slot = 0; slot < this.Pages.Length; slot++)
            {
                // Slot 0 gets the previous page, slot 1 the current and slot 2 the next, by index:
                // page 5 gives indices 3, 4 and 5. On page 1 slot 0 gets -1 and is emptied; on the
                // last page slot 2 is.
                this.ShowPage(this.Pages[slot], pageNumber - 1 + slot - 1);
            }

            // The new current page is now in the middle slot, so the drag offset of the swipe is
            // dropped.
            this.TranslationX = 0;
            this.ArrangePages();
            SinglePageScrollView current = this.Pages[1];
            // The new current page starts at the top left, without raising a scroll event. The
            // manager then takes its zoom and scroll from it after it has been arranged.
            current.ScrollToWithoutEvent(0, 0);
            this.viewportManager?.UpdateZoomData(current.ZoomFactor);
            this.viewportManager?.UpdateScrollData(current.ScrollX, current.ScrollY, current.ViewportWidth, current.ViewportHeight, false, false);
        }

        /// <summary>Goes to the next page, if there is one.</summary>
        internal Task GoToNextPage(float translationX)
        {
            if (this.CurrentPageNumber < this.PageCount)
            {
                this.Intialize(this.CurrentPageNumber + 1);
            }
            else
            {
                // On the last page there is nothing to go to, so the dragged container just snaps
                // back.
                this.TranslationX = 0;
            }

            return Task.CompletedTask;
        }

        /// <summary>Goes to the previous page, if there is one.</summary>
        internal Task GoToPreviousPage(float translationX)
        {
            if (this.CurrentPageNumber > 1)
            {
                this.Intialize(this.CurrentPageNumber - 1);
            }
            else
            {
                // On the first page the dragged container just snaps back.
                this.TranslationX = 0;
            }

            return Task.CompletedTask;
        }

        /// <summary>Sets the pages around the given one back to their start: zoom 1 and scrolled to the top.</summary>
        internal void ResetZoomState(int pageNumber)
        {
            foreach (SinglePageScrollView page in this.Pages)
            {
                // PageIndex counts from 0 and the argument from 1. The slot holding that page
                // keeps its zoom; every other slot, empty ones included, goes back to zoom 1.
                if (page.PageIndex != pageNumber - 1)
                {
                    page.ZoomTo(1, null);
                    page.ScrollToWithoutEvent(0, 0);
                }
            }
        }

        /// <summary>Takes the new size of the viewer.</summary>
        internal void PdfViewerSizeAllocated(double width, double height)
        {
            this.viewWidth = width;
            this.viewHeight = height;
            this.ArrangePages();
        }

        /// <summary>Shows the page the scroll head points at.</summary>
        internal void UpdatePageForScrollHeadMove(int pageNumber)
        {
            // The flag is set even when the page does not change; only OnScrollHeadReleased clears
            // it.
            this.IsMovedByScrollHead = true;
            if (pageNumber != this.CurrentPageNumber)
            {
                this.Intialize(pageNumber, false);
            }
        }

        /// <summary>Ends a move of the scroll head.</summary>
        internal void OnScrollHeadReleased()
        {
            this.IsMovedByScrollHead = false;
        }

        /// <summary>Adds an annotation to its page, if the page is shown.</summary>
        internal void AddAnnotation(Annotation annotation)
        {
            if (this.documentManager?.annotationsLoader?.Annotations is ObservableCollection<Annotation> annotations)
            {
                IEnumerable<Annotation> onPage = annotations.Where(item => item.PageNumber == annotation.PageNumber);
                // A ZOrder of -1 means none was given. The annotation then goes one above the
                // highest on its page, or 0 if it is the first: z-orders 0 and 2 give 3. The query
                // runs before the Add, so the new annotation is not counted.
                if (annotation.ZOrder == -1)
                {
                    annotation.ZOrder = onPage.Any() ? onPage.Max(item => item.ZOrder) + 1 : 0;
                }

                annotations.Add(annotation);
                this.documentManager.annotationsLoader.UpdateRemovedAnnotationCollection(annotation, false);
            }

            // Only a shown page gets the annotation here; for any other page, only the collection
            // holds it.
            this.GetPageView(annotation.PageNumber)?.AddOrQueueAnnotation(annotation);
        }

        /// <summary>Removes an annotation.</summary>
        internal void RemoveAnnotation(Annotation annotation)
        {
            this.documentManager?.annotationsLoader?.Annotations?.Remove(annotation);
            this.GetPageView(annotation.PageNumber)?.RemoveAnnotation(annotation);
            this.documentManager?.annotationsLoader?.UpdateRemovedAnnotationCollection(annotation, true);
        }

        /// <summary>Selects an annotation.</summary>
        internal void SelectAnnotation(Annotation annotation)
        {
            annotation.IsSelected = true;
            this.GetPageView(annotation.PageNumber)?.SelectAnnotation(annotation);
        }

        /// <summary>Deselects an annotation.</summary>
        internal void DeselectAnnotation(Annotation annotation)
        {
            if (annotation == null)
            {
                return;
            }

            annotation.IsSelected = false;
            PdfPageView? pageView = this.GetPageView(annotation.PageNumber);
            if (pageView != null)
            {
                pageView.DeselectAnnotation(annotation);
            }
            else
            {
                // When the page is not shown, the loader is told of the deselection directly.
                this.documentManager?.annotationsLoader?.OnAnnotationDeselected(new AnnotationEventArgs(annotation));
            }
        }

        /// <summary>Updates the view of an annotation after a property changed.</summary>
        internal void UpdateAnnotationView(Annotation annotation, string? propertyName)
        {
            PdfPageView? pageView = this.GetPageView(annotation.PageNumber);
            if (pageView != null && propertyName != null)
            {
                pageView.UpdateAnnotationView(annotation, propertyName);
            }
            else
            {
                // Without a shown page or a property name, the annotation's dirty mark is only
                // cleared.
                annotation.SetMarkAnnotationViewDirty(false);
            }
        }

        /// <summary>Erases the ink points of an annotation under the eraser.</summary>
        internal void EraseInkPoints(Annotation annotation, PointF touchPoint, float eraserThickness)
        {
            this.GetPageView(annotation.PageNumber)?.EraseInkPoints(annotation, touchPoint, eraserThickness);
        }

        /// <summary>Takes the focus from the form fields of the shown pages.</summary>
        internal void UnfocusFormFields()
        {
            foreach (PdfPageView pageView in this.GetPageViews())
            {
                pageView.UnfocusFormFields();
            }
        }

        /// <summary>Tells the text info manager the flow direction.</summary>
        internal void SetFlowDirection(FlowDirection flowDirection)
        {
            this.textInfoManager?.UpdateDirection(flowDirection);
        }

        /// <summary>Shows the context menu of the selection, unless a handler handled the selection.</summary>
        internal void ShowContextMenu(TextSelectionChangedEventArgs e)
        {
            if (!e.Handled && this.textInfoManager != null)
            {
                this.GetPageView(this.textInfoManager.CurrentSelectionPageNumber)?.ShowContextMenu();
            }
        }

        /// <summary>Highlights the matches found so far on the shown pages.</summary>
        internal void OnSearchProgress(TextSearchProgressEventArgs e)
        {
            // Highlighting goes through this view's dispatcher rather than running on the caller's
            // thread.
            DispatcherUtils.Dispatch(this, this.HighlightMatches);
        }

        /// <summary>Follows the current match of the search.</summary>
        internal void InvokeMatchingTextChanged()
        {
            if (this.textSearchManager != null)
            {
                // Removing before adding keeps one subscription however often this is called.
                this.textSearchManager.CurrentMatchChanged -= this.OnCurrentMatchChanged;
                this.textSearchManager.CurrentMatchChanged += this.OnCurrentMatchChanged;
            }
        }

        /// <summary>Clears the selection marks when the text info manager asks.</summary>
        internal void WireSelectionEvents()
        {
            if (this.textInfoManager != null)
            {
                // Removing before adding keeps one subscription however often this is called.
                this.textInfoManager.SelectionClearRequested -= this.OnSelectionClearRequested;
                this.textInfoManager.SelectionClearRequested += this.OnSelectionClearRequested;
            }
        }

        /// <summary>Stops following the selection and the search.</summary>
        internal void UnwireSelectionAndTextSearchEvents()
        {
            if (this.textInfoManager != null)
            {
                this.textInfoManager.SelectionClearRequested -= this.OnSelectionClearRequested;
            }

            if (this.textSearchManager != null)
            {
                this.textSearchManager.CurrentMatchChanged -= this.OnCurrentMatchChanged;
            }
        }

        /// <summary>Takes the pages away.</summary>
        internal void Unload()
        {
            foreach (SinglePageScrollView page in this.Pages)
            {
                if (page.Content is PdfPageView pageView)
                {
                    // The view is taken out of its slot before its text extraction is cancelled
                    // and it is unloaded.
                    page.Content = null;
                    this.textInfoManager?.CancelExtractTextProcess(pageView.PageNumber);
                    pageView.Unload();
                }

                page.PageIndex = -1;
            }

            // A current page number of 0 means none is shown; the next-page call then goes to page
            // 1 when the document has any.
            this.CurrentPageNumber = 0;
        }

        /// <inheritdoc/>
        public override void Dispose()
        {
            // Pages are unloaded before their scroll views are disposed.
            this.Unload();
            foreach (SinglePageScrollView page in this.Pages)
            {
                page.Dispose();
            }

            base.Dispose();
        }

        /// <summary>Swipes to the next or previous page when the current page is not wider than the view, or is scrolled to its edge on the side the swipe leaves.</summary>
        void ITouchListener.OnTouch(Core.Internals.PointerEventArgs e)
        {
            SinglePageScrollView current = this.Pages[1];
            bool wider = current.ExtentSize.HasValue && current.ExtentSize.Value.Width > current.ViewportWidth + 1;
            // ExtentSize is read only when wider is true, which needs it to have a value, so the !
            // cannot hit a null. A 1 pixel slack counts a page scrolled almost to its right edge
            // as being at the edge.
            bool canSwipeToNext = !wider || current.ScrollX >= current.ExtentSize!.Value.Width - current.ViewportWidth - 1;
            bool canSwipeToPrevious = !wider || current.ScrollX <= 1;
            switch (e.Action)
            {
                case PointerActions.Pressed:
                    // A swipe is tracked only when the current page can leave in some direction;
                    // otherwise the touch is left to scrolling.
                    this.swipeStart = canSwipeToNext || canSwipeToPrevious ? e.TouchPoint : null;
                    break;
                case PointerActions.Moved:
                    if (this.swipeStart.HasValue)
                    {
                        double moving = e.TouchPoint.X - this.swipeStart.Value.X;
                        // The container follows the finger only in a direction the page can leave
                        // by; a leftward move (negative) heads for the next page.
                        this.TranslationX = (moving < 0 ? canSwipeToNext : canSwipeToPrevious) ? moving : 0;
                    }

                    break;
                // Every action other than press and move ends the swipe.
                default:
                    if (this.swipeStart.HasValue)
                    {
                        double moved = e.TouchPoint.X - this.swipeStart.Value.X;
                        this.swipeStart = null;
                        // The finger must travel more than a quarter of the view width: at width
                        // 400, over 100 pixels. Shorter swipes snap back.
                        if (moved < -this.viewWidth * SwipeThreshold && canSwipeToNext)
                        {
                            _ = this.GoToNextPage((float)this.TranslationX);
                        }
                        else if (moved > this.viewWidth * SwipeThreshold && canSwipeToPrevious)
                        {
                            _ = this.GoToPreviousPage((float)this.TranslationX);
                        }
                        else
                        {
                            this.TranslationX = 0;
                        }
                    }

                    break;
            }
        }

        /// <inheritdoc/>
        protected override Size ArrangeContent(Rect bounds)
        {
            for (int slot = 0; slot < this.Pages.Length; slot++)
            {
                // The slots sit side by side, one view width apart: at width 400 they start at x
                // -400, 0 and 400. With clipping on, only the middle one shows until a swipe
                // translates the container.
                this.Pages[slot].Arrange(new Rect(bounds.X + ((slot - 1) * bounds.Width), bounds.Y, bounds.Width, bounds.Height));
            }

            return bounds.Size;
        }

        /// <summary>Puts a page (by index) in a scroll view, making its page view and rendering it, or empties the view.</summary>
        private void ShowPage(SinglePageScrollView scrollView, int pageIndex)
        {
            // An index outside the document (or no page bounds yet) empties the slot; PageIndex -1
            // marks it empty.
            if (this.documentManager?.PagesBoundsInfo == null || pageIndex < 0 || pageIndex >= this.PageCount)
            {
                if (scrollView.Content is PdfPageView old)
                {
                    scrollView.Content = null;
                    old.Unload();
                }

                scrollView.PageIndex = -1;
                return;
            }

            // Nothing changes when the slot already shows this page, so its zoom and scroll are
            // kept.
            if (scrollView.PageIndex == pageIndex && scrollView.Content is PdfPageView)
            {
                return;
            }

            // A page already shown in another slot is moved here instead of being made and
            // rendered again. This works because the slots are filled from 0 to 2, so on a move to
            // the next page slot 0 takes slot 1's view and slot 1 takes slot 2's.
            PdfPageView? existing = this.Pages.Where(page => page != scrollView && page.PageIndex == pageIndex).Select(page => page.Content as PdfPageView).FirstOrDefault();
            if (scrollView.Content is PdfPageView previous && previous != existing)
            {
                scrollView.Content = null;
                // The old view is unloaded only if no other slot still holds it.
                if (!this.Pages.Any(page => page != scrollView && page.Content == previous))
                {
                    previous.Unload();
                }
            }

            Rect bounds = this.documentManager.PagesBoundsInfo[pageIndex];
            PdfPageView pageView;
            if (existing != null)
            {
                // A view can sit in only one parent, so it is taken out of the other scroll view
                // before being set here. That slot keeps its PageIndex until its own turn.
                this.Pages.First(page => page != scrollView && page.Content == existing).Content = null;
                pageView = existing;
            }
            else
            {
                pageView = this.CreatePageView(pageIndex, bounds);
            }

            scrollView.PageIndex = pageIndex;
            scrollView.Content = pageView;
            // The content size follows the slot's current zoom: a 600 x 800 page at zoom 2 gives
            // 1200 x 1600.
            scrollView.UpdateContentSize(bounds.Width * scrollView.ZoomFactor, bounds.Height * scrollView.ZoomFactor);
        }

        /// <summary>Makes the page view of a page and renders it with its annotations and form fields.</summary>
        private PdfPageView CreatePageView(int pageIndex, Rect bounds)
        {
            var pageView = new PdfPageView
            {
                PageNumber = pageIndex + 1,
                WidthRequest = bounds.Width,
                HeightRequest = bounds.Height,
            };
            pageView.StartShowBusy();
            // The rotation comes from the loaded document when there is one; otherwise it is left
            // as is.
            if (this.documentManager?.LoadedDocument != null)
            {
                pageView.PdfPageRotateAngle = this.documentManager.LoadedDocument.Pages[pageIndex].Rotation;
            }

            if (this.viewportManager != null)
            {
                pageView.AssignViewportManager(this.viewportManager);
            }

            if (this.documentManager != null)
            {
                pageView.AssignDocumentManager(this.documentManager);
            }

            if (this.textInfoManager != null)
            {
                pageView.AssignTextInfoManager(this.textInfoManager);
            }

            AnnotationsLoader? annotationsLoader = this.documentManager?.annotationsLoader;
            if (annotationsLoader != null)
            {
                pageView.AssignAnnotationsLoader(annotationsLoader);
            }

            // The page view fills its scroll view's content at the page's own size, from the
            // origin.
            AbsoluteLayout.SetLayoutBounds(pageView, new Rect(0, 0, bounds.Width, bounds.Height));
            pageView.RenderContent();
            if (annotationsLoader != null)
            {
                // Form fields are rendered only when the document has any; annotations always are,
                // after the page content.
                if (annotationsLoader.FormFields.Any())
                {
                    annotationsLoader.RenderFormFields(pageView);
                }

                annotationsLoader.RenderAnnotations(pageView);
            }

            return pageView;
        }

        /// <summary>Lays the pages out at the viewer's size.</summary>
        private void ArrangePages()
        {
            // Once laid out, the container keeps its own frame; before that the viewer size is
            // used, and with no size nothing is arranged.
            if (this.Width > 0)
            {
                this.Arrange(this.Frame);
            }
            else if (this.viewWidth > 0 && this.viewHeight > 0)
            {
                this.Arrange(new Rect(0, 0, this.viewWidth, this.viewHeight));
            }
        }

        /// <summary>Gets the page views of the shown pages.</summary>
        private IEnumerable<PdfPageView> GetPageViews()
        {
            return this.Pages.Select(page => page.Content).OfType<PdfPageView>();
        }

        /// <summary>Gets the page view of a page (by number), if it is shown.</summary>
        private PdfPageView? GetPageView(int pageNumber)
        {
            return this.GetPageViews().FirstOrDefault(pageView => pageView.PageNumber == pageNumber);
        }

        /// <summary>Highlights the matches of the search on the shown pages, the current one apart.</summary>
        private void HighlightMatches()
        {
            if (this.textSearchManager?.Settings == null)
            {
                return;
            }

            foreach (PdfPageView pageView in this.GetPageViews())
            {
                // Only rendered pages get highlights. Matches are keyed by page index from 0, so
                // the page number is taken down by one.
                if (pageView.IsContentRendered && this.textSearchManager.MatchCollection.TryGetValue(pageView.PageNumber - 1, out List<Rect>? matches) && matches != null)
                {
                    pageView.AddSearchHighlights(matches, this.textSearchManager.Settings.OtherMatchesHighlightColor);
                    if (this.textSearchManager.CurrentInstancePageIndex == pageView.PageNumber - 1)
                    {
                        // All matches get the other matches' colour first; the current match is
                        // then recoloured on its own page.
                        pageView.ChangeMatchColor(this.textSearchManager.CurrentInstanceItemIndex, this.textSearchManager.Settings.CurrentMatchHighlightColor);
                    }
                }
            }
        }

        /// <summary>Goes to the page of the current match and marks it.</summary>
        private void OnCurrentMatchChanged(object? sender, EventArgs e)
        {
            if (this.textSearchManager == null)
            {
                return;
            }

            // The match's page index counts from 0; the page is turned only when it differs from
            // the shown one.
            int pageNumber = this.textSearchManager.CurrentInstancePageIndex + 1;
            if (pageNumber != this.CurrentPageNumber)
            {
                this.Intialize(pageNumber, false);
            }

            this.HighlightMatches();
        }

        /// <summary>Clears the selection marks of the shown pages.</summary>
        private void OnSelectionClearRequested(object? sender, EventArgs e)
        {
            foreach (PdfPageView pageView in this.GetPageViews())
            {
                pageView.ClearSelectionRectangles();
                pageView.ClearContextMenu();
                pageView.RemoveSelectionEnds();
            }
        }

        #endregion
    }
}
