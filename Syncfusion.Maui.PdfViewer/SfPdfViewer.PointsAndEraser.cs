/*
 * Maps points between client, scroll and PDF page coordinates, finds the page under a point,
 * unloads a document, and drives the ink eraser. The coordinate helpers read page bounds from the
 * document manager and scale them by ZoomFactor and PageSizeMultiplier. In Single layout they use
 * the current single page view's sizes and offsets instead. Eraser input goes through
 * ITouchListener.OnTouch, which positions the eraser pointer, snapshots the page's ink annotations
 * into BackUpAnnotations on press, and erases points on press and drag. On release,
 * M_panZoomListener_OnTouch compares annotations with those snapshots, raises edit or removal,
 * registers one change and clears the snapshots, so a press must come before the release for the
 * comparison to find anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Themes;
using Point = Microsoft.Maui.Graphics.Point;
using PointerEventArgs = Syncfusion.Maui.Core.Internals.PointerEventArgs;

namespace Syncfusion.Maui.PdfViewer
{
    #region SfPdfViewer 

    /// <summary>
    /// The SfPdfViewer control loads and displays PDF files with the ability to scroll and zoom the PDF pages.
    /// </summary>
    /// <remarks>
    ///    The <see cref="SfPdfViewer"/> can be used to view a PDF document using the rendering option. It allows the user to scroll through the pages, zoom-in and zoom-out the pages, adjust the view size, perform the page navigation, and so on.
    /// </remarks>
    /// <example>
    /// # [Xaml](#tab/tabid-1)
    /// <code><![CDATA[
    ///    <Syncfusion:SfPdfViewer
    ///       x:Name="pdfViewer"
    ///       DocumentSource="http://www.africau.edu/images/default/sample.pdf" />
    /// ]]></code>
    /// # [C#](#tab/tabid-2)
    /// <code><![CDATA[
    /// Syncfusion.Maui.PdfViewer.SfPdfViewer pdfViewer = new SfPdfViewer();
    /// pdfViewer.DocumentSource = "http://www.africau.edu/images/default/sample.pdf";
    /// ]]></code>
    /// ***
    /// </example>
    public partial class SfPdfViewer : SfView, ITouchListener, IThemeElement
    {
        /// <summary>
        /// Tears down the loaded document. State and document resources are released right away,
        /// while unloading the views, raising DocumentUnloaded and disabling toolbar icons are
        /// queued through DispatcherUtils. DocumentUnloaded handlers therefore run after the views
        /// are unloaded, not inside this call.
        /// </summary>
        internal void Unload()
        {
            ResetState();
            m_isDocumentLoaded = false;            
            UnloadDocumentResources();            
            // The null-conditional call lets Unload run even when no search manager exists.
            m_textSearchManager?.Clear();
            m_textSearchManager = null;           
            // The focused sticky note and the current signature item are cleared so neither keeps
            // referring to the unloaded document.
            focusedStickyNote = null;
            SignatureHelper.CurrentSignatureItem = null;

            DispatcherUtils.Dispatch(this, () =>
            {
                UnloadViews();
                DocumentUnloaded?.Invoke(this, EventArgs.Empty);
            });

            // Toolbar icons are disabled in a second dispatched action, and nothing happens when
            // TopToolbarDesktop is null.
            DispatcherUtils.Dispatch(this, () =>
            {
                TopToolbarDesktop?.DisablePrimaryToolbarIcons();
            });

        }

        /// <summary>
        /// Gets the bounds of the given page in the viewport.
        /// </summary>
        /// <param name="pageNumber">Page number of the page to get bounds.</param>
        /// <returns>Returns the bounds of the given page.</returns>
        Rect GetCurrentPageBounds(int pageNumber)
        {
            // Page numbers are 1-based, so page 0 is rejected and page n reads PagesBoundsInfo[n -
            // 1]. When page data is missing or the page is 0, a rectangle with width and height -1
            // is returned as a not-available marker.
            if (m_documentManager != null && m_documentManager.PagesBoundsInfo != null && pageNumber != 0)
            {
                var bounds = m_documentManager.PagesBoundsInfo;
                var pageBounds = bounds[pageNumber - 1];
                // In Single layout each page is shown on its own, so the Y it has in the
                // continuous stack is zeroed; for example, a page at Y 1700 reports Y 0.
                if (PageLayoutMode == PageLayoutMode.Single)
                    pageBounds.Y = 0;

                return pageBounds;
            }
            else
                return new Rect(0, 0, -1, -1);
        }

        /// <summary>
        /// Gets the content size of the viewport.
        /// </summary>
        Size GetCurrentContentSize()
        {
            // Returns (-1, -1) without a ScrollView. In Single layout the current single page
            // view's content size replaces the main ScrollView's, because the page is shown in
            // that view; if that view gives no size, the ScrollView size is kept.
            if (ScrollView != null)
            {
                var contentSize = ScrollView.ContentSize;
                if (PageLayoutMode == PageLayoutMode.Single)
                {
                    var pageViewContainer = GetCurrentSinglePageView(PageNumber);
                    if (pageViewContainer?.ContentSize != null)
                        contentSize = pageViewContainer.ContentSize;
                }

                return contentSize;
            }
            else
                return new Size(-1, -1);
        }

        /// <summary>
        /// Gets the extent size of viewport.
        /// </summary>
        Size GetCurrentExtentSize()
        {
            if (ScrollView != null)
            {
                // ExtentSize is nullable here. In Single layout the single page view's extent
                // replaces it when present, and a missing extent from both sources yields (-1,
                // -1), the same marker used when there is no ScrollView.
                var extentSize = ScrollView.ExtentSize;
                if (PageLayoutMode == PageLayoutMode.Single)
                {
                    var pageViewContainer = GetCurrentSinglePageView(PageNumber);
                    if (pageViewContainer?.ExtentSize != null)
                        extentSize = pageViewContainer.ExtentSize.Value;
                }

                return extentSize != null ? extentSize.Value : new Size(-1, -1);
            }
            else
                return new Size(-1, -1);
        }

        /// <summary>
        /// Returns the vertical offset of the viewport in page layout mode in Single.
        /// </summary>
        /// <param name="scrollY">The vertical offset of the viewport.</param>
        double GetScrollYforSinglePageView(double scrollY)
        {
            // Only Single layout changes the value. It takes the single page view's own vertical
            // offset, and falls back to 0 when that offset is larger than the view's extent
            // height, such as an offset of 1200 against an extent height of 900. Other layouts
            // return scrollY unchanged.
            if (PageLayoutMode == PageLayoutMode.Single)
            {
                var scrollView = GetCurrentSinglePageView(PageNumber);
                if (scrollView?.ViewportManager != null)
                {
                    scrollY = scrollView.ViewportManager.VerticalOffset;
                    if (scrollView.ExtentSize != null && scrollY > scrollView.ExtentSize.Value.Height)
                        scrollY = 0;
                }
            }

            return scrollY;
        }

        /// <summary>
        /// Converts the client point relative to the parent view to page point.
        /// </summary>
        /// <param name="clientPoint">The client point which is relative to the parent view.</param>
        /// <param name="pageNumber">The page number at which the point is placed.</param>
        /// <returns>The converted page point.</returns>
        public Point ConvertClientPointToPagePoint(Point clientPoint, int pageNumber)
        {
            // Returns Point.Zero when a required view or manager is missing, the page number is
            // not positive, or no page bounds exist.
            if (m_documentManager != null && ScrollView != null && DocumentView != null)
            {
                if (pageNumber <= 0 || m_documentManager.PagesBoundsInfo == null)
                    return Point.Zero;

                double horizontalOffset = 0, verticalOffset = 0;
                if (HorizontalOffset != null)
                    horizontalOffset = (double)HorizontalOffset;
                if (VerticalOffset != null)
                    verticalOffset = (double)VerticalOffset;

                var bounds = m_documentManager.PagesBoundsInfo;
                var pageBounds = bounds[pageNumber - 1];
                var pageTop = pageBounds.Top / m_documentManager.PageSizeMultiplier;

                // left centers the zoomed page horizontally in the content, and top centers the
                // whole zoomed document view vertically. Example: content width 1000, page width
                // 600 and zoom 1 give left 200, so client X 250 with no horizontal offset and
                // multiplier 1 maps to page X 50.
                var left = (ScrollView.ContentSize.Width - pageBounds.Width * ZoomFactor) / 2;
                var top = (ScrollView.ContentSize.Height - DocumentView.Height * ZoomFactor) / 2;
                var x = (clientPoint.X - left + horizontalOffset) / (m_documentManager.PageSizeMultiplier * ZoomFactor);
                // Adding the scroll offset moves the client point into document space, and
                // dividing by multiplier times zoom undoes the scaling. Subtracting the page's
                // unscaled top then makes Y relative to the chosen page instead of the whole
                // document.
                var y = (clientPoint.Y - top + verticalOffset) / (m_documentManager.PageSizeMultiplier * ZoomFactor) - pageTop;
                return new Point(x, y);
            }
            else
                return Point.Zero;
        }

        /// <summary>
        /// Converts the page point to client point.
        /// </summary>
        /// <param name="pagePoint">The page point which is relative to the page.</param>
        /// <param name="pageNumber">The page number at which the point is placed.</param>
        /// <returns>The converted client point.</returns>
        public Point ConvertPagePointToClientPoint(Point pagePoint, int pageNumber)
        {
            // Also requires ScrollView.ExtentSize, and returns Point.Zero without it.
            if (m_documentManager != null && ScrollView != null && ScrollView.ExtentSize != null)
            {
                if (pageNumber <= 0 || m_documentManager.PagesBoundsInfo == null)
                    return Point.Zero;

                var horizontalOffset = HorizontalOffset != null ? (double)HorizontalOffset : 0;
                var verticalOffset = VerticalOffset != null ? (double)VerticalOffset : 0;

                // These helpers supply the Single-layout values: page Y of 0, the single page
                // view's content and extent sizes, and its vertical offset.
                var pageBounds = GetCurrentPageBounds(pageNumber);
                var contentSize = GetCurrentContentSize();
                var extentSize = GetCurrentExtentSize();
                verticalOffset = GetScrollYforSinglePageView(verticalOffset);

                // This reverses ConvertClientPointToPagePoint. With content width 1000, page width
                // 600, zoom 1 and multiplier 1, left is 200, so page X 50 maps back to client X
                // 250 when the horizontal offset is 0. Vertical centering here uses the extent
                // height, not DocumentView.Height.
                var pageTop = pageBounds.Top * ZoomFactor;
                var left = (contentSize.Width) / 2 - pageBounds.Width * ZoomFactor/2;
                var top = (contentSize.Height - extentSize.Height) / 2;
                var x = pagePoint.X * m_documentManager.PageSizeMultiplier * ZoomFactor - horizontalOffset + left;
                var y = pagePoint.Y * m_documentManager.PageSizeMultiplier * ZoomFactor + pageTop - verticalOffset + top;

                return new Point(x, y);
            }
            else
                return Point.Zero;
        }

        /// <summary>
        /// Converts the page point to scrolling offset.
        /// </summary>
        /// <param name="pagePoint">The page point to be converted.</param>
        /// <param name="pageNumber">The page number at which the point is placed.</param>
        /// <returns>The converted scrolling point.</returns>
        public Point ConvertPagePointToScrollPoint(Point pagePoint, int pageNumber)
        {
            // Adds the current scroll offsets back onto the client point, which gives a position
            // in the scrolled content. A page number that is not positive returns Point.Zero with
            // no conversion.
            if (pageNumber > 0)
            {
                double xOffset = 0, yOffset = 0;
                if (HorizontalOffset != null)
                    xOffset = (double)HorizontalOffset;
                if (VerticalOffset != null)
                    yOffset = (double)VerticalOffset;

                var clientPoint = ConvertPagePointToClientPoint(pagePoint, pageNumber);

                return new Point(clientPoint.X + xOffset, clientPoint.Y + yOffset);
            }
            else
                return Point.Zero;
        }

        /// <summary>
        /// Gets the currently visible page number at the given point
        /// </summary>
        /// <param name="clientPoint">The point in which the page number should be checked</param>
        /// <returns>Returns the page number at the given point</returns>
        public int GetPageNumberFromClientPoint(Point clientPoint)
        {
            // Returns -1 when no tested page contains the point, or when viewport or page data is
            // missing.
            if (m_viewportManager != null && m_documentManager != null && m_viewportManager.CurrentViewportInfo != null && m_documentManager.PagesBoundsInfo != null)
            {
                double xOffset = 0, yOffset = 0;
                if (HorizontalOffset != null)
                    xOffset = (double)HorizontalOffset;
                if (VerticalOffset != null)
                    yOffset = (double)VerticalOffset;

                // Adding the scroll offsets puts the client point in content coordinates, the same
                // space as the scaled page bounds it is tested against.
                Point localPoint = new Point(clientPoint.X + xOffset, clientPoint.Y + yOffset);

                if (PageLayoutMode == PageLayoutMode.Continuous)
                {
                    // Only pages now in the viewport are tested: the loop starts at
                    // StartingPageNumber (1-based, hence the -1) and runs for
                    // CurrentViewportInfo.Count pages. The first page that contains the point
                    // wins.
                    var start = m_viewportManager.StartingPageNumber - 1;
                    for (int i = start; i < start + m_viewportManager.CurrentViewportInfo.Count; i++)
                    {
                        var pageBounds = m_documentManager.PagesBoundsInfo[i];
                        var contentSize = ScrollView?.ContentSize;
                        if (contentSize != null)
                        {
                            // Bounds are scaled by zoom and centered horizontally. For example,
                            // page width 600 at zoom 2 becomes 1200, and in content width 1400 its
                            // X becomes 100.
                            pageBounds.Width *= ZoomFactor;
                            pageBounds.Height *= ZoomFactor;
                            pageBounds.X = (contentSize.Value.Width - pageBounds.Width) / 2;
                            pageBounds.Y *= ZoomFactor;
                            if (pageBounds.Contains(localPoint))
                            {
                                return i + 1;
                            }
                        }
                    }
                }
                else
                {
                    // In Single layout only the current page is tested: its Y is zeroed and then
                    // it is centered vertically inside the single page view's content.
                    var pageBounds = m_documentManager.PagesBoundsInfo[PageNumber - 1];
                    pageBounds.Y = 0;
                    var contentSize = GetCurrentSinglePageView(PageNumber)?.ContentSize;
                    if (contentSize != null)
                    {
                        pageBounds.Width *= ZoomFactor;
                        pageBounds.Height *= ZoomFactor;
                        pageBounds.X = (contentSize.Value.Width - pageBounds.Width) / 2;
                        pageBounds.Y = (contentSize.Value.Height - pageBounds.Height) / 2;
                        if (pageBounds.Contains(localPoint))
                        {
                            return PageNumber;
                        }
                    }
                }
            }

            return -1;
        }
        #region Annotation

        /// <summary>
        /// Handles the touch interactions of the ink eraser: moves the eraser pointer and erases the ink points under it.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        void ITouchListener.OnTouch(PointerEventArgs e)
        {
            // annotatePointer becomes false when ink input is set to stylus only and the pointer
            // is not a stylus. Such input only moves the eraser pointer and never erases.
            bool annotatePointer = true;
            Point actualPoint = Point.Zero;
            // The touch point is moved up by the heights of the first two toolbar grid rows to get
            // a point in the viewer area. Without a toolbar grid the point stays at zero.
            if (ToolbarGridView != null)
                actualPoint = new Point(e.TouchPoint.X, e.TouchPoint.Y - ToolbarGridView.RowDefinitions[0].Height.Value - ToolbarGridView.RowDefinitions[1].Height.Value);
            if (AnnotationSettings.Ink.TouchScreenInputMode == TouchScreenInputMode.Stylus && e.PointerDeviceType != PointerDeviceType.Stylus)
            {
                annotatePointer = false;

                switch (e.Action)
                {
                    case PointerActions.Released:                        
                        eraserPressed = false;
                        break;
                    case PointerActions.Moved:
                        if (eraserPointer != null)
                        {
                            // The eraser pointer is hidden while the point is within a quarter of
                            // the pointer's own height from the top edge, and shown everywhere
                            // else.
                            if (actualPoint.Y < (eraserPointer.Bounds.Height / 4))
                            {
                                eraserPointer.IsVisible = false;
                            }
                            else
                            {
                                eraserPointer.IsVisible = true;
                            }
                            
                            // The pointer square is centered on the touch point: thickness 20 at
                            // (100, 200) gives bounds (90, 190, 20, 20).
                            var x = ((float)actualPoint.X) - (this.AnnotationSettings.InkEraser.Thickness / 2);
                            var y = (float)(actualPoint.Y) - (this.AnnotationSettings.InkEraser.Thickness / 2);
                            var width = this.AnnotationSettings.InkEraser.Thickness;
                            var height = this.AnnotationSettings.InkEraser.Thickness;
                            AbsoluteLayout.SetLayoutBounds(eraserPointer, new RectF(x, y, width, height));
                            // Clearing eraserPressed here means a later move cannot erase until a
                            // new press sets it again.
                            eraserPressed = false;
                        }
                        break;
                }
            }
            // The & operator evaluates both operands. The block runs only when a pointer exists
            // and the input is allowed to erase.
            if (eraserPointer != null & annotatePointer)
            {
                switch (e.Action)
                {
                    case PointerActions.Pressed:
                        // LastTouchPoint records where erasing happened. M_panZoomListener_OnTouch
                        // reads it on release to choose the page whose annotations are compared.
                        eraserPressed = true;
                        LastTouchPoint = actualPoint;
                        if (eraserPointer != null)
                        {                            
                            // IsScrolling stays true while erasing; M_panZoomListener_OnTouch sets
                            // it back to false on release.
                            if (this.ScrollView != null)
                                this.ScrollView.IsScrolling = true;

                            if(m_viewportManager != null)
                            {                                                               
                                // Every ink annotation on the pressed page, signatures included,
                                // gets a backup of its PointsCollection, added in the same order
                                // as the Annotations filter. The release handler pairs backups
                                // with annotations by index, so both filters must give the same
                                // order.
                                int pageNumber = ConversionUtil.GetPageNumberFromClientPoint(actualPoint, m_viewportManager, this.PageLayoutMode);
                                //Create a backup of all the ink annotations 
                                List<Annotation> inkAnnotations = this.Annotations
                                  .Where(x => x is InkAnnotation && x.PageNumber == pageNumber)
                                  .ToList();
                                foreach (var inkAnnotation in inkAnnotations)
                                {
                                    InkAnnotation backup = new InkAnnotation((inkAnnotation as InkAnnotation).PointsCollection, pageNumber);
                                    BackUpAnnotations.Add(backup);
                                }

                                // pagePoint stays at zero if any view or manager is missing. In
                                // Single layout it is recomputed against the current single page
                                // view's content size and content height, instead of the main
                                // ScrollView and DocumentView.
                                var pagePoint = PointF.Zero;
                                if(ScrollView != null && DocumentView != null && m_viewportManager != null && m_documentManager != null)
                                    pagePoint = ConversionUtil.ConvertClientPointToPagePoint(actualPoint, pageNumber, ScrollView.ContentSize, DocumentView.Height, m_viewportManager, m_documentManager.PageSizeMultiplier, this.PageLayoutMode);
                                if (this.PageLayoutMode == PageLayoutMode.Single)
                                {
                                    var scrollView = this.GetCurrentSinglePageView(PageNumber);
                                    if (scrollView != null && scrollView.Content != null && m_viewportManager != null && m_documentManager != null)
                                        pagePoint = ConversionUtil.ConvertClientPointToPagePoint(actualPoint, this.PageNumber, scrollView.ContentSize, scrollView.Content.Height, m_viewportManager, m_documentManager.PageSizeMultiplier, this.PageLayoutMode);
                                }

                                // Candidates are ink annotations on this page whose Bounds contain
                                // the point. Signature ink is skipped below. Points are erased
                                // through DocumentView in Continuous layout and through
                                // SinglePageViewContainer otherwise, using the eraser pointer's
                                // thickness as the erase width.
                                var annotations = this.Annotations
                                    .Where(x => x is InkAnnotation && x.PageNumber == pageNumber && (x as InkAnnotation).Bounds.Contains(pagePoint))
                                    .ToList();

                                if (annotations.Count > 0)
                                {
                                    foreach (var annotation in annotations)
                                    {
                                        if ((annotation is InkAnnotation inkAnnotation) && !inkAnnotation.IsSignature)
                                        {
                                            if(this.PageLayoutMode == PageLayoutMode.Continuous)
                                                DocumentView?.EraseInkPoints(annotation, pagePoint, eraserPointer.Thickness);
                                            else
                                                SinglePageViewContainer?.EraseInkPoints(annotation, pagePoint, eraserPointer.Thickness);
                                        }
                                    }
                                }
                            }                            
                        }
                        break;
                    case PointerActions.Moved:
                        // eraserPointer is not null here because the enclosing condition already
                        // checked it.
                        if (actualPoint.Y < (eraserPointer.Bounds.Height / 4))
                        {
                            eraserPointer.IsVisible = false;
                        }
                        else
                        {
                            eraserPointer.IsVisible = true;
                        }
                        var x = ((float)actualPoint.X) - (this.AnnotationSettings.InkEraser.Thickness / 2);
                        var y = (float)(actualPoint.Y) - (this.AnnotationSettings.InkEraser.Thickness / 2);
                        var width = this.AnnotationSettings.InkEraser.Thickness;
                        var height = this.AnnotationSettings.InkEraser.Thickness;
                        AbsoluteLayout.SetLayoutBounds(eraserPointer, new RectF(x, y, width, height));
                        // Points are erased only while a press is active; otherwise a move just
                        // repositions the pointer.
                        if (eraserPressed)
                        {
                            if(DocumentView != null && ScrollView != null && m_viewportManager != null && m_documentManager != null)
                            {
                                int pageNumber = ConversionUtil.GetPageNumberFromClientPoint(actualPoint, m_viewportManager, this.PageLayoutMode);
                                var pagePoint = ConversionUtil.ConvertClientPointToPagePoint(actualPoint, pageNumber, ScrollView.ContentSize, DocumentView.Height, m_viewportManager, m_documentManager.PageSizeMultiplier, this.PageLayoutMode);
                                // In Single layout both the page number and the page point come
                                // from the current page and its single page view, replacing the
                                // values computed from the main views.
                                if (this.PageLayoutMode == PageLayoutMode.Single)
                                {
                                    pageNumber = this.PageNumber;
                                    var scrollView = this.GetCurrentSinglePageView(this.PageNumber);
                                    if (scrollView != null && scrollView.Content != null && m_viewportManager != null)
                                        pagePoint = ConversionUtil.ConvertClientPointToPagePoint(actualPoint, pageNumber, scrollView.ContentSize, scrollView.Content.Height, m_viewportManager, m_documentManager.PageSizeMultiplier, this.PageLayoutMode);
                                }

                                var annotations = this.Annotations
                                    .Where(x => x is InkAnnotation && x.PageNumber == pageNumber && (x as InkAnnotation).Bounds.Contains(pagePoint))
                                    .ToList();

                                if (annotations.Count > 0)
                                {
                                    foreach (var annotation in annotations)
                                    {                                        
                                        if ((annotation is InkAnnotation inkAnnotation) && !inkAnnotation.IsSignature)
                                        {
                                            if(this.PageLayoutMode == PageLayoutMode.Continuous)
                                                DocumentView?.EraseInkPoints(annotation, pagePoint, eraserPointer.Thickness);
                                            else
                                                SinglePageViewContainer?.EraseInkPoints(annotation, pagePoint, eraserPointer.Thickness);

                                            // LastTouchPoint advances only when an erase call is
                                            // made for this position, so the release handler works
                                            // on the last page erased on.
                                            LastTouchPoint = actualPoint;
                                        }
                                    }
                                }
                            }                            
                        }
                        break;
                    case PointerActions.Released:
                        eraserPressed = false;
                        break;

                }
            }
        }
        /// <summary>
        /// Ends an eraser stroke on pointer release: it compares the page's ink annotations with
        /// the backups taken on press, removes or reports changed ones, registers one change
        /// command and clears the backups. In stylus-only mode, non-stylus input just clears
        /// eraserPressed.
        /// </summary>
        private void M_panZoomListener_OnTouch(object sender, PointerEventArgs e)
        {            
            bool annotatePointer = true;            
            if (this.AnnotationSettings.Ink.TouchScreenInputMode == TouchScreenInputMode.Stylus && e.PointerDeviceType != PointerDeviceType.Stylus)
            {
                annotatePointer = false;
                eraserPressed = false;
            }
            if (this.AnnotationMode == AnnotationMode.InkEraser & annotatePointer)
            {
                // Only a release during an InkEraser interaction is handled, and m_viewportManager
                // is needed to map LastTouchPoint to a page.
                if (e.Action == PointerActions.Released && m_viewportManager != null)
                {
                    eraserPressed = false;                    
                    if (this.ScrollView != null)
                        this.ScrollView.IsScrolling = false;

                    // The page comes from LastTouchPoint, not the release point. It is the last
                    // page erased on, or the pressed page if nothing was erased during the drag.
                    int pageNumber = ConversionUtil.GetPageNumberFromClientPoint(LastTouchPoint, m_viewportManager, this.PageLayoutMode);
                    var inkAnnotations = this.Annotations
                                    .Where(x => x is InkAnnotation && x.PageNumber == pageNumber)
                                    .ToList();
                    int i = 0;
                    List<InkAnnotation> annotations = new List<InkAnnotation>();
                    List<List<List<float>>> oldPoints = new List<List<List<float>>>();
                    List<List<List<float>>> newPoints = new List<List<List<float>>>();
                    foreach (InkAnnotation annotation in inkAnnotations)
                    {
                        // Backups are paired with the page's ink annotations by index i. An
                        // annotation counts as edited when its PointsCollection is a different
                        // object from its backup's, because != on List compares references.
                        // Annotations past the backup count are skipped.
                        if (BackUpAnnotations != null && BackUpAnnotations.Count > 0 && i < BackUpAnnotations.Count && annotation.PointsCollection != BackUpAnnotations[i].PointsCollection)
                        {
                            //to get the edited annotations and it's points in collection for undo and redo operation
                            annotations.Add(annotation);
                            oldPoints.Add(BackUpAnnotations[i].PointsCollection);
                            newPoints.Add(annotation.PointsCollection);
                            // An annotation left with no strokes is removed through
                            // RemoveErasedInkAnnotation; one with strokes remaining raises
                            // AnnotationEdited instead.
                            if (annotation.PointsCollection.Count == 0)
                            {
                                RemoveErasedInkAnnotation(annotation);
                            }
                            else
                            {
                                var arg = new AnnotationEventArgs(annotation);
                                AnnotationEdited?.Invoke(this, arg);
                            }
                        }
                        i++;
                    }
                    // All annotations changed in this stroke go into one InkErasedCommand,
                    // together with their old and new point collections and callbacks that add and
                    // remove erased annotations. The stroke is therefore registered as a single
                    // change, after CheckChangeTrackerReady runs.
                    if (annotations.Count > 0)
                    {
                        CheckChangeTrackerReady();
                        InkErasedCommand command = new InkErasedCommand(annotations, oldPoints, newPoints, AddEraseredInkAnnotion, RemoveErasedInkAnnotation);
                        changeTracker?.RegisterChange(command);
                    }
                    // Backups are cleared on every eraser release so the next press starts a fresh
                    // snapshot; when nothing changed, no command is registered.
                    BackUpAnnotations?.Clear();
                }
            }
        }
        #endregion
    }
    #endregion
}
