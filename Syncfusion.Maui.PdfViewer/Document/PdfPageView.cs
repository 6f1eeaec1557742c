/*
 * Displays one PDF page as a stack of child views: a busy indicator at index 0, rendered page
 * images after it, an optional image of the visible region, link views, an annotation container,
 * search and selection highlight rectangles, selection bubbles and a context menu. RenderContent
 * drives rendering through the document manager's page content manager and the viewport manager's
 * zoom and region data. It then creates the annotation container and flushes the annotations and
 * form widgets queued while the container did not exist. Gesture callbacks (OnTap, OnTouch,
 * OnLongPress) feed text selection into the shared TextInfoManager, whose SelectionInfoChanged
 * event redraws highlights and bubbles only on the page that holds the selection. The viewport
 * manager must be assigned before RenderContent does anything, and the document manager before any
 * image can be produced; RemoveContent, UnloadForCurrentPage and Unload take apart what rendering
 * added.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Diagnostics;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// The PdfPageView class is used to load the PDF page of type image.
    /// </summary>
    internal class PdfPageView : SfView, ILongPressGestureListener, IGestureListener
    {
        #region Fields

        /// <summary>
        /// The last viewport region that RenderViewportRegion rendered, stored before its
        /// horizontal offset is subtracted. An equal region skips the render;
        /// RefreshViewportContent and RemoveContent reset it to Rect.Zero so the next call renders
        /// again.
        /// </summary>
        private Rect m_currentViewportBounds;

        /// <summary>
        /// Shared by every async page or region request started here. RemoveContent cancels it,
        /// RestorePageRenderingCancellation swaps a cancelled or missing source for a new one
        /// before the next request, and Unload disposes it and sets it to null.
        /// </summary>
        private CancellationTokenSource? m_pageRenderingCancellation;

        /// <summary>
        /// Produces the page image streams and is taken from the document manager in
        /// AssignDocumentManager. While it is null every content request yields null and no image
        /// is added.
        /// </summary>
        private PdfPageContentManager? m_pageContentManager;

        /// <summary>
        /// Source of the zoom factor, the per-page viewport regions and the zoom events;
        /// RenderContent and RefreshContent do nothing while it is null.
        /// </summary>
        private ViewportManager? m_viewportManager;

        /// <summary>
        /// Supplies PageSizeMultiplier and MaxPageWidth for coordinate conversion, and the loader
        /// that carries the search state.
        /// </summary>
        private PdfDocumentManager? m_documentManager;

        /// <summary>
        /// Count of full-page images inserted after the busy indicator at Children[0].
        /// RenderContent increments it and uses it as the insert index, so the first image lands at
        /// index 1 and the region image goes right after the last one; RemoveContent resets it to
        /// 0.
        /// </summary>
        private int m_numberOfParts = 0;

        /// <summary>
        /// Zoom factor of the full-page image now shown, or -1 when none has been rendered or
        /// content was removed. RefreshFullPageContent returns early when the required zoom equals
        /// it, so the same resolution is not rendered twice.
        /// </summary>
        private double m_currentRenderedZoomfactor = -1;

        private TextInfoManager? m_textInfoManager;

        /// <summary>
        /// Rectangles added by AddSearchHighlights; null means no search highlight is on the page.
        /// The list index is the match index used by ChangeMatchColor.
        /// </summary>
        private List<Microsoft.Maui.Controls.Shapes.Rectangle>? m_searchRectangles = null;

        /// <summary>
        /// The AnnotationsLoader instance for the current page.
        /// </summary>
        private AnnotationsLoader? annotationsLoader;

        /// <summary>
        /// Created on the first RenderContent by InitializeAnnotationContainer and added as a
        /// child. While it is null, annotations and form widgets are held in the pending lists
        /// below.
        /// </summary>
        private AnnotationContainerExt? annotationContainer;

        /// <summary>
        /// Annotations received before the container existed; AddPendingAnnotations moves them into
        /// it in arrival order and empties the list, and Unload discards them.
        /// </summary>
        private List<Annotation> pendingAnnotations = new List<Annotation>();

        /// <summary>
        /// Form widgets waiting for the container, flushed by AddPendingFormWidgets before the
        /// pending annotations.
        /// </summary>
        private List<Widget> pendingFieldWidgets = new List<Widget>();

        private ObservableCollection<TextSelectionOptions> selectionOptions = new ObservableCollection<TextSelectionOptions>();

        /// <summary>
        /// Localized labels for the five context menu items, built once when the menu is first
        /// created.
        /// </summary>
        private List<string> ?contextMenuItems;

        /// <summary>
        /// Where the context menu sits, with its width and height in zoom-divided units. OnTouch
        /// ignores touches that fall inside it; it becomes Rect.Zero once the menu is cleared.
        /// </summary>
        private Rect contextMenuBounds = Rect.Zero;

        /// <summary>
        /// Context menu width divided by the zoom factor. Example: a 130 wide menu at zoom 2 is
        /// stored as 65. ShowContextMenu overwrites the value from SetContextMenuSize with the
        /// measured size.
        /// </summary>
        private double contextMenuWidth = 0;

        /// <summary>
        /// Context menu height divided by the zoom factor, used with the width to choose a side in
        /// FindDistanceFromSelection and to clamp the menu inside the viewport.
        /// </summary>
        private double contextMenuHeight = 0;

        /// <summary>
        /// Bounding box of the current text selection from TextInfoManager.GetBoundingBox,
        /// refreshed by SetContextMenuSize before the menu is placed.
        /// </summary>
        internal Rect boundingBox = Rect.Zero;

        /// <summary>
        /// This page's visible region from the viewport manager, refreshed by
        /// FindDistanceFromSelection; it keeps its previous value when the page has no entry.
        /// </summary>
        internal Rect viewPortRect = Rect.Zero;

        /// <summary>
        /// Highlight rectangles for the selected text lines. AddSelectionHighlights adds nothing
        /// while this list is non-empty, so it must be cleared before new highlights can be drawn.
        /// </summary>
        internal List<Microsoft.Maui.Controls.Shapes.Rectangle>? m_selectionRectangles = null;

        /// <summary>
        /// Helper that owns the two selection bubbles; set by AddSelectionEnds and dropped by
        /// RemoveSelectionEnds. While it is null, bubble hit tests and bubble-based dragging are
        /// skipped.
        /// </summary>
        private SelectionEndHelper? SelectionEndHelper = null;

        /// <summary>
        /// Minimum gap between the selection and the context menu; divided by the zoom when
        /// applied, and enlarged by the bubble PathSize on the sides where bubbles can sit.
        /// </summary>
        private double minGapForSelectionContextMenu = 10;

        /// <summary>
        /// Whether the selection bounding box overlaps this page's viewport; when it does not,
        /// ShowContextMenu removes the menu it just added.
        /// </summary>
        private bool isBoundingBoxIntersectsViewport = false;

        #endregion

        #region Properties

        /// <summary>
        /// Created lazily by CreateContextMenuButton and reused afterwards; ShowContextMenu
        /// detaches it from any PdfPageView parent before adding it here.
        /// </summary>
        private TextSelectionContextMenu? TextSelectionContextMenu { get; set; }

        /// <summary>
        /// Added as the first child in InitializeComponent, so page images are inserted after index
        /// 0. RemoveBusyIndicator and UnloadForCurrentPage set it to null, after which
        /// StartShowBusy does nothing.
        /// </summary>
        private BusyIndicator? BusyIndicator { get; set; }

        /// <summary>
        /// The image of the visible region rendered at the current zoom; replaced on each
        /// RenderViewportRegion and removed by RefreshFullPageContent and RemoveContent.
        /// </summary>
        private PdfPageContentView? CurrentViewportContent { get; set; }

        /// <summary>
        /// Gets or sets the page number corresponds to this page view.
        /// </summary>
        internal int PageNumber { get; set; }

        /// <summary>
        /// Set when the viewport manager asks for the page to be shown as a zoom-1 full-page image
        /// plus a separate region image; RefreshFullPageContent and RemoveContent set it back to
        /// false.
        /// </summary>
        internal bool IsViewportRenderingRequired { get; private set; } = false;

        /// <summary>
        /// Set once RenderContent has finished adding the page image; ClearAllTraces sets it back
        /// to false.
        /// </summary>
        internal bool IsContentRendered { get; private set; } = false;

        /// <summary>
        /// While true, OnTap and OnTouch return before any text selection or context menu work.
        /// </summary>
        internal bool IsZoomStarted { get; set; } = false;

        /// <summary>
        /// Set by CheckBubblesPressed when a press lands on the start bubble; dragging then moves
        /// the selection start, and a release clears it.
        /// </summary>
        internal bool IsSelectionStartBubblePressed { get; set; } = false;

        /// <summary>
        /// Counterpart of the start flag for the end bubble.
        /// </summary>
        internal bool IsSelectionEndBubblePressed { get; set; } = false;

        /// <summary>
        /// Where the current press began; null outside a press. HandlePointerMovedAction does
        /// nothing without it, and HandleReleasedAction clears it.
        /// </summary>
        internal Point? PointerPressedPosition
        {
            get => pointerPressedPosition;

            set => pointerPressedPosition = value;
        }

        /// <summary>
        /// Rotation of the page, used by IsGreater to decide reading order and passed to the
        /// selection bubbles together with the zoom factor.
        /// </summary>
        internal PdfPageRotateAngle PdfPageRotateAngle { get; set; }

        /// <summary>
        /// While true, pointer moves do not extend the text selection.
        /// </summary>
        internal bool IsSinglePageSwipeStarted { get; set; }

        #endregion

        #region Events
        /// <summary>
        /// Occurs when page content is rendered.
        /// </summary>
        internal event EventHandler<EventArgs>? ContentRendered;

        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPageView"/> class.
        /// </summary>
        internal PdfPageView()
        {
            // Adds the busy indicator before anything else, which makes it Children[0]; the image
            // insert indexes and the backward loops that stop at index 1 rely on that.
            InitializeComponent();

            // Set explicitly so the page does not take the flow direction of its parent; only the
            // context menu follows the text direction.
            this.FlowDirection = FlowDirection.LeftToRight;

            // Registers this view with the gesture system so OnTap, OnTouch and OnLongPress
            // receive its gestures.
            Syncfusion.Maui.Core.Internals.GestureListenerExtension.AddGestureListener(this, this as Syncfusion.Maui.Core.Internals.IGestureListener);
        }

        /// <summary>
        /// Initializes the component and add the busy indicator
        /// </summary>
        private void InitializeComponent()
        {
            this.BackgroundColor = Colors.White;
            this.BusyIndicator = new BusyIndicator();
            this.Children.Add(this.BusyIndicator);
        }
        #endregion

        #region Methods

        #region Public Methods

        /// <summary>
        /// Shows the busy indicator over the page
        /// </summary>
        internal void StartShowBusy()
        {
            // Raising ZIndex to the current child count puts the indicator above every child
            // present at this moment.
            if (this.BusyIndicator != null)
            {
                this.BusyIndicator.ZIndex = this.Children.Count;
                this.BusyIndicator.CanShowBusy(true);
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Removes previously rendered image 
        /// </summary>
        /// <param name="image">Image to be removed.</param>
        private void RemoveImage(PdfPageContentView? image)
        {
            // Acts only on an image that is still a child, so null or an image already removed is
            // ignored. The image's source is disposed and its platform handler disconnected.
            if (image != null && this.Children.Contains(image))
            {
                this.Children.Remove(image);
                image.DisposeSource();
                image.Handler = null;
                image = null;
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        ///  Get the content view for the specified page and zoom factor.
        /// </summary>
        /// <param name="bounds">The bounds for which the page content rendered.</param>
        /// <param name="zoomFactor">The zoom factor.</param>
        /// <param name="isViewport">True if viewport, False otherwise.</param>
        private PdfPageContentView? GetContentView(Rect bounds, double zoomFactor, bool isViewport = false)
        {
            // Synchronous path; a null stream means there is no content manager or nothing was
            // rendered, and no view is created.
            Stream? pageStream = this.GetContent(bounds, zoomFactor, isViewport);
            if (pageStream == null)
                return null;

            return CreateContentView(pageStream, bounds);
        }

        /// <summary>
        /// Get the content view for the specified page and zoom factor.
        /// </summary>
        /// <param name="bounds">The bounds for which the page content rendered.</param>
        /// <param name="zoomFactor">The zoom factor.</param>
        private async Task<PdfPageContentView?> GetContentViewAsync(Rect bounds, double zoomFactor)
        {
            // Awaits the full-page render at the given zoom; the page may have been cleared
            // meanwhile, so the caller checks before inserting.
            Stream? pageStream = await this.GetContentAsync(bounds, zoomFactor);
            if (pageStream == null)
                return null;

            return CreateContentView(pageStream, bounds);
        }

        /// <summary>
        /// Creates a PdfPageContentView image using the provided page stream and bounds.
        /// </summary>
        /// <param name="pageStream">The stream containing the page's image data.</param>
        /// <param name="bounds">The bounds defining the area for the image in the layout.</param>
        /// <returns>A configured PdfPageContentView with the specified stream and layout bounds.</returns>
        private PdfPageContentView CreateContentView(Stream pageStream, Rect bounds)
        {
            PdfPageContentView image = new PdfPageContentView();
            // Kept out of the accessibility tree so screen readers do not reach the raster image.
            AutomationProperties.SetIsInAccessibleTree(image, false);
            // The image occupies the bounds it was rendered for; Aspect.Fill stretches it to them
            // without keeping its own aspect ratio.
            AbsoluteLayout.SetLayoutBounds(image, bounds);
            image.Aspect = Aspect.Fill;
            // The stream is handed over through DispatcherUtils.Dispatch rather than set inline,
            // so the source may be applied after this method returns.
            DispatcherUtils.Dispatch(this, () => image.SetSource(pageStream));
            return image;
        }

        /// <summary>
        /// The GetContentWithRegionAsync.
        /// </summary>
        /// <param name="bounds">The bounds for which the page content rendered.</param>
        /// <param name="zoomFactor">The zoom factor.</param>
        /// <param name="isViewport">True if viewport, False otherwise.</param>
        private async Task<PdfPageContentView?> GetContentWithRegionAsync(Rect bounds, double zoomFactor, bool isViewport = false)
        {
            // Region variant used for the visible area; bounds serve both as the render region and
            // as the image's layout bounds.
            Stream? pageStream = await this.GetContentRegionAsync(bounds, zoomFactor, isViewport);
            if (pageStream == null)
                return null;

            return CreateContentView(pageStream, bounds);
        }

        /// <summary>
        /// The GetContentRegionAsync.
        /// </summary>
        /// <param name="bounds">The bounds for which the page content rendered.</param>
        /// <param name="zoomFactor">The zoom factor.</param>
        /// <param name="isViewport">True if viewport, False otherwise.</param>
        internal Task<Stream?> GetContentRegionAsync(Rect bounds, double zoomFactor, bool isViewport = false)
        {
            // Returns a completed null task when no document manager has been assigned.
            if (m_pageContentManager == null)
                return Task.FromResult<Stream?>(null);

            // Makes sure a live token exists, so a request made after RemoveContent's cancel is
            // not cancelled at once.
            RestorePageRenderingCancellation();

            if (isViewport)
            {
                // Viewport bounds are in scaled page units; dividing by PageSizeMultiplier gives
                // page units. Example: multiplier 1.5 turns (300, 150, 600, 450) into (200, 100,
                // 400, 300).
                Rect viewportRect = bounds;
                if (m_documentManager != null)
                {
                    viewportRect.X = viewportRect.X / m_documentManager.PageSizeMultiplier;
                    viewportRect.Y = viewportRect.Y / m_documentManager.PageSizeMultiplier;
                    viewportRect.Width = viewportRect.Width / m_documentManager.PageSizeMultiplier;
                    viewportRect.Height = viewportRect.Height / m_documentManager.PageSizeMultiplier;

                    // Render scale: zoom 1 stays 1, any other zoom is multiplied by the page size
                    // multiplier. Example: zoom 2 with multiplier 1.5 renders at 3.
                    double pageSizeMultiplier = zoomFactor;

                    if (zoomFactor != 1)
                        pageSizeMultiplier = zoomFactor * m_documentManager.PageSizeMultiplier;

                    // Regions narrower or shorter than one page unit are not rendered and give
                    // null.
                    if (viewportRect.Width >= 1 && viewportRect.Height >= 1)
                    {
                        // PageNumber is 1-based while the content manager is indexed from 0.
                        if (this.m_pageRenderingCancellation != null)
                            return this.m_pageContentManager.GetPageRegionAsync(this.PageNumber - 1, viewportRect, pageSizeMultiplier, this.m_pageRenderingCancellation.Token);
                        else
                            return this.m_pageContentManager.GetPageRegionAsync(this.PageNumber - 1, viewportRect, pageSizeMultiplier);
                    }
                    else
                    {
                        return Task.FromResult<Stream?>(null);
                    }
                }
                else
                {
                    // Without a document manager there is no multiplier, so viewport rendering
                    // yields null.
                    return Task.FromResult<Stream?>(null);
                }
            }
            else
            {
                // The full-page path passes the size and zoom unchanged and skips sizes under one
                // unit in either direction.
                if (bounds.Width >= 1 && bounds.Height >= 1)
                {
                    if (this.m_pageRenderingCancellation != null)
                        return this.m_pageContentManager.GetPageAsync(this.PageNumber - 1, bounds.Size, zoomFactor, this.m_pageRenderingCancellation.Token);
                    else
                        return this.m_pageContentManager.GetPageAsync(this.PageNumber - 1, bounds.Size, zoomFactor);
                }
                else
                {
                    return Task.FromResult<Stream?>(null);
                }
            }
        }

        /// <summary>
        /// Full-page async render with no minimum-size check, used by RenderContent's non-viewport
        /// branch.
        /// </summary>
        private Task<Stream?> GetContentAsync(Rect bounds, double zoomFactor)
        {
            if (m_pageContentManager == null)
                return Task.FromResult<Stream?>(null);

            RestorePageRenderingCancellation();

            if (this.m_pageRenderingCancellation != null)
                return this.m_pageContentManager.GetPageAsync(this.PageNumber - 1, bounds.Size, zoomFactor, this.m_pageRenderingCancellation.Token);
            else
                return this.m_pageContentManager.GetPageAsync(this.PageNumber - 1, bounds.Size, zoomFactor);
        }

        /// <summary>
        /// Swaps in a new token source when there is none or the current one was cancelled,
        /// disposing the old one. A source that is still live is reused, so one RemoveContent
        /// cancel stops every request started since the last swap.
        /// </summary>
        private void RestorePageRenderingCancellation()
        {
            if (this.m_pageRenderingCancellation == null || this.m_pageRenderingCancellation.IsCancellationRequested)
            {
                this.m_pageRenderingCancellation?.Dispose();
                this.m_pageRenderingCancellation = new CancellationTokenSource();
            }
        }

        /// <summary>
        /// Get the content for the specified page and zoom factor.
        /// </summary>
        /// <param name="bounds">The bounds for which the page content rendered.</param>
        /// <param name="zoomFactor">The zoom factor.</param>
        /// <param name="isViewport">True if viewport, False otherwise.</param>
        private Stream? GetContent(Rect bounds, double zoomFactor, bool isViewport = false)
        {
            // Synchronous counterpart used for the zoom-1 base image; unlike the async region path
            // it passes the zoom unchanged and applies no minimum size.
            if (m_pageContentManager == null)
                return null;

            Stream? stream;

            if (isViewport)
            {
                // Same conversion as in GetContentRegionAsync; without a document manager the
                // bounds are used as given.
                Rect viewportRect = bounds;
                if (m_documentManager != null)
                {
                    viewportRect.X = viewportRect.X / m_documentManager.PageSizeMultiplier;
                    viewportRect.Y = viewportRect.Y / m_documentManager.PageSizeMultiplier;
                    viewportRect.Width = viewportRect.Width / m_documentManager.PageSizeMultiplier;
                    viewportRect.Height = viewportRect.Height / m_documentManager.PageSizeMultiplier;
                }

                stream = this.m_pageContentManager.GetPageRegion(this.PageNumber - 1, viewportRect, zoomFactor);
            }
            else
                stream = this.m_pageContentManager.GetPage(this.PageNumber - 1, bounds.Size, zoomFactor);

            return stream;
        }

        /// <summary>
        /// Only stores the manager; its zoom events are subscribed when the annotation container is
        /// created.
        /// </summary>
        internal void AssignViewportManager(ViewportManager viewportManager)
        {
            m_viewportManager = viewportManager;
        }

        /// <summary>
        /// Adds straight to the container when it exists, otherwise queues the widget until
        /// InitializeAnnotationContainer flushes it.
        /// </summary>
        internal void AddOrQueueFormWidget(Widget fieldWidget)
        {
            if (this.annotationContainer != null)
                annotationContainer?.AddFormWidget(fieldWidget);
            else
                pendingFieldWidgets?.Add(fieldWidget);
        }

        /// <summary>
        /// Queues the annotation when the container does not exist yet; queued ones are added in
        /// arrival order after the form widgets.
        /// </summary>
        internal void AddOrQueueAnnotation(Annotation annotation)
        {
            if (annotationContainer != null)
                annotationContainer?.AddAnnotation(annotation);
            else
                pendingAnnotations?.Add(annotation);

            // Adding a highlight, strikeout, underline or squiggly annotation clears the current
            // text selection and resets the bubbles.
            if (annotation is HighlightAnnotation || annotation is StrikeOutAnnotation || annotation is UnderlineAnnotation || annotation is SquigglyAnnotation)
                ClearTextSelectionTraces();
        }

        /// <summary>
        /// Does nothing until the annotation container exists.
        /// </summary>
        internal void UpdateInkEraserThickness()
        {
            if (annotationContainer != null)
                annotationContainer?.InkEraserThicknessChanged();
        }

        /// <summary>
        /// Erasing works on the container's ink views; without the container the call does nothing.
        /// </summary>
        internal void EraseInkPoints(Annotation annotation, PointF touchPoint, float eraserThickness)
        {
            if (this.annotationContainer != null)
            {
                annotationContainer?.EraseInk(annotation, touchPoint, eraserThickness);
            }
        }

        /// <summary>
        /// Tracks whether successive polyline or polygon taps stay on one page. The first tap
        /// starts the shape, records the page and reports same page; later taps compare with that
        /// page. Example: started on page 3, a tap reported for page 4 sets TappedOnSamePage to
        /// false.
        /// </summary>
        internal void CheckPolylineOrPolygonTappedOnSamePage(int pageNumber)
        {
            if (annotationsLoader != null)
            {
                if (!annotationsLoader.IsPolylineOrPolygonStarted)
                {
                    annotationsLoader.IsPolylineOrPolygonStarted = true;
                    annotationsLoader.PreviouslyTappedPageNumber = pageNumber;
                    annotationsLoader.TappedOnSamePage = true;
                }
                else
                {
                    annotationsLoader.TappedOnSamePage = annotationsLoader.PreviouslyTappedPageNumber == pageNumber;
                }
            }
        }

        /// <summary>
        /// Returns the loader's polyline and polygon tracking to its idle state, with page 0
        /// meaning no page.
        /// </summary>
        internal void ResetPolylineAndPolygonStatus()
        {
            if (annotationsLoader != null)
            {
                annotationsLoader.IsPolylineOrPolygonStarted = false;
                annotationsLoader.TappedOnSamePage = false;
                annotationsLoader.PreviouslyTappedPageNumber = 0;
            }
        }

        /// <summary>
        /// False when no loader is assigned.
        /// </summary>
        internal bool GetPolylineOrPolygonTappedStatus()
        {
            if (annotationsLoader != null)
                return annotationsLoader.TappedOnSamePage;

            return false;
        }

        internal void RemoveAnnotation(Annotation annotation)
        {
            annotationContainer?.RemoveAnnotation(annotation);
        }

        /// <summary>
        /// Without a container there is no view to select, so the selection is reported straight
        /// through the loader.
        /// </summary>
        internal void SelectAnnotation(Annotation annotation)
        {
            annotationContainer?.SelectAnnotation(annotation);

            if (annotationContainer == null)
            {
                AnnotationEventArgs args = new(annotation);
                annotationsLoader?.OnAnnotationSelected(args);
            }
        }

        internal void DeselectAnnotation(Annotation annotation)
        {
            annotationContainer?.DeselectAnnotation(annotation);
        }

        internal void CloseAllComboBoxListView()
        {
            annotationContainer?.CloseAllComboBoxListView();
        }

        internal void UnfocusFormFields()
        {
            annotationContainer?.UnfocusFormFields();
        }

        /// <summary>
        /// Assign the annotations loader.
        /// </summary>
        /// <param name="annotationsLoader">Instance of type <see cref="AnnotationsLoader"/></param>
        internal void AssignAnnotationsLoader(AnnotationsLoader annotationsLoader)
        {
            if (annotationsLoader != null)
            {
                this.annotationsLoader = annotationsLoader;
                this.annotationsLoader.PropertyChanged += AnnotationsLoader_PropertyChanged;
            }
        }

        /// <summary>
        /// Changes the Annotaiton mode based on PdfViewer's AnnotaitonMode Property
        /// </summary>
        private void AnnotationsLoader_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (annotationsLoader != null && annotationContainer != null)
            {
                if (e.PropertyName == "AnnotationMode")
                {
                    annotationContainer.SetAnnotationMode(annotationsLoader.AnnotationMode);
                }
                else if (e.PropertyName == "PageLayoutMode")
                {
                    annotationContainer.PageLayoutMode = annotationsLoader.PageLayoutMode;
                }
            }
        }

        /// <summary>
        /// Check whether the text search operation is in progress.
        /// </summary>
        internal bool IsSearchInProgress()
        {
            if (m_documentManager != null && m_documentManager.annotationsLoader != null)
                return m_documentManager.annotationsLoader.IsSearchStarted;

            return false;
        }

        /// <summary>
        /// Change the search operation status
        /// </summary>
        internal void RestrictSearchProcess(bool stopSearchProgress)
        {
            if (m_documentManager != null && m_documentManager.annotationsLoader != null)
                m_documentManager.annotationsLoader.IsSearchStarted = stopSearchProgress;
        }

        /// <summary>
        /// Assign the Text info manager object to the page
        /// </summary>
        internal void AssignTextInfoManager(TextInfoManager textInfoManager)
        {
            m_textInfoManager = textInfoManager;
        }

        /// <summary>
        /// Assign the PdfViewer document manager object to the page
        /// </summary>
        internal void AssignDocumentManager(PdfDocumentManager documentManager)
        {
            if (documentManager != null)
            {
                this.m_documentManager = documentManager;
                m_pageContentManager = documentManager.PageContentManager;
            }
        }

        /// <summary>
        /// Renders the page in one of two modes chosen by the viewport manager, then finishes it:
        /// marks it rendered, adds link annotations, creates the annotation container, raises
        /// ContentRendered and starts text extraction. It is async void, so callers cannot await
        /// it.
        /// </summary>
        internal async void RenderContent()
        {
            if (m_viewportManager == null)
                return;

            // The image covers the whole layout size of this view, placed at its origin.
            Rect controlBounds = AbsoluteLayout.GetLayoutBounds(this);

            double requiredZoomFactor;

            // Viewport mode: a zoom-1 image of the full page is added as the base, and
            // RenderViewportRegion adds an image of the visible area rendered at the current zoom.
            if (m_viewportManager.IsViewportRenderingRequired(this.PageNumber - 1))
            {
                this.IsViewportRenderingRequired = true;

                // Started first and not awaited, so this method carries on while the region
                // renders; the region image is inserted through the dispatcher at m_numberOfParts
                // + 1, after the base image once that is in place.
                this.RenderViewportRegion();

                BusyIndicator?.CanShowBusy(false);

                // The base image in this mode is rendered at zoom 1; the current zoom is used only
                // by the region image.
                requiredZoomFactor = 1;

                PdfPageContentView? image = this.GetContentView(new Rect(Point.Zero, controlBounds.Size), requiredZoomFactor);
                if (image != null)
                {
                    this.m_currentRenderedZoomfactor = requiredZoomFactor;
                    // Incremented before inserting: with only the busy indicator present, the
                    // first image goes to index 1.
                    this.m_numberOfParts++;

                    this.Children.Insert(this.m_numberOfParts, image);
                }
            }
            else
            {
                if (m_viewportManager == null)
                    return;

                requiredZoomFactor = m_viewportManager.ZoomFactor;
                // Zoomed-out views still render at zoom 1. Example: zoom 0.5 renders at 1, zoom
                // 2.5 at 2.5.
                requiredZoomFactor = Math.Max(1, requiredZoomFactor);

                PdfPageContentView? image = await this.GetContentViewAsync(new Rect(Point.Zero, controlBounds.Size), requiredZoomFactor);
                if (image != null)
                {
                    this.m_currentRenderedZoomfactor = requiredZoomFactor;
                    this.m_numberOfParts++;
                    // The render was awaited, so the page may have been cleared meanwhile.
                    // Example: with the busy indicator alone, Count is 1 and parts becomes 1, so
                    // the image goes to index 1; after Unload cleared Children, Count is 0 and the
                    // image's source is disposed instead.
                    if (this.Children.Count >= this.m_numberOfParts)
                        this.Children.Insert(this.m_numberOfParts, image);
                    else
                        image.DisposeSource();
                }
                // In this branch the busy indicator is hidden only after the awaited render has
                // completed.
                BusyIndicator?.CanShowBusy(false);
            }

            IsContentRendered = true;

            // Link views are added before the container is created, so on the first render the
            // container comes after them in Children.
            if (annotationsLoader != null)
                annotationsLoader.RenderLinkAnnotations(this);

            // The container is created only when none exists; later renders reuse it.
            InitializeAnnotationContainer();

            ContentRendered?.Invoke(this, EventArgs.Empty);
            // Runs on every render; when text selection is enabled it starts text extraction for
            // this page and subscribes to selection changes.
            SetTextInfoManager();
        }

        /// <summary>
        /// Builds the container once, when a loader with settings is present. It wires the zoom
        /// events and the ten container events, adds the container as a child, applies the current
        /// annotation mode and then flushes queued form widgets and annotations.
        /// </summary>
        private void InitializeAnnotationContainer()
        {
            if (annotationContainer == null && annotationsLoader != null && annotationsLoader.Settings != null)
            {
                annotationContainer = new AnnotationContainerExt(this.PageNumber, annotationsLoader.Settings);

                // Zoom handlers are attached here, so a page whose container was never created
                // does not react to zoom events.
                if (m_viewportManager != null)
                {
                    annotationContainer.AssignViewportManager(m_viewportManager);

                    m_viewportManager.ZoomStarted += OnZoomStarted;
                    m_viewportManager.ZoomEnded += OnZoomEnded;
                    m_viewportManager.ZoomChanged += OnZoomChanged;
                }

                annotationContainer.AnnotationViewAdded += AnnotationContainer_AnnotationAdded;
                annotationContainer.AnnotationViewSelected += AnnotationContainer_AnnotationSelected;
                annotationContainer.AnnotationViewDeselected += AnnotationContainer_AnnotationDeselected;
                annotationContainer.AnnotationViewEdited += AnnotationContainer_AnnotationEdited;
                annotationContainer.InkErased += AnnotationContainer_InkErased;
                annotationContainer.AnnotationDragBegan += AnnotationContainer_AnnotationDragBegan;
                annotationContainer.AnnotationDragEnded += AnnotationContainer_AnnotationDragEnded;
                annotationContainer.Tapped += AnnotationContainer_Tapped;
                annotationContainer.Touched += AnnotationContainer_Touched;
                annotationContainer.OnTapToAddSignature += AnnotationContainer_OnTapToAddSignature;

                // On the first render this places the container after the page images and link
                // views in Children.
                this.Children.Add(annotationContainer);

                // In ink mode the container also receives the first unconfirmed ink on this page,
                // or null when there is none.
                if (annotationsLoader.AnnotationMode != AnnotationMode.Ink)
                {
                    annotationContainer.SetAnnotationMode(annotationsLoader.AnnotationMode);
                }
                else
                {
                    var firstInk = annotationsLoader.UnconfirmedInks?.Where(ink => ink.PageNumber == this.PageNumber).FirstOrDefault();
                    annotationContainer.SetAnnotationMode(annotationsLoader.AnnotationMode, firstInk);
                }

                // Widgets are added before annotations.
                AddPendingFormWidgets();
                AddPendingAnnotations();
            }
        }

        /// <summary>
        /// Adds each queued widget to the container, then empties the queue so nothing is added
        /// twice.
        /// </summary>
        private void AddPendingFormWidgets()
        {
            if (pendingFieldWidgets?.Count > 0)
            {
                foreach (var fieldWidget in pendingFieldWidgets)
                {
                    annotationContainer?.AddFormWidget(fieldWidget);
                }
                pendingFieldWidgets.Clear();
            }
        }

        /// <summary>
        /// Adds each queued annotation to the container, then empties the queue.
        /// </summary>
        private void AddPendingAnnotations()
        {
            if (pendingAnnotations?.Count > 0)
            {
                foreach (var annotation in pendingAnnotations)
                {
                    annotationContainer?.AddAnnotation(annotation);
                }
                pendingAnnotations.Clear();
            }
        }

        /// <summary>
        /// Converts the tap from view units to page points by dividing by the zoom and page size
        /// constants. Example: zoom 2 and multiplier 1.5 map a tap at (300, 150) to (100, 50).
        /// </summary>
        private void AnnotationContainer_OnTapToAddSignature(object? sender, Syncfusion.Maui.Core.Internals.TapEventArgs e)
        {
            float x = (float)(e.TapPoint.X / (AnnotationConstants.ZoomFactor * AnnotationConstants.PageSizeMultiplier));
            float y = (float)(e.TapPoint.Y / (AnnotationConstants.ZoomFactor * AnnotationConstants.PageSizeMultiplier));
            Syncfusion.Drawing.PointF point = new Syncfusion.Drawing.PointF(x, y);

            annotationsLoader?.OnTapToAddSignature(PageNumber, point);
        }

        /// <summary>
        /// Raises ContentRendered again without rendering anything.
        /// </summary>
        internal void InvokeContentRendered()
        {
            ContentRendered?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Does nothing unless text selection is enabled. StoreTextAsync is started without being
        /// awaited.
        /// </summary>
        internal void SetTextInfoManager()
        {
            if (m_textInfoManager?.EnableTextSelection != true)
                return;

            this.m_textInfoManager.StoreTextAsync(this.PageNumber);
            this.m_textInfoManager.SelectionInfoChanged += OnTextSelectionInfoChanged;
        }

        /// <summary>
        /// Touches that reach the annotation container are handled as touches on the page.
        /// </summary>
        private void AnnotationContainer_Touched(object? sender, Syncfusion.Maui.Core.Internals.PointerEventArgs e)
        {
            OnTouch(e);
        }


        /// <summary>
        /// Taps on the container run the page's own OnTap.
        /// </summary>
        private void AnnotationContainer_Tapped(object? sender, Syncfusion.Maui.Core.Internals.TapEventArgs e)
        {
            this.OnTap(e);
        }

        /// <summary>
        /// Notifies the loader of the tap and, when no annotation mode is active, passes the first
        /// LinkView whose bounds contain the tap point to the loader. Returns true when a link was
        /// handled, otherwise false.
        /// </summary>
        internal bool OnTapped(Syncfusion.Maui.Core.Internals.TapEventArgs e)
        {
            this.annotationsLoader?.OnPageTapped(this);

            if (this.annotationsLoader != null && this.annotationsLoader.AnnotationMode == AnnotationMode.None)
            {
                Point scaledPoint = e.TapPoint;

                var childrens = this.Children.Where(child => (child is LinkView linkView) && linkView.Bounds.Contains(scaledPoint));

                List<LinkView>? views = new List<LinkView>();

                foreach (var view in childrens)
                {
                    if (view is LinkView linkView)
                        views.Add(linkView);
                }

                if (views != null && views.Count() > 0)
                {
                    var linkView = views.FirstOrDefault();

                    if (linkView != null)
                    {
                        this.annotationsLoader.OnLinkTapped(linkView);
                        return true;
                    }
                }
            }
            
            return false;
        }

        internal void OnFormFieldTapped(Widget fieldItem)
        {
            annotationsLoader?.OnFormFieldTapped(fieldItem);
        }

        /// <summary>
        /// Hidden annotations are ignored. The model is marked unselected, a sticky note also loses
        /// focus, and the loader is told.
        /// </summary>
        private void AnnotationContainer_AnnotationDeselected(object? sender, Syncfusion.Maui.Core.Annotations.AnnotationViewEventArgs e)
        {
            if (e != null && e.AnnotationView is IAnnotationView annotationView && !annotationView.Annotation.Hidden)
            {
                annotationView.Annotation.IsSelected = false;

                if (annotationView.Annotation is StickyNoteAnnotation stickyNoteAnnotation)
                    stickyNoteAnnotation.Unfocus();

                AnnotationEventArgs args = new(annotationView.Annotation);
                annotationsLoader?.OnAnnotationDeselected(args);
            }
        }

        /// <summary>
        /// ErasedInkViews and NewValue are paired by position; the index advances for every view,
        /// even one that is not an ink annotation, so later pairs stay aligned. Example: the third
        /// erased view takes NewValue[2].
        /// </summary>
        private void AnnotationContainer_InkErased(object? sender, Syncfusion.Maui.Core.Annotations.InkErasedEventArgs e)
        {
            int index = 0;

            foreach (Syncfusion.Maui.Core.Annotations.InkDrawableView inkView in e.ErasedInkViews)
            {
                if (inkView is IAnnotationView annotationView && annotationView.Annotation is InkAnnotation inkAnnotation)
                {
                    inkAnnotation.PointsCollection = e.NewValue[index];
                }
                index++;
            }

            // The loader is notified after the point collections have been updated.
            annotationsLoader?.OnInkErased(e);
        }

        /// <summary>
        /// Turns the old and new view rectangles of an edited annotation into page coordinates and
        /// writes them to the model. Nothing happens without the document manager, which supplies
        /// the multiplier.
        /// </summary>
        private void AnnotationContainer_AnnotationEdited(object? sender, Syncfusion.Maui.Core.Annotations.AnnotationViewEditedEventArgs e)
        {
            if (m_documentManager == null)
                return;

            float pageSizeMultiplier = (float)m_documentManager.PageSizeMultiplier;
            double zoomFactor = AnnotationConstants.ZoomFactor;

            if (e.AnnotationView is IAnnotationView annotationView)
            {
                Rect oldValue = (Rect)e.OldValue;
                Rect newValue = (Rect)e.NewValue;

                // X and Y move back by the margin, width and height grow by twice it, then all are
                // divided by the multiplier. Example: margin 2 and multiplier 1.5 turn (32, 62,
                // 100, 40) into (20, 40, 69.33, 29.33).
                double totalMargin = CalculateTotalMargin(annotationView, pageSizeMultiplier);
                double oldX = (oldValue.X - totalMargin) / pageSizeMultiplier;
                double oldY = (oldValue.Y - totalMargin) / pageSizeMultiplier;
                double oldWidth = (oldValue.Width + totalMargin * 2) / pageSizeMultiplier;
                double oldHeight = (oldValue.Height + totalMargin * 2) / pageSizeMultiplier;

                oldValue = new Rect(oldX, oldY, oldWidth, oldHeight);

                // The old* variables are reused for the new rectangle from here on.
                oldX = (newValue.X - totalMargin) / pageSizeMultiplier;
                oldY = (newValue.Y - totalMargin) / pageSizeMultiplier;

                // Below zoom 1, and for stamps and sticky notes at any zoom, the new size converts
                // like the old one; other annotations at zoom 1 or more have their size divided by
                // the zoom first. Example: width 200 at zoom 2, margin 2, multiplier 1.5 gives
                // (100 + 4) / 1.5 = 69.33.
                if ((zoomFactor < 1) || (zoomFactor >= 1 && (annotationView.Annotation is StampAnnotation || annotationView.Annotation is StickyNoteAnnotation)))
                {
                    oldWidth = (newValue.Width + totalMargin * 2) / pageSizeMultiplier;
                    oldHeight = (newValue.Height + totalMargin * 2) / pageSizeMultiplier;
                }
                else
                {
                    oldWidth = (newValue.Width / zoomFactor + totalMargin * 2) / pageSizeMultiplier;
                    oldHeight = (newValue.Height / zoomFactor + totalMargin * 2) / pageSizeMultiplier;
                }

                newValue = new Rect(oldX, oldY, oldWidth, oldHeight);

                // Line annotations whose size changed, and polyline or polygon annotations, take
                // their points from the view; the others take newValue as bounds.
                UpdateAnnotationBounds(annotationView, oldValue, newValue, pageSizeMultiplier);
            }
        }

        /// <summary>
        /// Half the border width scaled by the factor, minus the selection border margin.
        /// Annotations other than shape and ink have no border here, so the result is minus the
        /// margin and subtracting it from X adds the margin.
        /// </summary>
        private double CalculateTotalMargin(IAnnotationView annotationView, float factor)
        {
            int margin = AnnotationConstants.SelectionBorderMargin;
            double borderWidth = 0;

            if (annotationView.Annotation is ShapeAnnotation shapeAnnotation)
                borderWidth = shapeAnnotation.BorderWidth;
            else if (annotationView.Annotation is InkAnnotation inkAnnotation)
                borderWidth = inkAnnotation.BorderWidth;

            return (borderWidth / 2 * factor) - margin;
        }

        private void UpdateAnnotationBounds(IAnnotationView annotationView, Rect oldBounds, Rect newBounds, float factor)
        {
            // A line is updated from the view's four LinePoints values, each divided by the
            // factor, only when its size changed; a pure move goes on to the later branches.
            if (annotationView.Annotation is LineAnnotation lineAnnotation && annotationView is Syncfusion.Maui.Core.Annotations.ShapeDrawableView shapeDrawableView && (oldBounds.Width != newBounds.Width || oldBounds.Height != newBounds.Height))
            {
                lineAnnotation.Points = new float[] { shapeDrawableView.LinePoints[0] / factor, shapeDrawableView.LinePoints[1] / factor, shapeDrawableView.LinePoints[2] / factor, shapeDrawableView.LinePoints[3] / factor };
            }
            else if (annotationView is Syncfusion.Maui.Core.Annotations.ShapeDrawableView shapeView && (annotationView.Annotation is PolylineAnnotation || annotationView.Annotation is PolygonAnnotation))
            {
                UpdatePolylineOrPolygonAnnotationBounds(annotationView, shapeView, factor);
            }
            else
            {
                UpdateOtherAnnotationBounds(annotationView, newBounds);
            }
        }

        /// <summary>
        /// Each view point is divided by the factor to give page points. Example: factor 1.5 maps
        /// (150, 75) to (100, 50). With no view points an empty list is assigned.
        /// </summary>
        private void UpdatePolylineOrPolygonAnnotationBounds(IAnnotationView annotationView, Syncfusion.Maui.Core.Annotations.ShapeDrawableView shapeDrawableView, float factor)
        {
            List<PointF> points = new List<PointF>();

            if (shapeDrawableView.PolylinePoints != null)
            {
                for (int i = 0; i < shapeDrawableView.PolylinePoints.Count; i++)
                {
                    points.Add(new PointF(shapeDrawableView.PolylinePoints[i].X / factor, shapeDrawableView.PolylinePoints[i].Y / factor));
                }
            }

            if (annotationView.Annotation is PolylineAnnotation polyline)
                polyline.Points = points;
            else if (annotationView.Annotation is PolygonAnnotation polygon)
                polygon.Points = points;
        }

        /// <summary>
        /// Only ink, shape, stamp, sticky note and free text annotations take the new bounds; any
        /// other type is left unchanged.
        /// </summary>
        private void UpdateOtherAnnotationBounds(IAnnotationView annotationView, Rect newBounds)
        {
            if (annotationView.Annotation is InkAnnotation inkAnnotation)
                inkAnnotation.Bounds = newBounds;
            else if (annotationView.Annotation is ShapeAnnotation shapeAnnotation)
                shapeAnnotation.Bounds = newBounds;
            else if (annotationView.Annotation is StampAnnotation stampAnnotation)
                stampAnnotation.Bounds = newBounds;
            else if (annotationView.Annotation is StickyNoteAnnotation stickyNoteAnnotation)
                stickyNoteAnnotation.Bounds = newBounds;
            else if (annotationView.Annotation is FreeTextAnnotation freeTextAnnotation)
                freeTextAnnotation.Bounds = newBounds;
        }

        /// <summary>
        /// Hidden or missing annotations are ignored; IsSelected is set before the loader is told.
        /// </summary>
        private void AnnotationContainer_AnnotationSelected(object? sender, Syncfusion.Maui.Core.Annotations.AnnotationViewEventArgs e)
        {
            if (e.AnnotationView is IAnnotationView annotationView && annotationView.Annotation != null && !annotationView.Annotation.Hidden)
            {
                AnnotationEventArgs args = new(annotationView.Annotation);
                annotationView.Annotation.IsSelected = true;
                annotationsLoader?.OnAnnotationSelected(args);
            }
        }

        /// <summary>
        /// Panning is switched back on when a drag ends.
        /// </summary>
        private void AnnotationContainer_AnnotationDragEnded(object? sender, Syncfusion.Maui.Core.Internals.PointerEventArgs e)
        {
            this.annotationsLoader?.RequestPanModeChange(true, e.PointerDeviceType);
        }

        /// <summary>
        /// Panning is switched off while an annotation is dragged; in ink mode the open ink session
        /// on this page is ended first.
        /// </summary>
        private void AnnotationContainer_AnnotationDragBegan(object? sender, Syncfusion.Maui.Core.Internals.PointerEventArgs e)
        {
            if (annotationsLoader != null)
            {
                if (annotationsLoader.AnnotationMode == AnnotationMode.Ink)
                    annotationsLoader.EndInkSession(this.PageNumber);

                annotationsLoader.RequestPanModeChange(false, e.PointerDeviceType);
            }
        }

        /// <summary>
        /// Without a container there is no view to refresh, so SetMarkAnnotationViewDirty(false) is
        /// called on the annotation instead.
        /// </summary>
        internal void UpdateAnnotationView(Annotation annotation, string propertyToUpdate)
        {
            annotationContainer?.UpdateAnnotationView(annotation, propertyToUpdate);

            if (annotationContainer == null)
            {
                annotation?.SetMarkAnnotationViewDirty(false);
            }
        }

        internal void ResetInkCanvas()
        {
            annotationContainer?.ResetInkCanvas();
        }


        /// <summary>
        /// Stamps this page's number on the new annotation before the loader is told about it.
        /// </summary>
        private void AnnotationContainer_AnnotationAdded(object? sender, Syncfusion.Maui.Core.Annotations.AnnotationViewEventArgs e)
        {
            if (e.AnnotationView is IAnnotationView annotationView)
            {
                annotationView.Annotation.PageNumber = this.PageNumber;
                annotationsLoader?.OnAnnotationAdded(annotationView.Annotation);
            }
        }

        /// <summary>
        /// Refresh the page content based on the viewport and zoom factor.
        /// </summary>
        internal void RefreshContent()
        {
            if (m_viewportManager == null)
                return;

            if (m_viewportManager.IsViewportRenderingRequired(this.PageNumber - 1))
            {
                RefreshViewportContent();
            }
            else
            {
                RefreshFullPageContent();
            }
        }

        /// <summary>
        /// Clearing the stored bounds makes the next RenderViewportRegion render even when the
        /// region is unchanged; nothing is rendered here.
        /// </summary>
        private void RefreshViewportContent()
        {
            if (!this.m_currentViewportBounds.IsEmpty)
                this.m_currentViewportBounds = Rect.Zero;

            this.IsViewportRenderingRequired = true;
        }


        /// <summary>
        /// Leaves viewport mode: removes the region image, then re-renders the full page into the
        /// existing image at index m_numberOfParts when the required zoom differs from the rendered
        /// one.
        /// </summary>
        private void RefreshFullPageContent()
        {
            PdfPageContentView? image;

            if (m_pageContentManager == null || m_viewportManager == null)
                return;

            this.IsViewportRenderingRequired = false;

            // The region image is removed even when the zoom has not changed.
            DispatcherUtils.Dispatch(this, () => RemoveImage(this.CurrentViewportContent));


            // Zoom is clamped to at least 1, as in RenderContent.
            double requiredZoomFactor = Math.Max(1, m_viewportManager.ZoomFactor);

            // Example: zoom 0.8 after an earlier render at 1 gives 1, equal to the rendered zoom,
            // so nothing is rendered.
            if (requiredZoomFactor == this.m_currentRenderedZoomfactor)
                return;

            Rect controlBounds = AbsoluteLayout.GetLayoutBounds(this);

            Stream? pageStream = this.m_pageContentManager.GetPage(this.PageNumber - 1, controlBounds.Size, requiredZoomFactor);

            // The image is reused only if the child at the current part index is a page image;
            // otherwise nothing is updated and the rendered zoom keeps its old value.
            if (pageStream != null && this.Children.Count > this.m_numberOfParts && this.Children[this.m_numberOfParts] is PdfPageContentView)
            {
                image = (PdfPageContentView)this.Children[this.m_numberOfParts];
            }
            else
                image = null;

            if (pageStream != null && image != null)
            {
                this.m_currentRenderedZoomfactor = requiredZoomFactor;
                // The layout bounds are reset to the view's current size together with the new
                // source.
                AbsoluteLayout.SetLayoutBounds(image, new Rect(Point.Zero, controlBounds.Size));
                DispatcherUtils.Dispatch(this, () => image.SetSource(pageStream));
            }
        }

        /// <summary>
        /// Renders the visible part of this page at the current zoom and replaces the previous
        /// region image. It returns when the viewport manager has no region for this page or the
        /// region matches the last one rendered.
        /// </summary>
        internal async void RenderViewportRegion()
        {
            if (m_viewportManager == null || m_viewportManager.CurrentViewportInfo == null || !m_viewportManager.CurrentViewportInfo.ContainsKey(this.PageNumber - 1))
                return;

            Rect viewportRegion = m_viewportManager.CurrentViewportInfo[this.PageNumber - 1];

            if (this.m_currentViewportBounds != viewportRegion)
                this.m_currentViewportBounds = viewportRegion;
            else
                return;

            // X is reduced by half the difference between the widest page and this page's width.
            // Example: max width 800 and page width 600 give 100, so X 250 becomes 150.
            double xToReduce = 0;

            if (m_documentManager != null && m_viewportManager.PagesBoundsInfo != null && m_viewportManager.PagesBoundsInfo.ContainsKey(this.PageNumber - 1))
                xToReduce = (this.m_documentManager.MaxPageWidth - m_viewportManager.PagesBoundsInfo[this.PageNumber - 1].Width) / 2;

            viewportRegion.X -= xToReduce;

            // The shifted region becomes both the render region and the image's layout bounds.
            PdfPageContentView? contentView = await this.GetContentWithRegionAsync(viewportRegion, m_viewportManager.ZoomFactor, true);

            // Child changes go through DispatcherUtils.Dispatch: the old region image is removed
            // before the new one is inserted at m_numberOfParts + 1, and the insert is skipped
            // when that index exceeds the child count.
            DispatcherUtils.Dispatch(this, () =>
            {
                RemoveImage(this.CurrentViewportContent);
                if (contentView != null && (this.m_numberOfParts + 1) >= 0 && !((this.m_numberOfParts + 1) > this.Children.Count))
                    this.Children.Insert(this.m_numberOfParts + 1, contentView);

                // Set even when rendering produced null, in which case the property holds no
                // image.
                this.CurrentViewportContent = contentView;
            });
        }

        /// <summary>
        /// Only the reference is cleared; InitializeAnnotationContainer creates a new container on
        /// the next RenderContent.
        /// </summary>
        internal void ClearAnnotationContainerInstance()
        {
            if (annotationContainer != null)
                annotationContainer = null;
        }

        /// <summary>
        /// Removes rendered images, the region image, annotation views, links and selection
        /// bubbles, and cancels pending renders; the busy indicator, search highlights, pending
        /// queues and the container reference stay.
        /// </summary>
        internal void RemoveContent()
        {
            this.IsViewportRenderingRequired = false;
            this.m_currentViewportBounds = Rect.Zero;

            // The loop walks from the last image index down to 1, so removals do not shift indexes
            // not yet visited and the busy indicator at 0 is not touched by it.
            if (this.Children.Count > this.m_numberOfParts)
            {
                DispatcherUtils.Dispatch(this, () =>
                {
                    for (int i = this.m_numberOfParts; i >= 1; i--)
                    {
                        if (this.Children[i] is PdfPageContentView image)
                        {
                            RemoveImage(image);
                        }
                    }
                    // The rendered zoom is reset inside the dispatched action, together with the
                    // image removal.
                    this.m_currentRenderedZoomfactor = -1;
                });
                this.m_numberOfParts = 0;
            }

            // Cancelling the shared token stops renders still running;
            // RestorePageRenderingCancellation replaces it before the next request.
            this.m_pageRenderingCancellation?.Cancel();

            DispatcherUtils.Dispatch(this, () =>
            {
                RemoveImage(this.CurrentViewportContent);

                // Stamp views release their children and text box widgets are disposed before the
                // container is emptied and detached from this page; the container object itself is
                // kept.
                if (annotationContainer != null && this.Children.Contains(annotationContainer))
                {
                    if (annotationContainer.Children.Count > 0)
                    {
                        for (int i = 0; i < annotationContainer.Children.Count; i++)
                        {
                            var child = annotationContainer.Children[i];

                            if (child is StampAnnotationView)
                            {
                                StampAnnotationView stampView = (StampAnnotationView)child;
                                stampView.RemoveChildren();
                            }
                            else if (child is TextBoxWidgetView)
                            {
                                TextBoxWidgetView textBoxView = (TextBoxWidgetView)child;
                                textBoxView.Dispose();
                            }
                        }

                        annotationContainer.Children.Clear();
                    }
                    this.Children.Remove(annotationContainer);
                }
            });

            // Link views and selection bubbles are removed last.
            this.RemoveLinkAnnotations();
            this.RemoveSelectionEnds();
        }

        /// <summary>
        /// Walks backwards from the last child to index 1 so removing a link does not skip the next
        /// one; index 0 is left out.
        /// </summary>
        private void RemoveLinkAnnotations()
        {
            if (this.Children.Count > 0)
            {
                DispatcherUtils.Dispatch(this, () =>
                {
                    for (int i = this.Children.Count - 1; i >= 1; i--)
                    {
                        if (this.Children[i] is LinkView link)
                        {
                            this.Children.Remove(link);
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Full teardown in an order that matters: RemoveContent still uses the container and
        /// managers, ClearAllTraces still uses the text info manager, and the zoom events are
        /// unsubscribed before the viewport manager reference is dropped.
        /// </summary>
        internal void Unload()
        {
            this.RemoveContent();
            // Disposed after RemoveContent has cancelled it; the null makes the next request
            // create a fresh source.
            this.m_pageRenderingCancellation?.Dispose();
            this.m_pageRenderingCancellation = null;
            this.RemoveBusyIndicator();
            this.ClearAllTraces();
            this.ClearPendingItems();
            // Clears whatever children remain after the steps above.
            this.Children.Clear();
            this.UnsubscribeAnnotationContainerEvents();
            this.UnsubscribeViewportManagerEvents();
            this.UnsubscribeTextInfoManagerEvents();
            m_viewportManager = null;
            m_documentManager = null;
            UnsubscribeAnnotationsLoaderEvents();
        }

        private void UnsubscribeAnnotationsLoaderEvents()
        {
            if (this.annotationsLoader != null)
            {
                this.annotationsLoader.PropertyChanged -= this.AnnotationsLoader_PropertyChanged;
                this.annotationsLoader = null;
            }
        }

        /// <summary>
        /// Removes and detaches the busy indicator; afterwards StartShowBusy does nothing.
        /// </summary>
        private void RemoveBusyIndicator()
        {
            if (this.BusyIndicator != null)
            {
                this.Children.Remove(this.BusyIndicator);
                this.BusyIndicator.Handler = null;
                this.BusyIndicator = null;
            }
        }

        /// <summary>
        /// Removes search highlights, text selection state and the context menu, and marks the
        /// content as not rendered.
        /// </summary>
        private void ClearAllTraces()
        {
            this.ClearSearchRectangles();
            this.ClearTextSelectionTraces();
            this.ClearContextMenu();
            this.IsContentRendered = false;
        }

        /// <summary>
        /// Drops queued annotations and widgets so they are not added to a later container.
        /// </summary>
        private void ClearPendingItems()
        {
            pendingAnnotations?.Clear();
            pendingFieldWidgets?.Clear();
        }

        /// <summary>
        /// Detaches the selection handler and drops the manager, so this page no longer reacts to
        /// selection changes.
        /// </summary>
        private void UnsubscribeTextInfoManagerEvents()
        {
            if (this.m_textInfoManager != null)
            {
                this.m_textInfoManager.SelectionInfoChanged -= this.OnTextSelectionInfoChanged;
                this.m_textInfoManager = null;
            }
        }

        /// <summary>
        /// Detaches the three zoom handlers; the manager reference itself is cleared by the caller.
        /// </summary>
        private void UnsubscribeViewportManagerEvents()
        {
            if (m_viewportManager != null)
            {
                m_viewportManager.ZoomStarted -= this.OnZoomStarted;
                m_viewportManager.ZoomEnded -= this.OnZoomEnded;
                m_viewportManager.ZoomChanged -= this.OnZoomChanged;
            }
        }

        /// <summary>
        /// Disposes the text box, combo box, check box, radio button and button widget views,
        /// empties the container, detaches the ten handlers added in InitializeAnnotationContainer,
        /// disconnects its platform handler and drops the reference.
        /// </summary>
        private void UnsubscribeAnnotationContainerEvents()
        {
            if (this.annotationContainer != null)
            {
                for (int i = 0; i < annotationContainer.Children.Count; i++)
                {
                    if (annotationContainer.Children[i] != null && annotationContainer.Children[i] is TextBoxWidgetView textBox)
                    {
                        textBox.Dispose();
                    }
                    else if (annotationContainer.Children[i] is ComboBoxWidgetView comboBoxWidgetView)
                    {
                        comboBoxWidgetView.Dispose();
                    }
                    else if (annotationContainer.Children[i] is CheckboxWidgetView checkBoxWidgetView)
                    {
                        checkBoxWidgetView.Dispose();
                    }
                    else if (annotationContainer.Children[i] is RadioButtonWidgetView radioButtonWidgetView)
                    {
                        radioButtonWidgetView.Dispose();
                    }
                    else if (annotationContainer.Children[i] is ButtonItemView buttonItemView)
                    {
                        buttonItemView.Dispose();
                    }
                }
                annotationContainer.Children.Clear();

                this.annotationContainer.AnnotationViewAdded -= this.AnnotationContainer_AnnotationAdded;
                this.annotationContainer.AnnotationViewSelected -= this.AnnotationContainer_AnnotationSelected;
                this.annotationContainer.AnnotationViewDeselected -= this.AnnotationContainer_AnnotationDeselected;
                this.annotationContainer.AnnotationViewEdited -= this.AnnotationContainer_AnnotationEdited;
                this.annotationContainer.InkErased -= AnnotationContainer_InkErased;
                this.annotationContainer.AnnotationDragBegan -= this.AnnotationContainer_AnnotationDragBegan;
                this.annotationContainer.AnnotationDragEnded -= this.AnnotationContainer_AnnotationDragEnded;
                this.annotationContainer.Tapped -= this.AnnotationContainer_Tapped;
                this.annotationContainer.Touched -= this.AnnotationContainer_Touched;
                this.annotationContainer.OnTapToAddSignature -= this.AnnotationContainer_OnTapToAddSignature;

                this.annotationContainer.Handler = null;
                this.annotationContainer = null;
            }
        }

        /// <summary>
        /// Lighter than Unload: removes content, the busy indicator and the viewport, text info and
        /// loader subscriptions, but keeps the document manager, the container and its event
        /// handlers, pending items, search highlights and the token source.
        /// </summary>
        internal void UnloadForCurrentPage()
        {
            this.RemoveContent();

            if (this.BusyIndicator != null)
            {
                this.Children.Remove(this.BusyIndicator);
                this.BusyIndicator.Handler = null;
                this.BusyIndicator = null;
            }

            if (this.m_viewportManager != null)
            {
                this.m_viewportManager.ZoomStarted -= this.OnZoomStarted;
                this.m_viewportManager.ZoomEnded -= this.OnZoomEnded;
                this.m_viewportManager.ZoomChanged -= this.OnZoomChanged;
                m_viewportManager = null;
            }

            if (this.m_textInfoManager != null)
            {
                this.m_textInfoManager.SelectionInfoChanged -= this.OnTextSelectionInfoChanged;
                this.m_textInfoManager = null;
            }

            if (this.annotationsLoader != null)
            {
                this.annotationsLoader.PropertyChanged -= this.AnnotationsLoader_PropertyChanged;
                this.annotationsLoader = null;
            }
        }

        /// <summary>
        /// Add the highlight rectangle.
        /// </summary>
        internal void AddSearchHighlights(List<Rect> matches, Color highlightColor)
        {
            if (matches == null || matches.Count == 0 || (this.m_searchRectangles != null && this.m_searchRectangles.Count > 0))
                return;

            this.m_searchRectangles = new List<Microsoft.Maui.Controls.Shapes.Rectangle>();

            for (int i = 0; i < matches.Count; i++)
            {
                Microsoft.Maui.Controls.Shapes.Rectangle rectang = new()
                {
                    BackgroundColor = highlightColor
                };

                Microsoft.Maui.Controls.Shapes.Rectangle highlight = rectang;
                AbsoluteLayout.SetLayoutBounds(highlight, matches[i]);
                this.Children.Add(highlight);
                m_searchRectangles.Add(highlight);
            }
        }

        /// <summary>
        /// Clear the highlight rectangles.
        /// </summary>
        internal void ClearSearchRectangles()
        {
            // Removes each highlight from the page and sets the list to null, which lets
            // AddSearchHighlights add new ones.
            if (m_searchRectangles == null)
                return;

            for (int i = 0; i < m_searchRectangles.Count; i++)
            {
                this.Children.Remove(m_searchRectangles[i]);
            }

            this.m_searchRectangles?.Clear();
            this.m_searchRectangles = null;
        }

        /// <summary>
        /// Adds the text selection highlights.
        /// </summary>
        /// <param name="selectionRectangles">Collection of selected text bounds in pixels.</param>
        internal void AddSelectionHighlights(List<Rect> selectionRectangles)
        {
            if (selectionRectangles == null || selectionRectangles.Count == 0 || (this.m_selectionRectangles != null && this.m_selectionRectangles.Count > 0))
                return;

            this.m_selectionRectangles = new List<Microsoft.Maui.Controls.Shapes.Rectangle>();

            for (int i = 0; i < selectionRectangles.Count; i++)
            {
                if (selectionRectangles[i].IsEmpty)
                    return;

                Microsoft.Maui.Controls.Shapes.Rectangle rectang = new()
                {
                    BackgroundColor = this.m_textInfoManager?.Settings?.HighlightColor
                };

                Microsoft.Maui.Controls.Shapes.Rectangle highlight = rectang;

                AbsoluteLayout.SetLayoutBounds(highlight, selectionRectangles[i]);
                this.Children.Add(highlight);
                m_selectionRectangles.Add(highlight);
            }
        }

        /// <summary>
        /// Clears the text selection highlights.
        /// </summary>
        internal void ClearSelectionRectangles()
        {
            if (m_selectionRectangles == null)
                return;

            foreach (var selectionHighlights in this.m_selectionRectangles)
            {
                this.Children.Remove(selectionHighlights);
            }
            m_selectionRectangles.Clear();
            m_selectionRectangles = null;
        }

        /// <summary>
        /// Sets the Fill of the rectangle at matchIndex; an index at or past the count is ignored,
        /// and the index must not be negative.
        /// </summary>
        internal void ChangeMatchColor(int matchIndex, Color highlightColor)
        {
            if (this.m_searchRectangles != null && this.m_searchRectangles.Count > matchIndex)
            {
                Microsoft.Maui.Controls.Shapes.Rectangle highlight = this.m_searchRectangles[matchIndex];
                highlight.Fill = highlightColor;
            }
        }

        #region Gesture Listeners
        /// <summary>
        /// The annotation container handles the long press first, then text selection starts a word
        /// selection.
        /// </summary>
        public void OnLongPress(Syncfusion.Maui.Core.Internals.LongPressEventArgs e)
        {
            this.HandleAnnotationContainerLongPress(e);
            this.HandleTextSelectionLongPress(e);
        }

        /// <summary>
        /// A long press outside the selected annotation view, or with none selected, counts as a
        /// page tap for the loader.
        /// </summary>
        private void HandleAnnotationContainerLongPress(Syncfusion.Maui.Core.Internals.LongPressEventArgs e)
        {
            if (annotationContainer != null)
            {
                if (annotationsLoader != null && ((annotationContainer.SelectedAnnotationView is IAnnotationView annotationView && annotationView is VisualElement contentView && !contentView.Bounds.Contains(e.TouchPoint)) || annotationContainer.SelectedAnnotationView == null))
                {
                    this.annotationsLoader.OnPageTapped(this);
                }
            }
        }

        private Point longPressedPoint = Point.Zero;
        /// <summary>
        /// Skips selection when text selection is off or an annotation mode is active, records the
        /// point, clears any earlier selection and selects the word under it.
        /// </summary>
        private void HandleTextSelectionLongPress(Syncfusion.Maui.Core.Internals.LongPressEventArgs e)
        {
            if (m_documentManager != null && m_textInfoManager != null)
            {
                if (!m_textInfoManager.EnableTextSelection || (annotationsLoader != null && annotationsLoader.AnnotationMode != AnnotationMode.None))
                    return;
            }

            this.longPressedPoint = e.TouchPoint;

            if (this.m_textInfoManager == null)
                return;

            this.ClearTextSelectionTraces();
            this.InitiateSelectText(longPressedPoint, true);
        }



        /// <summary>
        /// Opens a link that has a Uri or a destination page above 0 when no annotation mode is
        /// active, resumes scrolling when allowed, and otherwise clears the text selection, context
        /// menu and highlights. A tap on the context menu or during a zoom keeps the selection.
        /// </summary>
        public void OnTap(Syncfusion.Maui.Core.Internals.TapEventArgs eventArgs)
        {
            double zoomFactor = AnnotationConstants.ZoomFactor;
            Microsoft.Maui.Graphics.Point tapPoint = eventArgs.TapPoint;
            var children = this.Children.Where(child => child is LinkView linkView && linkView.Bounds.Contains(tapPoint) && (linkView.Uri != null || linkView.DestinationPageNumber > 0));


            if (children != null && children.Count() > 0 && annotationsLoader != null && annotationsLoader.AnnotationMode == AnnotationMode.None)
            {
                var linkView = children.First();

                if (linkView != null && linkView is LinkView linkView1)
                    annotationsLoader?.OnLinkTapped(linkView1);
            }

            if (this.ShouldResumeScroll())
                m_viewportManager?.RequestToResumeScroll();

            // && binds before ||, so this returns for a tap inside the menu's grid, or whenever a
            // zoom has started.
            if (this.TextSelectionContextMenu?.Content is Grid grid && grid.Bounds.Contains(tapPoint) || this.IsZoomStarted)
                return;

            this.ClearTextSelectionTraces();
            this.ClearContextMenu();
            this.ClearSelectionRectangles();
        }

        /// <summary>
        /// Routes raw pointer events to text selection. It returns when selection is disabled, the
        /// touch is inside the context menu, a zoom is in progress, no text info manager or loader
        /// is present, or a mode other than None, Highlight, Underline, StrikeOut or Squiggly is
        /// active.
        /// </summary>
        public void OnTouch(Syncfusion.Maui.Core.Internals.PointerEventArgs e)
        {
            double zoomFactor = AnnotationConstants.ZoomFactor;

            if (this.m_textInfoManager?.EnableTextSelection == false)
                return;

            Point touchPoint = e.TouchPoint;

            if (this.contextMenuBounds.Contains(touchPoint) || this.IsZoomStarted)
                return;

            if (this.m_textInfoManager == null)
                return;

            if (annotationsLoader == null || (this.annotationsLoader.AnnotationMode != AnnotationMode.None && this.annotationsLoader.AnnotationMode != AnnotationMode.Squiggly && this.annotationsLoader.AnnotationMode != AnnotationMode.StrikeOut && this.annotationsLoader.AnnotationMode != AnnotationMode.Underline && this.annotationsLoader.AnnotationMode != AnnotationMode.Highlight))
                return;

            this.HandleReleasedAction(e);
            this.HandlePressAndMoveAction(e, touchPoint);
        }

        /// <summary>
        /// On release the press and bubble flags are cleared, the selection change is reported if
        /// this page holds the selection, and scrolling resumes.
        /// </summary>
        private void HandleReleasedAction(Syncfusion.Maui.Core.Internals.PointerEventArgs e)
        {
            if (e.Action == Syncfusion.Maui.Core.Internals.PointerActions.Released)
            {
                this.PointerPressedPosition = null;
                this.IsSelectionStartBubblePressed = false;
                this.IsSelectionEndBubblePressed = false;

                if (this.m_textInfoManager != null && this.m_textInfoManager.CurrentSelectionPageNumber == this.PageNumber)
                    this.m_textInfoManager.InformSelectionChanged();

                m_viewportManager?.RequestToResumeScroll();
            }
        }

        /// <summary>
        /// Stylus input, and any input in text markup mode, selects text directly. Finger touch
        /// only changes the selection while bubbles are shown and one of them is pressed; other
        /// pointer types reach selection only in text markup mode.
        /// </summary>
        private void HandlePressAndMoveAction(Syncfusion.Maui.Core.Internals.PointerEventArgs e, Point touchPoint)
        {
            if (e.PointerDeviceType == Syncfusion.Maui.Core.Internals.PointerDeviceType.Touch && e.Action == Syncfusion.Maui.Core.Internals.PointerActions.Pressed)
                this.CheckBubblesPressed(touchPoint);

            if (e.PointerDeviceType == Syncfusion.Maui.Core.Internals.PointerDeviceType.Stylus || (annotationsLoader != null && annotationsLoader.IsTextMarkupAnnotationMode))
            {
                this.HandleTextSelection(e.Action, touchPoint);
            }
            else if (this.SelectionEndHelper != null && this.SelectionEndHelper.IsSelectionBubblesAdded && (this.IsSelectionStartBubblePressed || this.IsSelectionEndBubblePressed) && e.PointerDeviceType == Syncfusion.Maui.Core.Internals.PointerDeviceType.Touch)
            {
                this.HandleTextSelection(e.Action, touchPoint);
            }
        }

        /// <summary>
        /// IsPathSelected with false tests the start bubble and with true the end bubble.
        /// </summary>
        private void CheckBubblesPressed(Point point)
        {
            if (this.SelectionEndHelper != null)
            {
                this.IsSelectionStartBubblePressed = this.SelectionEndHelper.IsPathSelected(point, false);
                this.IsSelectionEndBubblePressed = this.SelectionEndHelper.IsPathSelected(point, true);
            }
        }

        /// <summary>
        /// Moves are ignored while a single-page swipe is in progress.
        /// </summary>
        private void HandleTextSelection(Syncfusion.Maui.Core.Internals.PointerActions action, Point position)
        {
            if (action == Syncfusion.Maui.Core.Internals.PointerActions.Pressed)
            {
                this.HandlePointerPressedAction(position);
            }

            if (action == Syncfusion.Maui.Core.Internals.PointerActions.Moved && !this.IsSinglePageSwipeStarted)
            {
                this.HandlePointerMovedAction(position);
            }
        }

        /// <summary>
        /// Starts a selection gesture, unless the press is on an annotation that can be selected at
        /// that point.
        /// </summary>
        private void HandlePointerPressedAction(Point position)
        {
            if (this.m_textInfoManager == null)
                return;

            //Check the point is annotation region, avoid the selection on annotation region placed over the text and cancel all the selection traces.
            if (this.annotationContainer != null && this.annotationContainer.Children.Where(view => view is IAnnotationView && !(view is TextMarkupView)).Where(annotView => annotView is View annot && annot.Bounds.Contains(position) && this.annotationContainer.CanSelectAnnotationOnTap(annotView, position)).Count() > 0)
            {
                return;
            }

            // A press outside the selected annotation, or with none selected, counts as a page tap
            // for the loader.
            if (this.annotationsLoader != null && this.annotationContainer != null)
            {
                if (this.annotationContainer.SelectedAnnotationView is IAnnotationView annotationView && annotationView is Syncfusion.Maui.Core.Annotations.InteractiveGraphicsView contentView && !annotationContainer.GetAnnotationBounds(contentView).Contains(position) || this.annotationContainer.SelectedAnnotationView == null)
                {
                    this.annotationsLoader.OnPageTapped(this);
                }
            }

            this.CheckBubblesPressed(position);

            // Pressing a bubble pauses scrolling for the drag; any other press clears the previous
            // selection.
            if (this.IsSelectionStartBubblePressed || this.IsSelectionEndBubblePressed)
            {
                m_viewportManager?.RequestToPauseScroll();
            }
            else
            {
                this.ClearTextSelectionTraces();
            }

            // Column information for the press point is recorded before the press position is
            // stored.
            this.m_textInfoManager.AsssignPageColumnsInfo(position, this.PageNumber);

            this.PointerPressedPosition = position;
        }

        /// <summary>
        /// Acts only during a press. A move of any nonzero distance counts, but in single page
        /// layout it must be at least 1; example: 0.5 in single layout is ignored. An existing
        /// start character extends the selection, otherwise a new one begins.
        /// </summary>
        private void HandlePointerMovedAction(Point position)
        {
            if (this.PointerPressedPosition.HasValue)
            {
                bool distanceAvailable = this.PointerPressedPosition.Value.Distance(position) != 0;

                if (this.annotationContainer != null && this.annotationContainer.PageLayoutMode == PageLayoutMode.Single)
                {
                    distanceAvailable = this.PointerPressedPosition.Value.Distance(position) >= 1;
                }

                if (distanceAvailable)
                {
                    if (m_textInfoManager != null && this.m_textInfoManager.StartCharacterBounds.HasValue)
                        this.PerformTextSelection(position);
                    else
                        this.InitiateSelectText(position);
                }
            }
        }

        private void PerformTextSelection(Point position)
        {
            if (this.SelectionEndHelper != null && this.SelectionEndHelper.IsSelectionBubblesAdded)
            {
                this.HandleTextSelectionWithBubbles(position);
            }
            else
            {
                this.HandleTextSelectionWithoutBubbles(position);
            }
        }

        /// <summary>
        /// The point is shifted by half the bubble PathSize in a direction set by the rotation: up
        /// at 0, right at 90, down at 180, left at 270. Example: PathSize 20 at rotation 0 moves
        /// (100, 200) to (100, 190). Any other rotation leaves it unchanged.
        /// </summary>
        private void HandleTextSelectionWithBubbles(Point position)
        {
            if (this.SelectionEndHelper == null)
                return;

            Point selectionEndposition = position;
            double factor = 0.5;

            if (this.SelectionEndHelper.Rotation == 0)
                selectionEndposition.Y = selectionEndposition.Y - (this.SelectionEndHelper.PathSize * factor);
            else if (this.SelectionEndHelper.Rotation == 90)
                selectionEndposition.X = selectionEndposition.X + (this.SelectionEndHelper.PathSize * factor);
            else if (this.SelectionEndHelper.Rotation == 180)
                selectionEndposition.Y = selectionEndposition.Y + (this.SelectionEndHelper.PathSize * factor);
            else if (this.SelectionEndHelper.Rotation == 270)
                selectionEndposition.X = selectionEndposition.X - (this.SelectionEndHelper.PathSize * factor);

            // The pressed bubble decides which end of the selection moves.
            if (this.IsSelectionStartBubblePressed)
            {
                this.m_textInfoManager?.SelectText(this.PageNumber, selectionEndposition, SelectionEnd.Start);
            }
            else if (this.IsSelectionEndBubblePressed)
            {
                this.m_textInfoManager?.SelectText(this.PageNumber, selectionEndposition, SelectionEnd.End);
            }
        }

        /// <summary>
        /// Without bubbles, the point's side of the start character decides the end: after it in
        /// reading order the end moves, otherwise the start does, each after SwapSelectionInfo is
        /// called for that end.
        /// </summary>
        private void HandleTextSelectionWithoutBubbles(Point position)
        {
            if (m_textInfoManager == null || !m_textInfoManager.StartCharacterBounds.HasValue)
                return;

            if (this.IsGreater(position, this.m_textInfoManager.StartCharacterBounds.Value))
            {
                this.m_textInfoManager?.SwapSelectionInfo(SelectionEnd.End);
                this.m_textInfoManager?.SelectText(this.PageNumber, position, SelectionEnd.End);
            }
            else
            {
                this.m_textInfoManager?.SwapSelectionInfo(SelectionEnd.Start);
                this.m_textInfoManager?.SelectText(this.PageNumber, position, SelectionEnd.Start);
            }
        }

        /// <summary>
        /// Every subscribed page receives this event; only the page holding the selection redraws.
        /// Highlights and menu are cleared first because AddSelectionHighlights adds nothing while
        /// highlights exist, then the bubbles are placed and the new highlights added.
        /// </summary>
        private void OnTextSelectionInfoChanged(object? sender, EventArgs e)
        {
            if (m_textInfoManager == null)
                return;

            if (m_textInfoManager.CurrentSelectionPageNumber == this.PageNumber)
            {
                this.ClearSelectionRectangles();
                this.ClearContextMenu();
                this.SelectionEndHelper?.SetSelectionEndPosition(m_textInfoManager.SelectedTextLineBoundsInPixels);
                List<Rect> selectionRectangles = m_textInfoManager.SelectedTextLineBoundsInPixels;
                this.AddSelectionHighlights(selectionRectangles);
            }
        }

        /// <summary>
        /// Requires a non-empty selection, a document manager and a text info manager. Each bubble
        /// is added only once, and rotation and zoom are applied before the bubbles are positioned.
        /// </summary>
        internal void AddSelectionEnds(SelectionEndHelper selectionEndHelper)
        {
            if (m_textInfoManager?.SelectedTextLineBoundsInPixels.Count == 0 || m_documentManager == null || m_textInfoManager == null)
                return;

            this.SelectionEndHelper = selectionEndHelper;

            if (!this.Children.Contains(this.SelectionEndHelper.StartSelectionBubble))
                this.Children.Add(this.SelectionEndHelper.StartSelectionBubble);

            if (!this.Children.Contains(this.SelectionEndHelper.EndSelectionBubble))
                this.Children.Add(this.SelectionEndHelper.EndSelectionBubble);

            this.SelectionEndHelper.IsSelectionBubblesAdded = true;

            if (m_viewportManager != null)
                this.SelectionEndHelper?.SetRotateAndScale(this.PdfPageRotateAngle, m_viewportManager.ZoomFactor);

            this.SelectionEndHelper?.SetSelectionEndPosition(m_textInfoManager.SelectedTextLineBoundsInPixels);
        }

        /// <summary>
        /// Bubbles are removed only when selection is bubble based; otherwise the helper is kept.
        /// </summary>
        internal void RemoveSelectionEnds()
        {
            if (this.SelectionEndHelper == null)
                return;

            if (m_textInfoManager != null && m_textInfoManager.IsSelectionBubbleBased)
            {
                this.Children.Remove(this.SelectionEndHelper.StartSelectionBubble);
                this.Children.Remove(this.SelectionEndHelper.EndSelectionBubble);
                this.SelectionEndHelper.IsSelectionBubblesAdded = false;
                this.SelectionEndHelper = null;
            }
        }
        #endregion

        /// <summary>
        /// Shows the menu for the current selection. It needs all three managers, and the order
        /// matters: SetContextMenuSize refreshes the bounding box, measuring gives the final size,
        /// then UpdateContextMenuPosition chooses the side.
        /// </summary>
        internal void ShowContextMenu()
        {
            if (m_documentManager == null || m_textInfoManager == null || m_viewportManager == null)
                return;

            this.CreateContextMenuButton();

            this.SetContextMenuSize();

            if (this.TextSelectionContextMenu != null)
            {
                
                // The menu is removed from whatever page view holds it, this one included, before
                // being added here.
                if ((this.TextSelectionContextMenu.Parent) is PdfPageView pdfPage)
                    pdfPage.Children.Remove(this.TextSelectionContextMenu);

                this.Children.Add(this.TextSelectionContextMenu);

                // Measured with unlimited space, and the desired size replaces the requested one,
                // divided by the zoom. Example: 130 by 202 at zoom 2 gives 65 by 101.
                this.TextSelectionContextMenu.Measure(double.PositiveInfinity, double.PositiveInfinity);

                Size desiredSize = this.TextSelectionContextMenu.DesiredSize;

                this.contextMenuWidth = desiredSize.Width / m_viewportManager.ZoomFactor;
                this.contextMenuHeight = desiredSize.Height / m_viewportManager.ZoomFactor;

                this.UpdateContextMenuPosition();

                // When the selection is not in this page's viewport, the menu is taken off again.
                if (!this.isBoundingBoxIntersectsViewport && this.Children.Contains(this.TextSelectionContextMenu))
                    this.Children.Remove(this.TextSelectionContextMenu);
            }
        }

        /// <summary>
        /// Builds the menu once per page view with five localized items; later calls reuse it.
        /// </summary>
        private void CreateContextMenuButton()
        {
            if (m_viewportManager == null)
                return;

            if (this.TextSelectionContextMenu == null)
            {
                contextMenuItems = new List<string>{
                    SfPdfViewerResources.GetLocalizedString("Copy"),
                    SfPdfViewerResources.GetLocalizedString("Highlight"),
                    SfPdfViewerResources.GetLocalizedString("Underline"),
                    SfPdfViewerResources.GetLocalizedString("Strikeout"),
                    SfPdfViewerResources.GetLocalizedString("Squiggly"),
                };

                this.TextSelectionContextMenu = new TextSelectionContextMenu();

                // The menu follows the text direction, while the page itself stays left-to-right.
                if (m_textInfoManager?.Direction == FlowDirection.RightToLeft)
                    this.TextSelectionContextMenu.FlowDirection = FlowDirection.RightToLeft;

                this.TextSelectionContextMenu.BackgroundColor = Colors.Transparent;
                // Anchored at the top-left corner, so the 1 / zoom scale shrinks the menu towards
                // its layout position.
                this.TextSelectionContextMenu.AnchorX = 0;
                this.TextSelectionContextMenu.AnchorY = 0;

                this.TextSelectionContextMenu.ItemTapped += this.TextSelectionContextMenu_ItemTapped;
                this.TextSelectionContextMenu.AddItems(contextMenuItems);
            }
        }

        /// <summary>
        /// Copy is recognised by comparing the tapped label with the localized Copy string; any
        /// other non-null label is passed as the markup name to RequestTextMarkup.
        /// </summary>
        private void TextSelectionContextMenu_ItemTapped(object? sender, ContextMenuItemTappedEventArgs e)
        {
            if (sender == null || m_textInfoManager == null)
                return;

            List<Rect> rectangleBounds = new(this.m_textInfoManager.SelectedTextLineBoundsInPixels);

            switch (e.Item)
            {
                case null:
                    break;
                case var _ when e.Item == SfPdfViewerResources.GetLocalizedString("Copy"):
                    CopySelectedText();
                    break;
                default:
                    m_textInfoManager?.RequestTextMarkup(e.Item);
                    break;
            }
        }

        /// <summary>
        /// Requests 130 by 202 (112 wide in right-to-left), stores those sizes divided by the zoom
        /// and scales the menu by 1 / zoom. Example: zoom 2 gives 65 by 101 and scale 0.5. It also
        /// refreshes the selection bounding box.
        /// </summary>
        private void SetContextMenuSize()
        {
            if (m_viewportManager != null && TextSelectionContextMenu != null)
            {
                TextSelectionContextMenu.WidthRequest = 130;
                if (TextSelectionContextMenu.FlowDirection == FlowDirection.RightToLeft)
                {
                    TextSelectionContextMenu.WidthRequest = 112;
                }
                TextSelectionContextMenu.HeightRequest = 202;

                this.contextMenuWidth = TextSelectionContextMenu.WidthRequest / m_viewportManager.ZoomFactor;
                this.contextMenuHeight = TextSelectionContextMenu.HeightRequest / m_viewportManager.ZoomFactor;

                this.TextSelectionContextMenu.Scale = 1 / m_viewportManager.ZoomFactor;
            }

            if (m_documentManager != null && m_textInfoManager != null)
            {
                this.boundingBox = this.m_textInfoManager.GetBoundingBox();
            }
        }

        /// <summary>
        /// Places the menu on the side FindDistanceFromSelection returned: 0 left of the selection,
        /// 1 right, 2 above, 3 below, each centered on the other axis, or -1 at the viewport
        /// center. Gaps are divided by the zoom to match the menu's units.
        /// </summary>
        private void UpdateContextMenuPosition()
        {
            var position = FindDistanceFromSelection();

            if (m_documentManager != null && m_viewportManager != null && m_textInfoManager != null)
            {
                double minSpaceTop = this.minGapForSelectionContextMenu, minSpaceLeft = this.minGapForSelectionContextMenu, minSpaceRight = this.minGapForSelectionContextMenu, minSpaceBottom = this.minGapForSelectionContextMenu;

                // With bubbles shown, the gaps on three sides grow by PathSize, the sides being
                // chosen by the rotation.
                if (this.m_textInfoManager.IsSelectionBubbleBased && this.SelectionEndHelper != null)
                {
                    var rotation = this.SelectionEndHelper.Rotation;
                    if (rotation == 0)
                    {
                        minSpaceTop = minSpaceTop + this.SelectionEndHelper.PathSize;
                        minSpaceRight = minSpaceRight + this.SelectionEndHelper.PathSize;
                        minSpaceLeft = minSpaceLeft + this.SelectionEndHelper.PathSize;
                    }
                    else if (rotation == 90)
                    {
                        minSpaceRight = minSpaceRight + this.SelectionEndHelper.PathSize;
                        minSpaceBottom = minSpaceBottom + this.SelectionEndHelper.PathSize;
                        minSpaceTop = minSpaceTop + this.SelectionEndHelper.PathSize;
                    }
                    else if (rotation == 180)
                    {
                        minSpaceLeft = minSpaceLeft + this.SelectionEndHelper.PathSize;
                        minSpaceBottom = minSpaceBottom + this.SelectionEndHelper.PathSize;
                        minSpaceRight = minSpaceRight + this.SelectionEndHelper.PathSize;
                    }
                    else if (rotation == 270)
                    {
                        minSpaceLeft = minSpaceLeft + this.SelectionEndHelper.PathSize;
                        minSpaceBottom = minSpaceBottom + this.SelectionEndHelper.PathSize;
                        minSpaceTop = minSpaceTop + this.SelectionEndHelper.PathSize;
                    }
                }

                switch (position)
                {
                    case 0:
                        // Left placement: the menu's right edge sits the gap left of the
                        // selection, vertically centered on it.
                        this.contextMenuBounds = new Rect(this.boundingBox.X - this.contextMenuWidth - minSpaceRight / m_viewportManager.ZoomFactor, this.boundingBox.Y + ((boundingBox.Bottom - boundingBox.Y - this.contextMenuHeight) / 2), this.contextMenuWidth, this.contextMenuHeight);
                        break;
                    case 1:
                        this.contextMenuBounds = new Rect(this.boundingBox.Right + minSpaceLeft / m_viewportManager.ZoomFactor, this.boundingBox.Y + ((boundingBox.Bottom - boundingBox.Y - this.contextMenuHeight) / 2), this.contextMenuWidth, this.contextMenuHeight);
                        break;

                    case 2:
                        this.contextMenuBounds = new Rect(this.boundingBox.X + ((boundingBox.Right - boundingBox.X - this.contextMenuWidth) / 2), this.boundingBox.Y - this.contextMenuHeight - minSpaceBottom / m_viewportManager.ZoomFactor, this.contextMenuWidth, this.contextMenuHeight);
                        break;

                    // Example: selection bottom 300, gap 10 plus PathSize 20, zoom 2: the menu top
                    // is 300 + 30 / 2 = 315.
                    case 3:
                        this.contextMenuBounds = new Rect(this.boundingBox.X + ((boundingBox.Right - boundingBox.X - this.contextMenuWidth) / 2), this.boundingBox.Bottom + minSpaceTop / m_viewportManager.ZoomFactor, this.contextMenuWidth, this.contextMenuHeight);
                        break;

                    case -1:
                        this.contextMenuBounds = new Rect(this.viewPortRect.X + this.viewPortRect.Width / 2, this.viewPortRect.Y + this.viewPortRect.Height / 2, this.contextMenuWidth, this.contextMenuHeight);
                        break;
                }

                // When the menu fits in the viewport, its layout size is multiplied back by the
                // zoom, so after the 1 / zoom scale it has its requested size.
                if (this.viewPortRect.Contains(this.contextMenuBounds))
                {
                    AbsoluteLayout.SetLayoutBounds(this.TextSelectionContextMenu, new Rect(this.contextMenuBounds.X, this.contextMenuBounds.Y, this.contextMenuWidth * m_viewportManager.ZoomFactor, this.contextMenuHeight * m_viewportManager.ZoomFactor));
                }
                else
                {
                    // Otherwise it is clamped into the viewport. Example: viewport X from 0 to
                    // 500, width 65 and X 470 give maxX 435, so X becomes 435. When the menu is
                    // wider than the viewport, Math.Max keeps it at the left edge.
                    double maxX = viewPortRect.Right - this.contextMenuWidth;
                    double maxY = viewPortRect.Bottom - this.contextMenuHeight;

                    double x = Math.Max(viewPortRect.Left, Math.Min(this.contextMenuBounds.X, maxX));
                    double y = Math.Max(viewPortRect.Top, Math.Min(this.contextMenuBounds.Y, maxY));
                    this.contextMenuBounds = new Rect(x, y, this.contextMenuWidth * m_viewportManager.ZoomFactor, this.contextMenuHeight * m_viewportManager.ZoomFactor);
                    AbsoluteLayout.SetLayoutBounds(this.TextSelectionContextMenu, this.contextMenuBounds);
                    // After layout the bounds are stored with the zoom-divided size again, which
                    // is what OnTouch hit-tests against.
                    this.contextMenuBounds = new Rect(this.contextMenuBounds.X, this.contextMenuBounds.Y, this.contextMenuWidth, this.contextMenuHeight);
                }
            }
        }

        private void OnSelectionContextMenuPressed(object? sender, EventArgs e)
        {
            this.CopySelectedText();
        }

        /// <summary>
        /// Copies the selected text with the MAUI Clipboard, then clears the selection; it is async
        /// void, so callers do not wait for the copy.
        /// </summary>
        internal async void CopySelectedText()
        {
            if (m_textInfoManager == null)
                return;

            string? selectedText = this.m_textInfoManager.SelectedText.ToString();

            if (selectedText != null)
            {
                await Clipboard.SetTextAsync(selectedText);

                this.ClearTextSelectionTraces();
            }
        }

        /// <summary>
        /// Acts only when the menu sits on a page view: resets the bounds used for hit-testing,
        /// clears the menu and removes it from that page.
        /// </summary>
        internal void ClearContextMenu()
        {
            if (this.TextSelectionContextMenu?.Parent is PdfPageView page)
            {
                this.contextMenuBounds = Rect.Zero;
                this.TextSelectionContextMenu.Clear();
                page.Children.Remove(this.TextSelectionContextMenu);
            }
        }

        /// <summary>
        /// None when no loader is assigned.
        /// </summary>
        internal AnnotationMode GetAnnotationMode()
        {
            if (annotationsLoader != null)
                return annotationsLoader.AnnotationMode;
            else
                return AnnotationMode.None;
        }

        /// <summary>
        /// Returns the side with room for the menu: 2 above, 0 left, 3 below, 1 right, or -1. Only
        /// the side with the largest gap to the viewport edge is tried, ties going to the earliest
        /// tested; if menu plus gap does not fit there, -1 is returned. Example: viewport (0, 0,
        /// 400, 600), selection (100, 250, 200, 50): 250 above, 300 below, 100 each side; 101 + 10
        /// fits below, giving 3.
        /// </summary>
        internal int FindDistanceFromSelection()
        {
            if (m_viewportManager != null)
            {
                Dictionary<int, Rect> viewPortInfo = m_viewportManager.GetViewPortInfo();

                if (viewPortInfo.ContainsKey(this.PageNumber - 1))
                {
                    this.viewPortRect = viewPortInfo[this.PageNumber - 1];
                    this.isBoundingBoxIntersectsViewport = this.boundingBox.IntersectsWith(this.viewPortRect);
                }
            }

            double selectionTopDistance = this.boundingBox.Top - this.viewPortRect.Top;
            double selectionBottomDistance = this.viewPortRect.Bottom - this.boundingBox.Bottom;
            double selectionLeftDistance = this.boundingBox.Left - this.viewPortRect.Left;
            double selectionRightDistance = this.viewPortRect.Right - this.boundingBox.Right;

            double maxDistance = Math.Max(Math.Max(selectionTopDistance, selectionLeftDistance), Math.Max(selectionBottomDistance, selectionRightDistance));

            double gap = this.minGapForSelectionContextMenu;

            // Bubbles add their PathSize to the required gap.
            if (m_documentManager != null && m_textInfoManager != null && this.m_textInfoManager.IsSelectionBubbleBased && this.SelectionEndHelper != null)
                gap += this.SelectionEndHelper.PathSize;

            if (maxDistance == selectionTopDistance && (this.contextMenuHeight + gap) <= selectionTopDistance)
            {
                return 2;
            }

            if (maxDistance == selectionLeftDistance && (this.contextMenuWidth + gap) <= selectionLeftDistance)
            {
                return 0;
            }

            if (maxDistance == selectionBottomDistance && (this.contextMenuHeight + gap) <= selectionBottomDistance)
            {
                return 3;
            }

            if (maxDistance == selectionRightDistance && (this.contextMenuWidth + gap) <= selectionRightDistance)
            {
                return 1;
            }

            return -1;
        }

        /// <summary>
        /// Tells whether the point lies after the start character in reading order for the page
        /// rotation. A point inside the bounds counts as after; otherwise one axis is compared
        /// first and then the position along the other.
        /// </summary>
        private bool IsGreater(Point point, Rect bounds)
        {
            // At 180 degrees, points above the bounds, or to their left, count as after.
            if (this.PdfPageRotateAngle == PdfPageRotateAngle.RotateAngle180)
            {
                if (bounds.Contains(point))
                    return true;

                else if (point.Y > bounds.Bottom)
                    return false;

                else if (point.Y < bounds.Top)
                    return true;

                else if (point.X < bounds.Left)
                    return true;

                else if (point.X > bounds.Right)
                    return false;

                else
                    return false;
            }
            else if (this.PdfPageRotateAngle == PdfPageRotateAngle.RotateAngle270)
            {
                // At 270 degrees X is compared first: points to the right, or above within the
                // column, count as after.
                if (bounds.Contains(point))
                    return true;

                else if (point.X < bounds.Left)
                    return false;

                else if (point.X > bounds.Right)
                    return true;

                else if (point.Y > bounds.Bottom)
                    return false;

                else if (point.Y < bounds.Top)
                    return true;

                else
                    return false;
            }
            else if (this.PdfPageRotateAngle == PdfPageRotateAngle.RotateAngle90)
            {
                // At 90 degrees, points to the left, or below within the column, count as after.
                if (bounds.Contains(point))
                    return true;

                else if (point.X > bounds.Right)
                    return false;

                else if (point.X < bounds.Left)
                    return true;

                else if (point.Y > bounds.Bottom)
                    return true;

                else if (point.Y < bounds.Top)
                    return false;

                else
                    return false;
            }
            else
            {
                // Unrotated: points below, or to the right on the same row, count as after.
                // Example: bounds (100, 100, 10, 12) and point (50, 105) are on the same row to
                // the left, so the result is false.
                if (bounds.Contains(point))
                    return true;

                else if (point.Y > bounds.Bottom)
                    return true;

                else if (point.Y < bounds.Top)
                    return false;

                else if (point.X < bounds.Left)
                    return false;

                else if (point.X > bounds.Right)
                    return true;

                else
                    return false;
            }
        }

        /// <summary>
        /// A long press selects the word at the point, anything else selects from it. When this
        /// starts the first selection (page number 0 before, non-zero after), scrolling pauses
        /// where ShouldResumeScroll is true and the last selected line rectangle becomes the start
        /// character bounds that later moves compare against.
        /// </summary>
        private void InitiateSelectText(Point pointerPosition, bool isLongPressed = false)
        {
            bool isInitialPoint = false;

            if (m_textInfoManager == null)
                return;

            if (this.m_textInfoManager.CurrentSelectionPageNumber == 0)
                isInitialPoint = true;

            if (isLongPressed)
                this.m_textInfoManager.SelectWord(this.PageNumber, pointerPosition);
            else
                this.m_textInfoManager.SelectText(this.PageNumber, pointerPosition, SelectionEnd.Both);

            if (isInitialPoint && m_textInfoManager.CurrentSelectionPageNumber != 0)
            {
                if (this.ShouldResumeScroll())

                    m_viewportManager?.RequestToPauseScroll();

                int index = this.m_textInfoManager.SelectedTextLineBoundsInPixels.Count;

                if (index > 0)
                {
                    this.m_textInfoManager.StartCharacterBounds = this.m_textInfoManager.SelectedTextLineBoundsInPixels[index - 1];
                }
            }
        }

        /// <summary>
        /// Clears the manager's selection, resets the bubbles and resumes scrolling when
        /// ShouldResumeScroll allows it.
        /// </summary>
        private void ClearTextSelectionTraces()
        {
            m_textInfoManager?.ClearSelectionInfo();
            this.SelectionEndHelper?.Reset();

            if (this.ShouldResumeScroll())
                m_viewportManager?.RequestToResumeScroll();
        }

        /// <summary>
        /// False only in ink mode with stylus input when IsStylusModeWithStylusTouch is true; true
        /// otherwise, including when no loader or container is set.
        /// </summary>
        internal bool ShouldResumeScroll()
        {
            return annotationsLoader?.AnnotationMode == AnnotationMode.Ink && annotationContainer?.Settings?.Ink.TouchScreenInputMode == TouchScreenInputMode.Stylus ? !this.annotationContainer.Settings.Ink.IsStylusModeWithStylusTouch : true ;
        }

        private void PreserveSquigglyQualityOnZoom()
        {
            if (annotationContainer == null)
                return;

            if (annotationContainer.Children.Count > 0)
            {
                for (int i = 0; i < annotationContainer.Children.Count; i++)
                {
                    if (annotationContainer.Children[i] is TextMarkupAnnotationView annotationView)
                    {
                        annotationView.PreserveSquigglyQualityOnZoom();
                    }
                }
            }
        }

        internal void OnAnnotationContainerTapped()
        {
            annotationsLoader?.OnAnnotationContainerTapped();
        }

        /// <summary>
        /// Each sticky note and free text forwarder passes the annotation on only when it has the
        /// expected type and a loader is assigned.
        /// </summary>
        internal void OnStickyNoteDoubleTapped(Annotation annotation)
        {
            if (annotation is StickyNoteAnnotation stickyNoteAnnotation)
            {
                annotationsLoader?.OnStickyNoteDoubleTapped(stickyNoteAnnotation);
            }
        }

        internal void OnStickyNotePointerEntered(Annotation annotation)
        {
            if (annotation is StickyNoteAnnotation stickyNoteAnnotation)
            {
                annotationsLoader?.OnStickyNotePointerEntered(stickyNoteAnnotation);
            }
        }

        internal void OnStickyNoteSelected(Annotation annotation)
        {
            if (annotation is StickyNoteAnnotation stickyNoteAnnotation)
            {
                annotationsLoader?.OnStickyNoteSelected(stickyNoteAnnotation);
            }
        }

        internal void OnStickyNotePointerExited()
        {
            annotationsLoader?.OnStickyNotePointerExited();
        }

        internal void OnFreeTextDoubleTapped(Annotation annotation)
        {
            if (annotation is FreeTextAnnotation freeTextAnnotation)
            {
                annotationsLoader?.OnFreeTextDoubleTapped(freeTextAnnotation);
            }
        }

        /// <summary>
        /// Hides sticky note views while a zoom runs. Every sticky note in the loader is looked up
        /// in this page's container, not only those on this page; a ToList snapshot is iterated and
        /// then cleared.
        /// </summary>
        private void OnZoomStarted(object? sender, EventArgs e)
        {
            if (annotationsLoader != null && annotationContainer != null && annotationsLoader.Annotations != null)
            {
                var stickyNoteAnnotation = annotationsLoader.Annotations.ToList();

                foreach (var annotation in stickyNoteAnnotation)
                {
                    if (annotation is StickyNoteAnnotation)
                    {
                        IAnnotationView annotationView = this.annotationContainer.GetAnnotationView(annotation);
                        if (annotationView is StickyNoteAnnotationView annotView)
                        {
                            annotView.IsVisible = false;
                        }
                    }
                }
                stickyNoteAnnotation.Clear();
            }
        }

        /// <summary>
        /// Shows each non-hidden sticky note on this page again, scaled by 1 / zoom. Example: zoom
        /// 4 gives scale 0.25. Hidden notes stay invisible.
        /// </summary>
        private void OnZoomEnded(object? sender, EventArgs e)
        {
            if (annotationContainer != null && annotationsLoader != null && m_viewportManager != null && annotationsLoader.Annotations != null)
            {
                var stickyNoteAnnotation = annotationsLoader.Annotations.ToList();

                double stickyNoteZoomFactor = 1 / m_viewportManager.ZoomFactor;

                foreach (var annotation in stickyNoteAnnotation)
                {
                    if (annotation is StickyNoteAnnotation stickyNote && !stickyNote.Hidden)
                    {
                        if (annotation.PageNumber == this.PageNumber)
                        {
                            IAnnotationView annotationView = this.annotationContainer.GetAnnotationView(stickyNote);
                            if (annotationView is StickyNoteAnnotationView annotView)
                            {
                                annotView.IsVisible = true;
                                annotView.Scale = stickyNoteZoomFactor;
                            }
                        }
                    }
                }
                stickyNoteAnnotation.Clear();
            }
        }

        /// <summary>
        /// In text markup mode with continuous layout, the text selection is cleared on every zoom
        /// change; free text views on this page are redrawn for the new zoom.
        /// </summary>
        private void OnZoomChanged(object? sender, EventArgs e)
        {
            if (annotationContainer != null && annotationsLoader != null && m_viewportManager != null && annotationsLoader.Annotations != null)
            {
                if (annotationsLoader.IsTextMarkupAnnotationMode && annotationsLoader.PageLayoutMode == PageLayoutMode.Continuous)
                {
                    this.ClearSelectionRectangles();
                    this.ClearTextSelectionTraces();
                }

                foreach (var annotation in annotationsLoader.Annotations)
                {
                    if (annotation is FreeTextAnnotation freeTextAnnotation)
                    {
                        if (annotation.PageNumber == this.PageNumber)
                        {
                            IAnnotationView annotationView = this.annotationContainer.GetAnnotationView(freeTextAnnotation);
                            if (annotationView is Syncfusion.Maui.Core.Annotations.InteractiveGraphicsView view)
                            {
                                view.InvalidateDrawable();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// False with no container or when the container has already handled the hyperlink click.
        /// </summary>
        internal bool CanInvokeHyperlinkEvent()
        {
            return this.annotationContainer != null && !this.annotationContainer.IsHyperlinkClickHandled;
        }

        /// <summary>
        /// Only unloads the annotation container; the page's own content and subscriptions are left
        /// to Unload.
        /// </summary>
        internal void Dispose()
        {
            annotationContainer?.Unload();
        }
        #endregion

        #region PRIVATE PROPERTY
        /// <summary>
        /// Backing field of PointerPressedPosition, hidden from debugger variable views.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Point? pointerPressedPosition = null;

        #endregion
        #endregion
    }
}
