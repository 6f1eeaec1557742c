/*
 * Creates page views for the pages around the viewport and passes viewport, search, selection and
 * annotation events on to them. When the viewport manager requests pages, their zero-based indexes
 * go into a requested list, and page views are added or removed on the dispatcher. A later
 * contents request renders each requested page and records it as rendered. The child-removed
 * handler prunes both lists whenever a page view leaves Children, so the page can be requested and
 * rendered again. Handlers find a page view by zero-based index, whose PageNumber is one higher,
 * and draw highlights when its content renders or at once if it already has.
 */
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Syncfusion.Pdf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using Syncfusion.Maui.Core;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Layouts;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents the document view of the PdfViewer.
    /// </summary>
    internal class PdfDocumentView : SfView
    {
        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether all pages require re-rendering due to device orientation change.
        /// </summary>
        internal bool RerenderRequiredOnOrientaitonChange
        {
            get;
            set;
        }

        #endregion

        #region Fields

        /// <summary>
        /// Supplies page bounds, page count and the current page, and raises the events wired in
        /// AssignViewportManager; AddChild returns without creating a view while this or its bounds
        /// are null.
        /// </summary>
        private ViewportManager m_viewportManager;
        private PdfDocumentManager m_documentManager;
        private AnnotationsLoader annotationsLoader;
        private TextInfoManager _textInfoManager;
        /// <summary>
        /// Zero-based indexes of pages whose views were requested. RequestPage adds to it,
        /// OnPagesRequested compares it with the wanted pages, RenderPagesContent renders all of
        /// it, and it is pruned when a page view leaves Children.
        /// </summary>
        private List<int> m_blankPageViewIndexes;
        /// <summary>
        /// Zero-based indexes of pages whose rendering RenderPage has started. It is created
        /// lazily, so null means no page has been rendered yet; refresh, search and viewport
        /// updates act only on pages listed here.
        /// </summary>
        private List<int> m_renderedPages;
        private TextSearchManager m_textSearchManager;
        /// <summary>
        /// Created on the first word selection and then reused for every page that shows selection
        /// ends.
        /// </summary>
        private SelectionEndHelper _selectionEndHelper;
        /// <summary>
        /// The last arguments given to ShowContextMenu; while Handled is true, highlight, zoom and
        /// scroll handling do not show the built-in context menu.
        /// </summary>
        private TextSelectionChangedEventArgs _selectionChangedEventArgs;

        #endregion

        #region Constructor

        internal PdfDocumentView()
        {
            // Centered in its parent; its own size is set through SizeTo.
            this.HorizontalOptions = LayoutOptions.Center;
            this.VerticalOptions = LayoutOptions.Center;

            // Keeps the requested and rendered index lists in step with Children, whichever method
            // removes a page view.
            this.ChildRemoved += PdfDocumentView_ChildRemoved;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Assigns properties for text information manager.
        /// </summary>
        /// <param name="textInfoManager">The text information manager instance.</param>
        internal void AssignTextInfoManager(TextInfoManager textInfoManager) 
        {
            _textInfoManager = textInfoManager;

            // A null manager is stored as given, and the selection methods below then do nothing.
            if(_textInfoManager != null) 
            {
                _textInfoManager.SelectionClearRequested += OnSelectionClearRequested;
                _textInfoManager.WordSelected += OnWordSelected;
            }
        }

        /// <summary>
        /// Assigns the text search manager to handle PDF search functionality.
        /// </summary>
        /// <param name="searchManager">The text search manager instance.</param>
        internal void AssignTextSearchManager(TextSearchManager searchManager)
        {
            m_textSearchManager = searchManager;

            if(m_textSearchManager != null)
            {
                // CurrentMatchChanged is not wired here; OnSearchStarted wires it when a search
                // begins.
                m_textSearchManager.SearchStarted += OnSearchStarted;
                m_textSearchManager.SearchEnded += OnSearchEnded;
            }
        }

        /// <summary>
        /// Assigns properties for document manager.
        /// </summary>
        /// <param name="documentManager">The document manager instance </param>
        internal void AssignDocumentManager(PdfDocumentManager documentManager)
        {
            // AddChild reads page rotation from this manager's loaded document and hands the
            // manager to each new page view.
            m_documentManager = documentManager;
        }

        /// <summary>
        /// Assigns properties for annotations loader.
        /// </summary>
        /// <param name="annotationsLoader">The annotations loader instance </param>
        internal void AssignAnnotationsLoader(AnnotationsLoader annotationsLoader)
        {
            // Does nothing unless a document manager is already assigned, so AssignDocumentManager
            // must come first; the loader is also handed to the document manager.
            if (annotationsLoader != null && m_documentManager != null)
            {
                m_documentManager.annotationsLoader = annotationsLoader;
                this.annotationsLoader = annotationsLoader;
                // Form widgets added later are routed to their page views through
                // FormWidgets_CollectionChanged.
                if (this.annotationsLoader.FormWidgets != null)
                    this.annotationsLoader.FormWidgets.CollectionChanged += FormWidgets_CollectionChanged;
            }
        }

        private void FormWidgets_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            // Only additions are handled, and removals, resets and moves are ignored. A widget
            // whose page has no view at that moment is skipped.
            if (e.Action == NotifyCollectionChangedAction.Add && e.NewItems != null)
            {
                foreach (Widget formWidget in e.NewItems)
                {
                    int pageIndex = formWidget.PageIndex;
                    // PageIndex is passed straight to GetPage as a zero-based index.
                    var pageView = GetPage(pageIndex);
                    pageView?.AddOrQueueFormWidget(formWidget);
                }
            }
        }

        /// <summary>
        /// Assigns properties for viewport manager.
        /// </summary>
        /// <param name="viewportManager">The viewport manager instance </param>
        internal void AssignViewportManager(ViewportManager viewportManager)
        {
            m_viewportManager = viewportManager;
            if (m_viewportManager != null)
            {
                // PagesRequested decides which page views exist and PageContentsRequested renders
                // them. The remaining events update rendered pages, zoom state and selection
                // state.
                m_viewportManager.PagesRequested += OnPagesRequested;
                m_viewportManager.PageContentsRequested += OnPageContentsRequested;
                m_viewportManager.ViewportChanged += OnViewportChanged;
                m_viewportManager.ZoomStarted += OnZoomStarted;
                m_viewportManager.ZoomEnded += OnZoomEnded;
                m_viewportManager.ScrollChanged += OnScrollChanged;
            }
        }

        internal void RefreshPages()
        {
            // Only pages whose rendering has started are refreshed; page views that exist but were
            // never rendered are left alone.
            if (m_renderedPages == null) 
                return;

            for (int i = 0; i < m_renderedPages.Count; i++)
            {
                RefreshContent(m_renderedPages[i]);
            }
        }

        internal void Unload()
        {
            // Both lists are cleared before the children go, so the child-removed handler has
            // nothing left to prune. The view collapses to zero size at once, while the children
            // are removed later on the dispatcher.
            m_blankPageViewIndexes?.Clear();
            m_renderedPages?.Clear();
            this.SizeTo(0, 0);
            DispatcherUtils.Dispatch(this, () =>
            {
                this.UnloadChildren();
            });
        }

        /// <summary>
        /// Sets only the requested size; Unload passes 0 by 0 to collapse the view.
        /// </summary>
        internal void SizeTo(double width, double height)
        {
            this.WidthRequest = width;
            this.HeightRequest = height;
        }

        internal void RemoveTextSelection()
        {
            // Visits every child, not only the selection page, so a menu or rectangles left on any
            // page are removed.
            for (int i = 0; i < Children.Count; i++)
            {
                var pageView = Children[i] as PdfPageView;
                if(pageView != null)
                {
                    pageView.ClearContextMenu();
                    pageView.ClearSelectionRectangles();
                }
            }
        }

        private void HighlightMatches(PdfPageView page)
        {
            // MatchCollection is keyed by zero-based page index, so page number 4 looks up key 3.
            // Every match on the page gets the other-matches color, and EmphasizeCurrentInstance
            // recolors the current match afterwards.
            if(m_textSearchManager != null && m_textSearchManager.MatchCollection.TryGetValue(page.PageNumber - 1, out var matches))
            {
                if(matches != null)
                {
                    var searchSettings = m_textSearchManager.Settings;
                    if(searchSettings != null)
                        page.AddSearchHighlights(matches, searchSettings.OtherMatchesHighlightColor);
                }
            }
        }

        /// <summary>
        /// Redraws the current selection on a page after its content has rendered. Line bounds go
        /// first, then the selection ends if the selection is bubble based and a helper exists,
        /// then the context menu unless the stored arguments were handled.
        /// </summary>
        internal void HighlightSelectedText(PdfPageView page)
        {
            if(_textInfoManager != null)
            {
                var selectionBounds = _textInfoManager.SelectedTextLineBoundsInPixels;
                page?.AddSelectionHighlights(selectionBounds);

                if(_textInfoManager.IsSelectionBubbleBased && _selectionEndHelper != null)
                {
                    page?.AddSelectionEnds(_selectionEndHelper);
                }

                if(_selectionChangedEventArgs != null && !_selectionChangedEventArgs.Handled)
                    page?.ShowContextMenu();
            }
        }

        /// <summary>
        /// Shows selection ends on the page of the new selection and sets the bubble flag that
        /// HighlightSelectedText and OnZoomEnded read; the flag stays unchanged when that page has
        /// no view or the sender is not a TextInfoManager.
        /// </summary>
        private void OnWordSelected(object? sender, EventArgs e)
        {
            var textInfoManager = sender as TextInfoManager;
            if (textInfoManager == null) return;

            if (_selectionEndHelper == null)
            {
                _selectionEndHelper = new SelectionEndHelper();
                if (_textInfoManager != null)
                    _selectionEndHelper.AssignTextInfoManager(_textInfoManager);
            }

            // CurrentSelectionPageNumber is one-based and GetPage takes a zero-based index, so a
            // selection on page 1 looks up index 0.
            var pageView = GetPage(textInfoManager.CurrentSelectionPageNumber - 1);
            if(pageView != null) 
            {
                pageView?.AddSelectionEnds(_selectionEndHelper);
                textInfoManager.IsSelectionBubbleBased = true;
            }
        }

        internal void SetFlowDirection(FlowDirection flowDirection)
        {
            // Only forwarded; the call is ignored when no text manager is assigned.
            _textInfoManager?.UpdateDirection(flowDirection);
        }

        internal void ShowContextMenu(TextSelectionChangedEventArgs e)
        {
            // Stored before the null check, so zoom, scroll and highlight handling honour Handled
            // even when no text manager is assigned.
            _selectionChangedEventArgs = e;

            if (_textInfoManager == null)
                return;

            var pageView = GetPage(_textInfoManager.CurrentSelectionPageNumber - 1);
            if (pageView != null && !e.Handled)
                pageView.ShowContextMenu();
        }

        internal void CopySelectedText()
        {
            if (_textInfoManager == null)
                return;

             // Copying is left to the page view that holds the current selection; nothing is
             // copied if that page has no view.
             var pageView = GetPage(_textInfoManager.CurrentSelectionPageNumber - 1);
            if (pageView != null)
                pageView.CopySelectedText();
        }

        /// <summary>
        /// Undoes OnWordSelected on the selection page by removing the rectangles, menu and ends
        /// and resetting the bubble flag, but only while that page still has a view.
        /// </summary>
        private void OnSelectionClearRequested(object? sender, EventArgs e)
        {
            var textInfoManager = sender as TextInfoManager;
            if (textInfoManager == null)
                return;

            var pageView = GetPage(textInfoManager.CurrentSelectionPageNumber - 1);
            if(pageView != null)
            {
                pageView.ClearSelectionRectangles();
                pageView.ClearContextMenu();
                pageView.RemoveSelectionEnds();
                textInfoManager.IsSelectionBubbleBased = false;
            }
        }

        /// <summary>
        /// Returns the page view for a zero-based index, or null when no child has page number
        /// index + 1. The bounds check also rejects the -1 that GetChildIndex returns.
        /// </summary>
        private PdfPageView? GetPage(int pageIndex)
        {
            var index = GetChildIndex(pageIndex);
            if (index >= 0 && index < Children.Count)
            {
                var page = Children[index] as PdfPageView;
                if (page != null)
                    return page;
            }
            return null;
        }

        /// <summary>
        /// Scrolls to the current match only when it lies outside the viewport. The rectangle is
        /// picked from the page's list by CurrentInstanceItemIndex; with no viewport manager the
        /// comparison with false fails and nothing moves.
        /// </summary>
        private void ShowCurrentInstance(int matchPageIndex, DisplayPosition displayLocation)
        {
            if (m_textSearchManager != null && m_textSearchManager.MatchCollection != null && m_textSearchManager.MatchCollection.ContainsKey(matchPageIndex))
            {
                var rectanglesCollection = m_textSearchManager.MatchCollection[matchPageIndex];
                if (rectanglesCollection != null)
                {
                    var boundsToShowMatches = rectanglesCollection[m_textSearchManager.CurrentInstanceItemIndex];
                    if (m_viewportManager?.IsRectInsideViewport(boundsToShowMatches, matchPageIndex) == false)
                    {
                        m_viewportManager?.GoToPageAndBounds(matchPageIndex, boundsToShowMatches, displayLocation);
                    }
                }
            }
        }


        /// <summary>
        /// Recolors the current match only on the page that holds it; other pages are left
        /// unchanged.
        /// </summary>
        private void EmphasizeCurrentInstance(PdfPageView page)
        {
            if (m_textSearchManager == null || m_textSearchManager.Settings == null)
                return;

            int currentInstancePageIndex = m_textSearchManager.CurrentInstancePageIndex;
            if (currentInstancePageIndex == page.PageNumber - 1)
            {
                page.ChangeMatchColor(m_textSearchManager.CurrentInstanceItemIndex, m_textSearchManager.Settings.CurrentMatchHighlightColor);
            }
        }

        /// <summary>
        /// Gives the previous match the other-matches color again when this page held it, so after
        /// a move only one match keeps the current color.
        /// </summary>
        private void DeEmphasizePreviousInstance(PdfPageView page)
        {
            if (m_textSearchManager == null || m_textSearchManager.Settings == null)
                return;

            int previousInstancePageIndex = m_textSearchManager.PreviousInstancePageIndex;
            if (previousInstancePageIndex == page.PageNumber - 1)
            {
                page.ChangeMatchColor(m_textSearchManager.PreviousInstanceItemIndex, m_textSearchManager.Settings.OtherMatchesHighlightColor);
            }
        }

        /// <summary>
        /// Finds the page view whose one-based PageNumber equals index + 1 and returns its position
        /// in Children, or -1 when there is none. Positions follow insertion order, not page order.
        /// </summary>
        private int GetChildIndex(int pageIndex)
        {
            return Children.IndexOf(Children.OfType<PdfPageView>().FirstOrDefault(page => page.PageNumber == pageIndex + 1)!);
        }

        private void RefreshContent(int pageIndex)
        {
            if (m_renderedPages == null)
                return;

            // Pages not in the rendered list have no content to refresh.
            if (m_renderedPages.Contains(pageIndex))
            {
                var index = GetChildIndex(pageIndex);
                if (index == -1)
                    return;

                if (Children[index] is PdfPageView pageView)
                {
                    pageView.RefreshContent();
                }
            }
        }

        /// <summary>
        /// Removes every handler the two managers may hold, including CurrentMatchChanged, which is
        /// otherwise removed only when a search ends; WireSelectionEvents adds back only the two
        /// selection handlers.
        /// </summary>
        internal void UnwireSelectionAndTextSearchEvents()
        {
            if (_textInfoManager != null)
            {
                _textInfoManager.SelectionClearRequested -= OnSelectionClearRequested;
                _textInfoManager.WordSelected -= OnWordSelected;
            }

            if (m_textSearchManager != null)
            {
                m_textSearchManager.SearchStarted -= OnSearchStarted;
                m_textSearchManager.SearchEnded -= OnSearchEnded;
                m_textSearchManager.CurrentMatchChanged -= OnCurrentMatchChanged;
            }
        }

        internal void WireSelectionEvents()
        {
            if (_textInfoManager != null)
            {
                _textInfoManager.SelectionClearRequested += OnSelectionClearRequested;
                _textInfoManager.WordSelected += OnWordSelected;
            }
        }

        /// <summary>
        /// Starts rendering each listed page, then clears the orientation flag so later content
        /// requests skip pages already rendered.
        /// </summary>
        private void RenderPagesContent(List<int> pages)
        {
            for (int i = 0; i < pages.Count; i++)
            {
                RenderPage(pages[i]);
            }

            RerenderRequiredOnOrientaitonChange = false;
        }

        /// <summary>
        /// Updates the Annotation view depending on the property changed in Annotation.
        /// </summary>
        /// <param name="annotation">The current annotation.</param>
        /// <param name="propertyToUpdate">The property to be updated.</param>
        internal void UpdateAnnotationView(Annotation? annotation, string propertyToUpdate)
        {
            // When the annotation's page has no view, SetMarkAnnotationViewDirty(false) is called
            // on the annotation instead of updating a view.
            if (annotation != null)
            {
                var pageView = GetPage(annotation.PageNumber - 1);
                if (pageView != null)
                {
                    pageView.UpdateAnnotationView(annotation, propertyToUpdate);
                }
                else
                {
                    annotation.SetMarkAnnotationViewDirty(false);
                }
            }
        }

        /// <summary>
        /// Records the page as rendered, then on the dispatcher renders its content followed by its
        /// form fields and annotations. A page already listed is skipped unless
        /// RerenderRequiredOnOrientaitonChange is set. Inside the dispatched action, annotation and
        /// form-field rendering runs only while that flag is clear.
        /// </summary>
        private void RenderPage(int pageIndex)
        {
            if (m_renderedPages == null)
                m_renderedPages = new List<int>();
            else if (m_renderedPages.Contains(pageIndex)) 
            {
                if (!RerenderRequiredOnOrientaitonChange) 
                    return;
            }

            // Guarded so that the re-render case does not add the index twice.
            if (!m_renderedPages.Contains(pageIndex))
                m_renderedPages?.Add(pageIndex);

            DispatcherUtils.Dispatch(this, () =>
            {
                // The child position is looked up when the action runs, because page views can be
                // added or removed between queueing and running; a page no longer present is
                // skipped.
                var index = GetChildIndex(pageIndex);
                if (index != -1 && Children.Count > index && Children[index] is PdfPageView pageView)
                {
                    // Each render adds one subscription, and OnContentRendered removes it when it
                    // fires.
                    pageView.ContentRendered += OnContentRendered;
                    pageView?.RenderContent();

                    if (!RerenderRequiredOnOrientaitonChange)
                    {
                        if (annotationsLoader != null && pageView != null)
                        {
                            // Form fields are rendered only when the loader's collection is an
                            // ObservableCollection<FormField> with at least one item; annotations
                            // are rendered either way.
                            if(annotationsLoader.FormFields is ObservableCollection<FormField> formFields && formFields.Any())
                                annotationsLoader.RenderFormFields(pageView);
                            annotationsLoader.RenderAnnotations(pageView);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Add the new annotation to the document.
        /// </summary>
        /// <param name="annotation">The Instance of an annotation.</param>
        internal void AddAnnotation(Annotation annotation)
        {
            // An annotation with ZOrder -1 goes above the others on its page: with existing
            // ZOrders 0 and 2 it gets 3, and with none it gets 0. The query runs before the
            // dispatched add, so the new annotation does not count itself.
            if (annotationsLoader != null && annotationsLoader.Annotations != null)
            {
                var repeatedAnnotations = annotationsLoader.Annotations.Where(x => x.PageNumber == annotation.PageNumber);
                if (annotation.ZOrder == -1)
                    annotation.ZOrder = repeatedAnnotations.Count() > 0 ? repeatedAnnotations.Max(x => x.ZOrder) + 1 : 0;
                
                // Adding to the collection, placing the annotation on its page view and updating
                // the removed collection all happen in one dispatched action; without a page view
                // the placement is skipped.
                DispatcherUtils.Dispatch(this, () =>
                {
                    annotationsLoader?.Annotations?.Add(annotation);
                    var pageView = GetPage(annotation.PageNumber - 1);
                    pageView?.AddOrQueueAnnotation(annotation);
                    annotationsLoader?.UpdateRemovedAnnotationCollection(annotation, false);
                });
            }
        }

        internal void SetTextInfoManager()
        {
            if(m_renderedPages != null) 
            {
                // Each dispatched action captures its own page index, because a foreach variable
                // is new on each iteration; a page whose view is gone when the action runs is
                // skipped.
                foreach(int renderedPageNumber in m_renderedPages)
                {
                    DispatcherUtils.Dispatch(this, () =>
                    {
                        var pageView = GetPage(renderedPageNumber);
                        if (pageView != null)
                            pageView.SetTextInfoManager();
                    });
                }
            }
        }

        internal void CloseComboBoxListView()
        {
            // Covers every page view present, whether rendered or not.
            for(int i = 0; i < Children.Count; i++)
            {
                var pageView = Children[i] as PdfPageView;
                if (pageView != null)
                {
                    pageView.CloseAllComboBoxListView();
                }
            }
        }

        internal void UnfocusFormFields()
        {
            for (int i = 0; i < Children.Count; i++)
            {
                var pageView = Children[i] as PdfPageView;
                if (pageView != null)
                {
                    pageView.UnfocusFormFields();
                }
            }
        }

        /// <summary>
        /// Page numbers are one-based, so erasing on page 1 targets index 0; nothing happens if
        /// that page has no view.
        /// </summary>
        internal void EraseInkPoints(Annotation annotation, PointF touchPoint, float eraserThickness)
        {
            var pageView = GetPage(annotation.PageNumber - 1);
            pageView?.EraseInkPoints(annotation, touchPoint, eraserThickness);
        }

        /// <summary>
        /// Only the view of that one-based page number is updated, and only if it exists.
        /// </summary>
        internal void InkEraserThicknessChanged(int pageNumber)
        {
            var pageView = GetPage(pageNumber - 1);
            pageView?.UpdateInkEraserThickness();
        }

        /// <summary>
        /// Remove the annotation from the document.
        /// </summary>
        /// <param name="annotation">The Instance of an annotation.</param>
        internal void RemoveAnnotation(Annotation annotation)
        {
            // Runs immediately rather than on the dispatcher as AddAnnotation does;
            // UpdateRemovedAnnotationCollection gets true here, where the add path passes false.
            if (annotation != null)
            {
                annotationsLoader?.Annotations?.Remove(annotation);
                var pageView = GetPage(annotation.PageNumber - 1);
                pageView?.RemoveAnnotation(annotation);
                annotationsLoader?.UpdateRemovedAnnotationCollection(annotation, true);
            }
        }

        /// <summary>
        /// Sets the annotation to its inital state like resizing.
        /// </summary>
        /// <param name="annotation">The Instance of an annotation.</param>
        internal void SelectAnnotation(Annotation annotation)
        {
            // The flag is set whether or not the page has a view.
            annotation.IsSelected = true;
            var pageView = GetPage(annotation.PageNumber - 1);
            pageView?.SelectAnnotation(annotation);
        }


        /// <summary>
        /// Deselect the annotation from page and hide the UI.
        /// </summary>
        /// <param name="annotation">The Instance of an annotation.</param>
        internal void DeselectAnnotation(Annotation annotation)
        {
            if (annotation != null)
            {
                annotation.IsSelected = false;
                var pageView = GetPage(annotation.PageNumber - 1);
                if (pageView != null)
                    pageView?.DeselectAnnotation(annotation);
                else
                {
                    // Without a page view, OnAnnotationDeselected is called on the loader directly
                    // with new arguments for this annotation.
                    annotationsLoader?.OnAnnotationDeselected(new Syncfusion.Maui.PdfViewer.AnnotationEventArgs(annotation));
                }
            }
        }

        /// <summary>
        /// Queues a view for each index, then empties the list it was given, which is the request
        /// list built in OnPagesRequested.
        /// </summary>
        private void RequestPages(List<int> pageIndexes)
        {
            for (int i = 0; i < pageIndexes.Count; i++)
            {
                int pageIndex = pageIndexes[i];
                RequestPage(pageIndex);
            }

            pageIndexes.Clear();
        }

        private void RequestPage(int pageIndex)
        {
            if (m_blankPageViewIndexes == null)
                m_blankPageViewIndexes = new List<int>();

            // The index is recorded at once while the view is added later on the dispatcher, so
            // the next comparison in OnPagesRequested already counts the page as requested.
            m_blankPageViewIndexes?.Add(pageIndex);
            DispatcherUtils.Dispatch(this, () => AddChild(pageIndex));
        }

        private void AddChild(int pageIndex)
        {
            if (m_viewportManager == null || m_viewportManager.PagesBoundsInfo == null)
                return;

            // pageIndex must lie within PagesBoundsInfo. Rect is a struct, so the X that
            // LayoutView changes belongs to a copy and the stored bounds stay as they are.
            Rect pageBounds = m_viewportManager.PagesBoundsInfo[pageIndex];

            PdfPageView view = new PdfPageView
            {
                PageNumber = pageIndex + 1
            };

            // The busy indicator starts before any content exists; rotation is copied from the
            // document page only when a document is loaded.
            view.StartShowBusy();
            if (m_documentManager != null && m_documentManager.LoadedDocument != null)
            {
                PdfPageBase page = m_documentManager.LoadedDocument.Pages[pageIndex];
                view.PdfPageRotateAngle = page.Rotation;
            }
            // The new view gets the managers and loader this view holds right now, so they must be
            // assigned before pages are requested.
            view.AssignViewportManager(m_viewportManager);
            view.AssignDocumentManager(m_documentManager);
            view.AssignTextInfoManager(_textInfoManager);
            view.AssignAnnotationsLoader(annotationsLoader);
            LayoutView(view, pageBounds);
            
            Children.Add(view);
        }

        private void LayoutView(View view, Rect pageBounds)
        {
            // Only X is proportional: 0.5 places the page in the horizontal middle of the parent,
            // while Y, width and height stay absolute from the viewport's bounds.
            AbsoluteLayout.SetLayoutFlags(view, AbsoluteLayoutFlags.XProportional);
            pageBounds.X = 0.5;
            AbsoluteLayout.SetLayoutBounds(view, pageBounds);
        }

        private void UnloadChildren()
        {
            var count = Children.Count;
            // Runs from the end backwards so that removing a child does not shift the positions
            // still to visit; each removal raises ChildRemoved.
            for (int i = count - 1; i >= 0; i--)
            {
                if (Children[i] is PdfPageView pageView)
                {
                    Children.Remove(pageView);
                    if (_textInfoManager != null)
                        _textInfoManager.CancelExtractTextProcess(pageView.PageNumber);
                    pageView.Unload();
                    pageView.Handler = null;
                }
            }
        }

        private void RemovePages(List<int> pageIndexes)
        {
            for (int i = 0; i < pageIndexes.Count; i++)
            {
                int pageIndex = pageIndexes[i];
                RemovePage(pageIndex);
            }

            pageIndexes.Clear();
        }

        private void RemovePage(int pageIndex)
        {
            // The child position is taken now but used later; RemoveChild checks it against the
            // count and type at that time and ignores -1.
            int childIndex = GetChildIndex(pageIndex);
            DispatcherUtils.Dispatch(this, () => RemoveChild(childIndex));
        }

        private void RemoveChild(int childIndex)
        {
            if (childIndex != -1)
            {
                PdfPageView? pageView;
                if (Children.Count > childIndex && Children[childIndex] is PdfPageView view)
                {
                    pageView = view;
                }
                else
                {
                    pageView = null;
                }

                if (pageView != null)
                {
                    Children.Remove(pageView);
                    if (_textInfoManager != null)
                        _textInfoManager.CancelExtractTextProcess(pageView.PageNumber);
                    // Unlike UnloadChildren, this calls UnloadForCurrentPage and leaves the
                    // handler attached.
                    pageView.UnloadForCurrentPage();
                }
            }
        }

        private void PdfDocumentView_ChildRemoved(object? sender, ElementEventArgs e)
        {
            if (e.Element is PdfPageView pageView)
            {
                // Page number 5 removes index 4 from both lists, so a later request or render
                // treats that page as new.
                var currentPageIndex = pageView.PageNumber - 1;
                m_renderedPages?.RemoveAll(x => x == currentPageIndex);
                m_blankPageViewIndexes?.RemoveAll(x => x == currentPageIndex);
            }
        }

        private void OnContentRendered(object? sender, EventArgs e)
        {
            // Runs on the dispatcher and drops the subscription first, so rendering the same view
            // again depends on the new subscription RenderPage adds.
            DispatcherUtils.Dispatch(this, () =>
            {
                var pageView = sender as PdfPageView;
                if(pageView != null) 
                {
                    pageView.ContentRendered -= OnContentRendered;

                    // Matches are drawn only after the search has found some, and the current
                    // match is recolored after the page's matches so its color takes precedence.
                    if (m_textSearchManager != null && m_textSearchManager.MatchCollection.Count > 0)
                    {
                        HighlightMatches(pageView);
                        EmphasizeCurrentInstance(pageView);
                    }

                    // The selection is redrawn only on the page that holds it.
                    if (_textInfoManager != null && _textInfoManager.CurrentSelectionPageNumber == pageView.PageNumber)
                        HighlightSelectedText(pageView);
                }
            });
        }

        /// <summary>
        /// Called as the search parses pages, and draws matches on the page just parsed if it is
        /// rendered and its content is ready. Pages that are not ready get their highlights from
        /// OnContentRendered, so either order ends with highlights drawn.
        /// </summary>
        internal void OnSearchProgress(TextSearchProgressEventArgs e)
        {
            if(m_textSearchManager is TextSearchManager textSearchManager)
            {
                var searchResults = textSearchManager.SearchResults;
                if (searchResults == null || searchResults.TotalMatchesCount == 0)
                    return;

                // Read before dispatching, so the action works on the page parsed at call time
                // even if parsing has moved on.
                var pageIndex = searchResults.CurrentParsedPageIndex;
                DispatcherUtils.Dispatch(this, () =>
                {
                    if (m_renderedPages != null && m_renderedPages.Contains(pageIndex) && textSearchManager.MatchCollection[pageIndex] != null)
                    {
                        var pageView = GetPage(pageIndex);
                        if (pageView != null && pageView.IsContentRendered)
                        {
                            HighlightMatches(pageView);
                            EmphasizeCurrentInstance(pageView);
                        }
                    }
                });
            }
        }
        
        private void OnSearchEnded(object? sender, EventArgs e)
        {
            // The annotations loader is told that the search has stopped, as OnSearchStarted tells
            // it that one has started.
            if (annotationsLoader != null) 
                annotationsLoader.IsSearchStarted = false;

            if (sender is TextSearchManager textSearchManager)
            {
                if(m_renderedPages != null && m_renderedPages.Count > 0)
                {
                    // Every rendered page loses its search rectangles and has its text manager set
                    // again; the list is read when the action runs.
                    DispatcherUtils.Dispatch(this, () =>
                    {
                        for(int i = 0;i < m_renderedPages.Count;i++)
                        {
                            var pageView = GetPage(m_renderedPages[i]);
                            pageView?.ClearSearchRectangles();
                            pageView?.SetTextInfoManager();
                        }
                    });
                }

                // Current-match tracking stops until the next search starts or
                // InvokeMatchingTextChanged wires it again.
                textSearchManager.CurrentMatchChanged -= OnCurrentMatchChanged;
            }
        }

        private void OnSearchStarted(object? sender, EventArgs e)
        {
            if (annotationsLoader != null) 
                annotationsLoader.IsSearchStarted = true;

            if (sender is TextSearchManager textSearchManager)
            {
                // Current-match changes are followed only while a search runs, and the first match
                // is brought into view at the start position.
                textSearchManager.CurrentMatchChanged += OnCurrentMatchChanged;

                int pageIndex = textSearchManager.CurrentInstancePageIndex;
                this.ShowCurrentInstance(pageIndex, DisplayPosition.Start);
            }
        }

        internal void InvokeMatchingTextChanged()
        {
            if (m_textSearchManager != null)
                m_textSearchManager.CurrentMatchChanged += OnCurrentMatchChanged;
        }

        /// <summary>
        /// Shows the new match with Auto placement while the search is still progressing, and
        /// centered otherwise. It then recolors the new current match and restores the previous
        /// one, each only if its page has a view; both indexes are zero-based.
        /// </summary>
        private void OnCurrentMatchChanged(object? sender, EventArgs e)
        {
            if (sender is TextSearchManager textSearchManager)
            {
                int pageIndex = textSearchManager.CurrentInstancePageIndex;
                if (textSearchManager.IsSearchProgressing)
                {
                    this.ShowCurrentInstance(pageIndex, DisplayPosition.Auto);
                }
                else
                    this.ShowCurrentInstance(pageIndex, DisplayPosition.Center);

                var currentInstancePage = GetPage(pageIndex);
                if (currentInstancePage != null)
                    EmphasizeCurrentInstance(currentInstancePage);

                var prevInstancePage = GetPage(textSearchManager.PreviousInstancePageIndex);
                if (prevInstancePage != null)
                    DeEmphasizePreviousInstance(prevInstancePage);

            }
        }

        /// <summary>
        /// Each rendered page that reports it needs it redraws only its viewport region; listed
        /// pages without a view are skipped.
        /// </summary>
        private void OnViewportChanged(object? sender, EventArgs e)
        {
            if (m_renderedPages == null)
                return;

            for (int i = 0; i < m_renderedPages.Count; i++)
            {
                var index = GetChildIndex(m_renderedPages[i]);
                if (index == -1)
                    continue;

                if(Children.Count > index && Children[index] is PdfPageView pageView)
                {
                    if (pageView.IsViewportRenderingRequired)
                    {
                        pageView?.RenderViewportRegion();
                    }
                }
            }
        }

        /// <summary>
        /// Adds one neighbouring page on each side of the visible pages and brings the page views
        /// in line with the result. Visible pages 5 and 3 sort to [3, 5], gain 2 in front and, with
        /// 10 pages, 6 at the end, giving [2, 3, 5, 6]. Page 0 gets no page in front and the last
        /// page none after; the event's own list is changed in place.
        /// </summary>
        private void OnPagesRequested(object? sender, PagesChangedEventArgs e)
        {
            if (e == null)
                return;

            if (e.CurrentPages != null && e.CurrentPages.Count > 0)
            {
                var currentPagesIndexes = e.CurrentPages;
                currentPagesIndexes.Sort();

                if(currentPagesIndexes.Count > 0 && currentPagesIndexes[0] > 0)
                {
                    currentPagesIndexes.Insert(0, currentPagesIndexes[0] - 1);
                }

                if(m_viewportManager != null && (currentPagesIndexes[currentPagesIndexes.Count - 1] < m_viewportManager.PageCount - 1))
                {
                    currentPagesIndexes.Add(currentPagesIndexes[currentPagesIndexes.Count - 1] + 1);
                }

                List<int>? pagesToRequest = null;
                List<int>? pagesToRemove = null;

                // Compared against the requested list, not the rendered one, and removals are
                // queued before new requests.
                CollectionUtils.CompareLists(m_blankPageViewIndexes, currentPagesIndexes, out pagesToRequest, out pagesToRemove);

                if (pagesToRemove != null && pagesToRemove.Count > 0)
                    this.RemovePages(pagesToRemove);

                if (pagesToRequest != null && pagesToRequest.Count > 0)
                    this.RequestPages(pagesToRequest);
            }

            // Handled is set even when no pages were given.
            e.Handled = true;
        }

        /// <summary>
        /// Renders every requested page; RenderPage skips those already rendered unless the
        /// orientation flag is set.
        /// </summary>
        private void OnPageContentsRequested(object? sender, EventArgs e)
        {
            if (m_blankPageViewIndexes != null && m_blankPageViewIndexes.Count > 0)
            {
                this.RenderPagesContent(m_blankPageViewIndexes);
            }
        }

        /// <summary>
        /// When a zoom starts, the current page hides its selection ends and context menu, clears
        /// the pressed pointer position and marks itself as zooming.
        /// </summary>
        private void OnZoomStarted(object? sender, EventArgs e)
        {
            if(m_viewportManager == null) 
                return;

            var index = GetChildIndex(m_viewportManager.CurrentPageNumber - 1);
            if (index == -1)
                return;

            PdfPageView? pageView = Children.Count > index && Children[index] is PdfPageView view ? view : null;
            if (pageView != null) 
            {
                pageView.IsZoomStarted = true;
                pageView.RemoveSelectionEnds();
                pageView.ClearContextMenu();
                pageView.PointerPressedPosition = null;
            }
        }

        /// <summary>
        /// Clears the zoom flag on the current page, then restores selection ends and the menu
        /// there if the selection lies on that page. A missing page view ends the method early,
        /// while handled selection arguments stop only the restore, not the flag reset.
        /// </summary>
        private void OnZoomEnded(object? sender, EventArgs e)
        {
            PdfPageView? currentPage = null;
            if (m_viewportManager != null)
            {
                var index = GetChildIndex(m_viewportManager.CurrentPageNumber - 1);
                if (index == -1)
                    return;

                if (Children.Count > index && Children[index] is PdfPageView pageView)
                {
                    if (pageView != null)
                    {
                        currentPage = pageView;
                        pageView.IsZoomStarted = false;
                    }
                }
            }
            

            if(_selectionChangedEventArgs != null && _selectionChangedEventArgs.Handled)
                return;

            if (m_viewportManager == null)
                return;

            if (_textInfoManager != null)
            {
                // Ends come back only for a bubble-based selection, and the menu only when there
                // are selected line bounds.
                if(_selectionEndHelper != null && _textInfoManager.IsSelectionBubbleBased && _textInfoManager.CurrentSelectionPageNumber == currentPage?.PageNumber) 
                {
                    currentPage?.AddSelectionEnds(_selectionEndHelper);
                }

                if(_textInfoManager.CurrentSelectionPageNumber == currentPage?.PageNumber && _textInfoManager.SelectedTextLineBoundsInPixels.Count > 0)
                    currentPage?.ShowContextMenu();
            }
        }

        /// <summary>
        /// Clears and shows the menu again on the current page so it follows the scroll. This
        /// happens only when that page holds the selection, has selection rectangles, and the
        /// selection arguments were not handled.
        /// </summary>
        private void OnScrollChanged(object? sender, EventArgs e)
        {
            if (_selectionChangedEventArgs != null && _selectionChangedEventArgs.Handled)
                return;

            if (m_viewportManager == null || _textInfoManager == null)
                return;

            var index = GetChildIndex(m_viewportManager.CurrentPageNumber - 1);
            if (index == -1)
                return;

            PdfPageView? pageView = Children.Count > index && Children[index] is PdfPageView view ? view : null;
            if (pageView != null) 
            {
                if (_textInfoManager.CurrentSelectionPageNumber != pageView.PageNumber)
                    return;

                // Returns when the page's selection rectangle list is empty; a null list does not
                // return here.
                if (pageView?.m_selectionRectangles?.Count <= 0 || pageView?.m_selectionRectangles?.Count == 0)
                    return;

                pageView?.ClearContextMenu();
                pageView?.ShowContextMenu();
            }
        }

        /// <summary>
        /// Removes, unloads and disposes each page view from the end backwards, then drops the
        /// references to the managers, the loader and the selection arguments.
        /// </summary>
        internal void Dispose()
        {
            var count = Children.Count;
            for (int i = count- 1; i >= 0; i--)
            {
                if (Children[i] is PdfPageView pageView)
                {
                    Children.Remove(pageView);
                    pageView.Unload();
                    pageView.Dispose();
                }
            }

            if (_textInfoManager != null)
                _textInfoManager = null;

            if (_selectionChangedEventArgs != null)
                _selectionChangedEventArgs = null;

            if (annotationsLoader != null)
                annotationsLoader = null;

            if (m_viewportManager != null)
                m_viewportManager = null;

            if (m_documentManager != null)
                m_documentManager = null;
        }

        #endregion

    }

    /// <summary>
    /// An image that shows page content from a stream. It takes ownership of each stream given to
    /// SetSource and disposes it when the next one arrives or DisposeSource runs.
    /// </summary>
    internal class PdfPageContentView : Microsoft.Maui.Controls.Image
    {
        #region Fields

        private Stream? m_currentContentStream;

        #endregion

        #region Methods

        internal void SetSource(Stream source)
        {
            // A null stream, or one that is not both readable and writable, is ignored and the
            // current image stays.
            if (source != null && !IsStreamClosed(source))
            {
                // The content is copied so the image reads its own buffer. The factory rewinds the
                // copy to 0 on every call, so each load reads the whole image; CopyTo starts at
                // the source's current position.
                var copiedStream = new MemoryStream();
                source.CopyTo(copiedStream);
                Source = ImageSource.FromStream(() =>
                {
                    copiedStream.Position = 0;
                    return copiedStream;
                });

                // The old stream is disposed only after the new source is set, and the caller's
                // stream, not the copy, is kept for the next disposal.
                DisposeCurrentStream();
                m_currentContentStream = source;
            }
        }

        private bool IsStreamClosed(Stream stream)
        {
            // A disposed MemoryStream reports false for both, so it counts as closed; a read-only
            // stream also counts as closed.
            return !stream.CanRead || !stream.CanWrite;
        }

        internal void DisposeSource()
        {
            // The stream factory is cleared before the source itself, so the old image source no
            // longer refers to it.
            if (Source is StreamImageSource streamImageSource)
                streamImageSource.Stream = null;

            Source = null;
            DisposeCurrentStream();
        }

        private void DisposeCurrentStream()
        {
            if (m_currentContentStream != null)
            {
                m_currentContentStream.Dispose();
                m_currentContentStream = null;
            }
        }

        #endregion
    }
}
