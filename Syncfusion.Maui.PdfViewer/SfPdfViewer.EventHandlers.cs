/*
 * Turns change notifications from the scroll view, viewport manager, document manager, annotation
 * loader and password dialog into updates of the viewer's bindable properties, toolbar button
 * states and popup views. Loading starts once the scroll view is loaded, or on its first size
 * change, which sets m_isControlLoaded and calls LoadDocument. A password request or a failure
 * goes through the password dialog, which calls LoadDocument again. A successful parse ends in
 * OnDocumentLoadingCompleted, which sizes the content through the dispatcher and then calls
 * OnDocumentLoaded to apply pending layout and navigation requests and raise DocumentLoaded. The
 * remaining helpers create popup views as hidden children and show or hide them by toggling
 * IsVisible.
 */
using Syncfusion.Maui.GridCommon.ScrollAxis;
using Syncfusion.Licensing;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// SfPdfViewer is a powerful PDF viewer that can be integrated with your NET MAUI app to render PDF documents which supports scrolling, zooming, text selection, annotation, and printing across Android, iOS, Windows, and Mac platforms.
    /// </summary>
    public partial class SfPdfViewer : SfView, IThemeElement, ITouchListener
    {
         #region Properties

        /// <summary>
        /// Callback for the zoom bindable property, called after each change of its value; it
        /// drives the active view to the new zoom, refreshes annotation state and may reset
        /// ZoomMode.
        /// </summary>
        private static void OnZoomChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is SfPdfViewer pdfViewer)
            {
                // newValue is unboxed straight to double, so the property must hold a double or
                // the cast throws.
                var zoom = (double)newValue;

                if (pdfViewer.PageLayoutMode == PageLayoutMode.Continuous)
                {
                    if (pdfViewer.ScrollView != null)
                    {
                        // ZoomTo runs only when the scroll view's own factor differs. Example: a
                        // pinch sets the scroll view to 1.5, OnScrollViewPropertyChanged copies
                        // 1.5 into ZoomFactor, and this callback finds both equal and skips
                        // ZoomTo, so the change does not loop back. Before the scroll view exists,
                        // ZoomTo is always called.
                        if(pdfViewer.ScrollView.ZoomFactor != zoom)
                            pdfViewer.ZoomTo(zoom);
                    }
                    else
                        pdfViewer.ZoomTo(zoom);
                }
                
               else
                {
                    // In single-page layout the check is made against the page view for the
                    // current PageNumber; if that view cannot be found, no zoom is applied at all.
                    if (pdfViewer.SinglePageViewContainer != null)
                    {
                        var currentSinglePageView = pdfViewer.GetCurrentSinglePageView(pdfViewer.PageNumber);
                        if (currentSinglePageView != null)
                        {
                            if (currentSinglePageView.ZoomFactor != zoom)
                                pdfViewer.ZoomTo(zoom);
                        }
                    }
                    else
                        pdfViewer.ZoomTo(zoom);
                }

                // The value is set through the AnnotationConstants type rather than on this
                // instance, before the annotations are refreshed and the sticky note is
                // repositioned, so those steps read the new zoom.
                AnnotationConstants.ZoomFactor = zoom;
                pdfViewer?.annotationsLoader?.RefreshAnnotations();
                pdfViewer?.PositionStickyNoteOnZoom();

                // Only a zoom change made outside a zoom-mode switch, single-page scroll view
                // setup or a new document load drops the mode back to Default; zooms made by those
                // steps keep the current mode.
                if (pdfViewer != null && !pdfViewer.IsZoomModeChanging && !pdfViewer.IsSinglePageScrollViewInitializing && !pdfViewer.m_newDocumentLoad)
                    pdfViewer.ZoomMode = ZoomMode.Default;

                // The mobile zoom view is shown only if its item is already marked visible and the
                // mode is Default; the next block hides it in any other mode.
                if (pdfViewer.TopToolbarMobile != null && pdfViewer.TopToolbarMobile.ZoomView?.View is View view && pdfViewer.TopToolbarMobile.ZoomView.IsVisible && pdfViewer.ZoomMode == ZoomMode.Default)
                {
                    view.IsVisible = true;
                }
                if (pdfViewer.TopToolbarMobile != null && pdfViewer.TopToolbarMobile.ZoomView?.View is View viewMode && pdfViewer.ZoomMode != ZoomMode.Default)
                {
                    viewMode.IsVisible = false;
                }
            }
        }

        #endregion

        #region Events handlers

        /// <summary>
        /// Routes two scroll view properties, then recomputes the desktop previous and next buttons
        /// on every change, except when a ViewportHeight change arrives before the document is
        /// loaded, which returns before any toolbar update.
        /// </summary>
        private void OnScrollViewPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "ViewportHeight":
                    if (!m_isDocumentLoaded)
                        return;

                    // Passes the current offsets and viewport size so the viewport manager
                    // recomputes its scroll data for the new height.
                    if (ScrollView != null)
                        m_viewportManager?.UpdateScrollData(ScrollView.ScrollX, ScrollView.ScrollY, ScrollView.ViewportWidth, ScrollView.ViewportHeight, false, false);
                    // Re-applies the active ZoomMode against the new viewport size.
                    AdjustZoomForZoomMode(this.ZoomMode);
                    break;
                case "ZoomFactor":
                    if (ScrollView != null)
                        ZoomFactor = ScrollView.ZoomFactor;
                    break;
            }

            // The three checks are independent and can all run. Example with PageCount 1 and
            // PageNumber 1: the first disables previous, the second disables next, and the third
            // disables both, so a one-page document ends with both buttons off.
            if (TopToolbarDesktop != null && TopToolbarDesktop.PreviousPage != null && PageNumber == 1)
            {
DispatcherUtils.Dispatch(this, () =>
{
    TopToolbarDesktop.PreviousPage.IsEnabled = false;
    if (TopToolbarDesktop.NextPage != null && PageCount > 1)
    {
        TopToolbarDesktop.NextPage.IsEnabled = true;
    }
});
            }

            // On the last page next is disabled, and previous is enabled only when there is more
            // than one page.
            if (TopToolbarDesktop != null && TopToolbarDesktop.NextPage != null && PageNumber == PageCount)
            {
DispatcherUtils.Dispatch(this, () =>
{
    TopToolbarDesktop.NextPage.IsEnabled = false;
    if (TopToolbarDesktop.PreviousPage != null && PageCount > 1)
    {
        TopToolbarDesktop.PreviousPage.IsEnabled = true;
    }
});
            }

            // Single-page documents get both navigation buttons disabled regardless of the current
            // page.
            if (TopToolbarDesktop != null && TopToolbarDesktop.PreviousPage != null && TopToolbarDesktop.NextPage != null && PageCount == 1)
            {
DispatcherUtils.Dispatch(this, () =>
{
    TopToolbarDesktop.PreviousPage.IsEnabled = false;
    TopToolbarDesktop.NextPage.IsEnabled = false;
});
            }
        }

        /// <summary>
        /// Reacts only to CurrentPageNumber, copying it into PageNumber and updating the outline,
        /// page command CanExecute states and the desktop navigation buttons.
        /// </summary>
        private void OnViewportPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentPageNumber")
            {
                if (m_viewportManager != null)
                    PageNumber = m_viewportManager.CurrentPageNumber;

                OutlineView?.UpdateOutlineViewPageNumber(PageNumber);

                RefreshPageCommandCanExecutes();
                if (TopToolbarDesktop != null && TopToolbarDesktop.PreviousPage != null && TopToolbarDesktop.NextPage != null)
                {
                    // Page 1 is tested before the last page, so a one-page document takes this
                    // branch, disables previous and leaves next as it is, because PageCount > 1 is
                    // false.
                    if (PageNumber == 1)
                    {
DispatcherUtils.Dispatch(this, () =>
{
    TopToolbarDesktop.PreviousPage.IsEnabled = false;
    if (TopToolbarDesktop.NextPage != null && PageCount > 1)
    {
        TopToolbarDesktop.NextPage.IsEnabled = true;
    }
});
                    }

                    else if (PageNumber == PageCount)
                    {
DispatcherUtils.Dispatch(this, () =>
{
    TopToolbarDesktop.NextPage.IsEnabled = false;
    if (TopToolbarDesktop.PreviousPage != null && PageCount > 1)
    {
        TopToolbarDesktop.PreviousPage.IsEnabled = true;
    }
});
                    }

                    else if (PageNumber > 1 && PageNumber < PageCount)
                    {
DispatcherUtils.Dispatch(this, () =>
{
    TopToolbarDesktop.PreviousPage.IsEnabled = true;
    TopToolbarDesktop.NextPage.IsEnabled = true;
});
                    }
                }
            }
        }

        private void OnDocumentPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only PageCount is mirrored from the document manager; other property names are
            // ignored.
            if (e.PropertyName == "PageCount")
            {
                if (m_documentManager != null)
                    PageCount = m_documentManager.PageCount;
            }
        }
        
        /// <summary>
        /// Static bindable-property callback that forwards the typed new value to the instance
        /// overload; callbacks for other bindable types are ignored.
        /// </summary>
        private static void OnPageLayoutModeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is SfPdfViewer pdfViewer)
            {
                pdfViewer.OnPageLayoutModeChanged((PageLayoutMode)newValue);
            }
        }

        /// <summary>
        /// Same forwarding pattern for ZoomMode.
        /// </summary>
        private static void OnZoomModeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is SfPdfViewer pdfViewer)
                pdfViewer.OnZoomModeChanged((ZoomMode)newValue);
        }

        /// <summary>
        /// A button field with a destination scrolls to that page and point; a signature field with
        /// no signature yet gains focus and opens the signature dialog. The two type checks are
        /// made separately.
        /// </summary>
        private void AnnotationsLoader_FormFieldTapped(object sender, FormFieldEventArgs e)
        {
            if (e.FormField is ButtonFormField buttonFormField && buttonFormField.Destination != null)
            {
                // PageIndex is handed to ScrollToLocation as the page number without any
                // adjustment here.
                int pageNumber = buttonFormField.Destination.PageIndex;
                PointF point = new PointF(buttonFormField.Destination.Location.X, buttonFormField.Destination.Location.Y);
                ScrollToLocation(pageNumber, point);
            }
            if (e.FormField is SignatureFormField signatureFormField && signatureFormField.Signature == null)
            {
                signatureFormField.OnFocusChanged(true);
                ShowSignatureDialog(signatureFormField);
            }
        }

        private async void AnnotationsLoader_LinkTapped(object sender, LinkTappedEventArgs e)
        {
            // The dialog counts as open when it exists and has a parent; while it is open every
            // link tap is ignored.
            bool isStickyNoteDialogVisible = this.StickyNoteDialog is not null && this.StickyNoteDialog.Parent is not null;
            if (e.LinkView != null && !isStickyNoteDialogVisible)
            {
                var linkView = e.LinkView;
                // An empty Uri marks an in-document link, followed only when
                // EnableDocumentLinkNavigation is on; otherwise control falls to the hyperlink
                // branch, which also does nothing for an empty Uri.
                if (string.IsNullOrEmpty(linkView.Uri) && EnableDocumentLinkNavigation)
                {
                    if (linkView.Destination.HasValue && m_documentManager != null && m_documentManager.PagesBoundsInfo != null)
                    {
                        // The link is tinted for 50 ms so the tap is visible, then set back to
                        // transparent after navigating.
                        linkView.BackgroundColor = Color.FromArgb("#D0BCFF");
                        await System.Threading.Tasks.Task.Delay(50);
                        // The destination point is scaled by ZoomFactor times PageSizeMultiplier,
                        // while the page bounds are scaled by ZoomFactor alone. Example:
                        // ZoomFactor 2, multiplier 0.5, page top 1000, destination y 400 gives top
                        // 2000 and y 400, so the scroll target is 2400.
                        var zoomFactor = ZoomFactor * m_documentManager.PageSizeMultiplier;
                        Rect bounds = Rect.Zero;
                        // DestinationPageNumber is 1-based while PagesBoundsInfo is keyed from 0;
                        // a missing key leaves bounds at zero, so the offset is measured from the
                        // document origin.
                        if (m_documentManager.PagesBoundsInfo.ContainsKey(linkView.DestinationPageNumber - 1))
                        {
                            bounds = m_documentManager.PagesBoundsInfo[linkView.DestinationPageNumber - 1];
                        }

                        var top = bounds.Top * ZoomFactor;
                        var left = bounds.Left * ZoomFactor;

                        var x = linkView.Destination.Value.X * zoomFactor;
                        var y = linkView.Destination.Value.Y * zoomFactor;
                        // Negative destination coordinates are clamped to 0 so the scroll never
                        // goes before the page's top-left corner.
                        x = (x < 0) ? 0 : x;
                        y = (y < 0) ? 0 : y;
                        if (this.PageLayoutMode == PageLayoutMode.Continuous)
                            ScrollToOffset(x + left, y + top);
                        else
                        {
                            // Single-page layout only switches to the destination page; the point
                            // inside the page is not used.
                            if (this.SinglePageViewContainer != null)
                                GoToPage(linkView.DestinationPageNumber);
                        }

                        linkView.BackgroundColor = Colors.Transparent;
                    }
                }
                else
                {
                    if (EnableHyperlinkNavigation && !string.IsNullOrEmpty(linkView.Uri))
                    {
                        // HyperlinkClicked is raised only when CanInvokeHyperlinkClickedEvent
                        // allows it.
                        if (CanInvokeHyperlinkClickedEvent())
                        {
                            var eventArgs = new HyperlinkClickedEventArgs(linkView.Uri);
                            HyperlinkClicked?.Invoke(this, eventArgs);
                            // A handler can set Handled to suppress the dialog; the dialog
                            // receives eventArgs.Uri, not linkView.Uri.
                            if (!eventArgs.Handled)
                            {
                                ShowHyperlinkDialog(SfPdfViewerResources.GetLocalizedString("OpenWebPage"), eventArgs.Uri);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fallback start-up path for when the reported display density is still 0;
        /// m_isControlLoaded keeps it from running more than once.
        /// </summary>
        private void OnScrollViewSizeChanged(object sender, EventArgs e)
        {
            if (DeviceDisplay.MainDisplayInfo.Density == 0 && !m_isControlLoaded)
            {
// Reading the density and scrolling to the origin are queued through the dispatcher, while the
// flag is set and the load starts right away.
DispatcherUtils.Dispatch(this, () =>
{
    m_density = DeviceDisplay.MainDisplayInfo.Density;
    ScrollToOffset(0, 0);
});
                m_isControlLoaded = true;
                if (DocumentSource != null)
                    LoadDocument(DocumentSource, m_password, flattenOptions);
            }
        }

        /// <summary>
        /// Normal start-up path: captures the density through the dispatcher, marks the control
        /// loaded, loads any pending DocumentSource, and then unsubscribes so the handler runs only
        /// once.
        /// </summary>
        private void OnScrollViewLoaded(object sender, EventArgs e)
        {
DispatcherUtils.Dispatch(this, () => m_density = DeviceDisplay.MainDisplayInfo.Density);
            m_isControlLoaded = true;
            if (DocumentSource != null)
                LoadDocument(DocumentSource, m_password, flattenOptions);
            if (ScrollView != null)
                ScrollView.Loaded -= OnScrollViewLoaded;
        }

        /// <summary>
        /// Re-renders the pages once a zoom change finishes.
        /// </summary>
        private void OnZoomChangingCompleted(object? sender, EventArgs e)
        {
            DocumentView?.RefreshPages();
        }

        /// <summary>
        /// Unloads and hides the busy indicator first, then routes by exact message text, so any
        /// change to these message strings changes which branch runs.
        /// </summary>
        private void OnDocumentLoadingFailed(object sender, DocumentLoadFailedEventArgs e)
        {
            this.Unload();
            LoadingIndicator?.CanShowBusy(false);
            // A wrong password while the dialog is open keeps the dialog and the saved password
            // request so the user can retry.
            if (e != null && e.Message == "Can't open an encrypted document. The password is invalid." && passwordDialog != null && passwordDialog.IsOpen)
            {
                this.passwordDialog.NotifyInvalidPassword();
            }
            else
            {
                this.UnloadPasswordEventArgs();
                this.ClearBackupLoadInputs();
                // A cancelled load is reported through NotifyDocumentLoadingFailed; every other
                // failure goes through InvokeDocumentLoadFailed with the original args.
                if (e != null && e.Message == "Document loading has been cancelled")
                    NotifyDocumentLoadingFailed(null, e.Message);
                else
                    InvokeDocumentLoadFailed(e);
            }
        }

        private void OnPasswordVerified(object sender, EventArgs e)
        {
// Resetting and closing the dialog are queued together through the dispatcher.
DispatcherUtils.Dispatch(this, () =>
{
    passwordDialog?.Reset();
    this.ClosePasswordDialog();
});
        }

        /// <summary>
        /// Closing the password dialog is reported with the same cancellation message that
        /// OnDocumentLoadingFailed checks for.
        /// </summary>
        private void PasswordDialog_CloseRequested(object sender, EventArgs e)
        {
            this.ClosePasswordDialog();
            NotifyDocumentLoadingFailed(null, "Document loading has been cancelled");
        }

        /// <summary>
        /// Reloads the source saved by OnPasswordRequested with the typed password; a wrong
        /// password returns through OnDocumentLoadingFailed, which tells the still-open dialog.
        /// </summary>
        private void PasswordDialog_OnSubmitted(object sender, EventArgs e)
        {
            if (m_passwordRequestedEventArgs != null && passwordDialog != null)
                this.LoadDocument(m_passwordRequestedEventArgs.DocumentSource, passwordDialog.Password, flattenOptions);
        }

        #endregion

        #region Internal Methods

        internal void UpdatePageNumberLabel()
        {
            this.PageCountLabelView?.SetPageNumberLabelText(this.PageNumber);
        }

        /// <summary>
        /// Called from the dispatched block in OnDocumentLoadingCompleted after the content is
        /// sized and preload requests have run.
        /// </summary>
        internal void OnDocumentLoaded(DocumentLoadedEventArgs e)
        {
            UnloadPasswordEventArgs();

            if (TopToolbarDesktop != null)
                TopToolbarDesktop.EnablePrimaryToolbarIcons();

            // Undo and redo start hidden on a new document; UpdateUndoRedoButtons shows them after
            // a modification.
            if (TopToolbarDesktop?.UndoView?.View is View undoView)
            {
                undoView.IsVisible = false;
            }
            if (TopToolbarDesktop?.RedoView?.View is View redoView)
            {
                redoView.IsVisible = false;
            }

            if (m_viewportManager != null && ScrollView != null)
            {
                if (this.PageLayoutMode == PageLayoutMode.Single)
                {                    
                    // A pending Single request switches the mode once and is then reset to
                    // Continuous, so it is not applied again; without such a request the existing
                    // single-page container is re-initialised at the current page.
                    if (m_pageLayoutModeRequest == PageLayoutMode.Single)
                    {
                        this.SwitchToSinglePageViewMode();
                        m_pageLayoutModeRequest = PageLayoutMode.Continuous;
                    }
                    else
                        this.SinglePageViewContainer?.Intialize(m_viewportManager.CurrentPageNumber, false);
                }

                // Without a pending go-to-page or scroll request the scroll data is reset to the
                // origin; pending requests are cleared here instead.
                if (! m_goToPageRequest.HasValue && !m_scrollToRequest.HasValue)
                {
                    m_viewportManager.UpdateScrollData(0, 0, ScrollView.ViewportWidth, ScrollView.ViewportHeight, false, false);
                }
                else
                {
                    m_goToPageRequest = null;
                    m_scrollToRequest = null;
                }
            }

            LoadingIndicator?.CanShowBusy(false);
            /*
             * When the m_cancellationTokenSource is not null and set to request cancellation, 
             * the document loading process should be canceled. Therefore, 
             * we need to unload the document and notify the document loading failed status.
             */
            if (m_cancellationTokenSource == null || !m_cancellationTokenSource.IsCancellationRequested)
            {
                DocumentLoaded?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                this.Unload();
                NotifyDocumentLoadingFailed(null, "Document loading has been cancelled");
            }

            // Zoom mode is applied last, after any layout switch, so it measures the final view.
            AdjustZoomForZoomMode(this.ZoomMode);
        }
        /// <summary>
        /// Acts only after a modification and when both views and the toolbar name exist; items are
        /// found by that name and then by "Undo" and "Redo".
        /// </summary>
        private void UpdateUndoRedoButtons()
        {
            if (modificationMade && TopToolbarDesktop?.UndoView?.View != null && TopToolbarDesktop?.RedoView?.View != null &&  TopToolbarDesktop?.Name != null)
            {
DispatcherUtils.Dispatch(this, () =>
{
    //Undo
    ToolbarItem? UndoItem = Toolbars.GetByName(TopToolbarDesktop.Name)?.Items?.GetByName("Undo");
    if (UndoItem != null)
    {
        // A view is shown only when its toolbar item is marked visible; undo is then enabled while
        // redo is set to disabled.
        if (UndoItem.IsVisible)
        {
            TopToolbarDesktop.UndoView.View.IsVisible = true;
        }
        TopToolbarDesktop.UndoView.View.IsEnabled = true;
    }

    //Redo
    ToolbarItem? RedoItem = Toolbars.GetByName(TopToolbarDesktop.Name)?.Items?.GetByName("Redo");
    if (RedoItem != null)
    {
        if (RedoItem.IsVisible)
        {
            TopToolbarDesktop.RedoView.View.IsVisible = true;
        }
        TopToolbarDesktop.RedoView.View.IsEnabled = false;
    }
});
            }
        }

        internal void CloseViewModeListViewDesktop()
        {
            if (ViewModeOptionsLayout != null)
                ViewModeOptionsLayout.IsVisible = false;
        }

        internal void ClosePageSizeToolbarView()
        {
            if (PageSizeListViewLayout != null)
                PageSizeListViewLayout.IsVisible = false;
        }

        /// <summary>
        /// Each Create helper adds a new view as a hidden child; of the Create helpers here, only
        /// CreateCustomStampDialog checks for an existing instance first.
        /// </summary>
        internal void CreateFileOperationListView()
        {
            FileOperationListView = new FileOperationListView(this);
            Children.Add(FileOperationListView);
            FileOperationListView.IsVisible = false;
        }
        
        internal void CloseFileOperationListView()
        {
            if (FileOperationListView != null)
                FileOperationListView.IsVisible = false;
        }

        internal void CreateColorPalette()
        {
            ColorPalette = new ColorPalette(this);
            Children.Add(ColorPalette);
            ColorPalette.IsVisible = false;
        }
        
        internal void CloseFontSizeListView()
        {
            if (FontSizeListViewLayout != null)
            {
                FontSizeListViewLayout.IsVisible = false;
            } 
        }

        internal void CreateOpacityPalette()
        {
            OpacityPalette = new OpacityPalette(this);
            Children.Add(OpacityPalette);
            OpacityPalette.IsVisible = false;
        }

        internal void CreateFreeTextColorPalette()
        {
            FreeTextColorPalette = new FreeTextColorPalette(this);
            Children.Add(FreeTextColorPalette);
            FreeTextColorPalette.IsVisible = false;
        }

        internal void CreateThicknessPalette()
        {
            ThicknessPalette = new ThicknessPalette(this);
            Children.Add(ThicknessPalette);
            ThicknessPalette.IsVisible = false;
        }

        /// <summary>
        /// The custom stamp dialog is created and subscribed to CustomStampCreated only once; it is
        /// not added to Children here.
        /// </summary>
        internal void CreateCustomStampDialog()
        {
            if (CustomStampViewDialog == null)
            {
                CustomStampViewDialog = new CustomStampDialog(this);
                this.CustomStampViewDialog.CustomStampCreated += OnCustomStampCreated;
            }
        }
        
        internal void CloseStickyNoteIconsListViewDesktop()
        {
            if (StickyNoteIconListViewLayout != null)
                StickyNoteIconListViewLayout.IsVisible = false;
        }

        internal void ShowColorPalette()
        {
            if (ColorPalette != null)
                ColorPalette.IsVisible = true;
        }

        internal void CloseColorPalette()
        {
            if (ColorPalette != null)
                ColorPalette.IsVisible = false;
        }
        
        internal void ClosePageSizeDrowdown()
        {
            if (PageSizeListViewLayout != null)
            {
                PageSizeListViewLayout.IsVisible = false;
            }
        }

        internal void CloseOpacityPalette()
        {
            if (OpacityPalette != null)
                OpacityPalette.IsVisible = false;
        }

        internal void CloseFreeTextColorPalette()
        {
            if (FreeTextColorPalette != null)
                FreeTextColorPalette.IsVisible = false;
        }

        internal void CloseThicknessPalette()
        {
            if (ThicknessPalette != null)
                ThicknessPalette.IsVisible = false;
        }

        internal void CreateStrokeAndFillColorPalette()
        {
            StrokeAndFillColorPalette = new StrokeAndFillColorPalette(this);
            Children.Add(StrokeAndFillColorPalette);
            StrokeAndFillColorPalette.IsVisible = false;
        }

        internal void ShowStrokeAndFillColorPalette()
        {
            if (StrokeAndFillColorPalette != null)
                StrokeAndFillColorPalette.IsVisible = true;
        }

        internal void CloseStrokeAndFillColorPalette()
        {
            if (StrokeAndFillColorPalette != null)
                StrokeAndFillColorPalette.IsVisible = false;
        }

        internal void HideTextMarkupAnnotationDialog()
        {
            if (TextMarkupListViewLayout != null)
                TextMarkupListViewLayout.IsVisible = false;
        }

        /// <summary>
        /// Showing the shape list also clears its highlight.
        /// </summary>
        internal void ShowShapeAnnotationDialog()
        {
            if (ShapeAnnotationListViewLayout != null)
                ShapeAnnotationListViewLayout.IsVisible = true;
            ShapeAnnotationListView?.DisappearHighlight();
        }
        
        internal void HideShapeAnnotationDialog()
        {
            if (ShapeAnnotationListViewLayout != null)
                ShapeAnnotationListViewLayout.IsVisible = false;
        }

        /// <summary>
        /// The search views follow the parent's flow direction, NoMatchesFound is forwarded back to
        /// the dialog, and the viewer is set as its SearchHelper.
        /// </summary>
        internal void CreateSearchDialog()
        {
            SearchDialog = new SearchDialog();
            Children.Add(SearchDialog);
            if (SearchDialog.SearchCount != null && SearchDialog.SearchView != null)
            {  
                SearchDialog.SearchView.FlowDirection = FlowDirection.MatchParent;
                SearchDialog.SearchCount.FlowDirection = FlowDirection.MatchParent;
            }
            SearchDialog.IsVisible = false;
            SearchDialog.NoMatchesFound += SearchDialog_NoMatchesFound;
            SearchDialog.SearchHelper = this;
        }

        internal void ShowSearchDialog()
        {
            if (SearchDialog != null)
                SearchDialog.IsVisible = true;
        }

        /// <summary>
        /// A tap on the viewer closes search only while no search is running and the annotations
        /// loader exists; the cancel button path always closes.
        /// </summary>
        internal void CloseSearchDialog(bool isPdfViewerTapped = false)
        {
            if (isPdfViewerTapped)
            {
                if (this.annotationsLoader != null && !this.annotationsLoader.IsSearchStarted)
                    SearchDialog?.Close();
            }

            // if isPdfViewerTapped is false then, While tapping search cancel button
            else
                SearchDialog?.Close();
        }
        
        internal void ShowPageCountLabelView()
        {
            if (PageCountLabelView != null)
                PageCountLabelView.IsVisible = true;
        }

        internal void HidePageCountLabelView()
        {
            if (PageCountLabelView != null)
                PageCountLabelView.IsVisible = false;
        }

        /// <summary>
        /// Hides every stamp-related view, skipping any that is null.
        /// </summary>
        internal void CloseStampDialogs()
        {
            if (CustomStampViewDialog != null)
                CustomStampViewDialog.IsVisible = false;
            if (StampContextMenu != null)
                StampContextMenu.IsVisible = false;
            if (StandardStampListView != null)
                StandardStampListView.IsVisible = false;
            if (CustomStampListView != null)
                CustomStampListView.IsVisible = false;
            if (StampMoreOptionLayoutViewDesktop != null)
                StampMoreOptionLayoutViewDesktop.IsVisible = false;
        }

        #endregion

        #region private Methods
        private void SearchDialog_NoMatchesFound(object? sender, EventArgs e)
        {
            SearchDialog?.NotifyNoMatchesFound();
        }

        /// <summary>
        /// PasswordRequested is raised before the args are saved, and the loading flag is cleared
        /// after that. Unhandled args open the dialog; handled args with a password reload at once;
        /// handled args without a password stop here.
        /// </summary>
        private void OnPasswordRequested(object sender, PasswordRequestedEventArgs e)
        {
            this.Unload();
            LoadingIndicator?.CanShowBusy(false);
            PasswordRequested?.Invoke(this, e);
            m_passwordRequestedEventArgs = e;
            if (e != null)
            {
                if (m_documentManager != null)
                    m_documentManager.IsLoadingInProgress = false;

                if (!e.Handled)
                {
DispatcherUtils.Dispatch(this, () =>
{
    this.ShowPasswordDialog();
});
                }

                else if (!string.IsNullOrEmpty(e.Password))
                {
                    LoadDocument(e.DocumentSource, e.Password, flattenOptions);
                }
            }
        }
        
        /// <summary>
        /// Null args are ignored. Page count and bounds come from the document manager; the
        /// viewport's bounds are set only if it has none yet.
        /// </summary>
        private void OnDocumentLoadingCompleted(object? sender, DocumentLoadedEventArgs e)
        {
            if (e == null)
                return;
            if (m_viewportManager != null && m_documentManager != null)
            {
                m_viewportManager.PageCount = e.TotalPagesParsed;
                if (m_viewportManager.PagesBoundsInfo == null)
                    m_viewportManager.PagesBoundsInfo = m_documentManager.PagesBoundsInfo;
// Inside the dispatched block the order matters: size the content, set m_isDocumentLoaded, run
// preload requests, then call OnDocumentLoaded, which clears any requests that are still pending.
DispatcherUtils.Dispatch(this, () =>
{
    DocumentView?.SizeTo(e.DocumentWidth, e.DocumentHeight);
    ScrollView?.UpdateContentSize(e.DocumentWidth, e.DocumentHeight);
    UpdateExtentDimensions();
    m_isDocumentLoaded = true;
    ExecutePreloadRequests();
    annotationsLoader?.GetLoadedCustomBookmarks();
    PrimaryToolbarToolTipSetting();
    SeconadaryToolbarTooltipSetting();
    OnDocumentLoaded(e);

    if (m_documentManager.LoadedDocument != null && OutlineView != null)
    {
        OutlineView.PopulateInitialBookmarks(m_documentManager.LoadedDocument.Bookmarks);
        OutlineView.PopulateCustomBookmarks();
    }
    ClearBackupLoadInputs();
});
            }
            // These two steps are not part of the dispatched block; clearing m_newDocumentLoad
            // lets later zoom changes in OnZoomChanged reset ZoomMode to Default.
            AdjustZoomForZoomMode(this.ZoomMode);
            m_newDocumentLoad = false;
        }

        /// <summary>
        /// Sets a tooltip on each named primary toolbar item from a localized string, using the
        /// English name when the lookup returns null; items with other names keep their tooltip.
        /// </summary>
        private void PrimaryToolbarToolTipSetting()
        {
            var primaryToolbarItems = TopToolbarDesktop?.Items?.toolbarItems;
            if (primaryToolbarItems != null && primaryToolbarItems.Any())
            {
                foreach (var item in primaryToolbarItems)
                {
                    if (item != null && item.View != null)
                    {
                        if (item.Name == "Undo")
                        {
                            var localizedText = SfPdfViewerResources.GetLocalizedString("Undo") ?? "Undo";
                            ToolTipProperties.SetText(item.View, localizedText);
                        }
                        else if (item.Name == "Redo")
                        {
                            var localizedText = SfPdfViewerResources.GetLocalizedString("Redo") ?? "Redo";
                            ToolTipProperties.SetText(item.View, localizedText);
                        }
                        else if (item.Name == "Previous page")
                        {
                            // Resource keys differ from item names, for example "Previous page"
                            // maps to the key "PreviousPage".
                            var localizedText = SfPdfViewerResources.GetLocalizedString("PreviousPage") ?? "Previous page";
                            ToolTipProperties.SetText(item.View, localizedText);
                        }
                        else if (item.Name == "Next page")
                        {
                            var localizedText = SfPdfViewerResources.GetLocalizedString("NextPage") ?? "Next page";
                            ToolTipProperties.SetText(item.View, localizedText);
                        }
                        else if (item.Name == "Page number entry")
                        {
                            var localizedText = SfPdfViewerResources.GetLocalizedString("PageNumberEntry") ?? "Page number entry";
                            ToolTipProperties.SetText(item.View, localizedText);
                        }
                        else if (item.Name == "Page count")
                        {
                            var localizedText = SfPdfViewerResources.GetLocalizedString("PageCount") ?? "Page count";
                            ToolTipProperties.SetText(item.View, localizedText);
                        }
                        else if (item.Name == "Zoom mode")
                        {
                            var localizedText = SfPdfViewerResources.GetLocalizedString("ZoomMode") ?? "Zoom mode";
                            ToolTipProperties.SetText(item.View, localizedText);
                        }
                        else if (item.Name == "Annotations")
                        {
                            var localizedText = SfPdfViewerResources.GetLocalizedString("Annotations") ?? "Annotations";
                            ToolTipProperties.SetText(item.View, localizedText);
                        }
                        else if (item.Name == "Print")
                        {
                            var localizedText = SfPdfViewerResources.GetLocalizedString("Print") ?? "Print";
                            ToolTipProperties.SetText(item.View, localizedText);
                        }
                        else if (item.Name == "Outline")
                        {
                            var localizedText = SfPdfViewerResources.GetLocalizedString("Outline") ?? "Outline";
                            ToolTipProperties.SetText(item.View, localizedText);
                        }
                        else if (item.Name == "Search")
                        {
                            var localizedText = SfPdfViewerResources.GetLocalizedString("Search") ?? "Search";
                            ToolTipProperties.SetText(item.View, localizedText);
                        }
                        else if (item.Name == "Page layout mode")
                        {
                            var localizedText = SfPdfViewerResources.GetLocalizedString("PageLayoutMode") ?? "Page layout mode";
                            ToolTipProperties.SetText(item.View, localizedText);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
