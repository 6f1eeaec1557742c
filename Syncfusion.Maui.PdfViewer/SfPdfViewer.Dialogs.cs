using Syncfusion.Pdf;
using Syncfusion.Pdf.Parsing;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Interactive;
using System.Runtime.CompilerServices;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.PdfToImageConverter;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Controls.Shapes;
using Syncfusion.Maui.Core.Internals;
using Microsoft.Maui.Graphics.Platform;
using Microsoft.Maui.Dispatching;
#if ANDROID
using Android.Util;
using Path = Android.Graphics.Path;
#endif
#if MACCATALYST
using CoreGraphics;
#endif
#if WINDOWS
#endif

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents a SfPdfViewer control that allows you to view the PDF document.
    /// </summary>
    /// <example>
    /// <code>
    ///     public MainPage()
    ///     {
    ///         SfPdfViewer pdfViewer = new SfPdfViewer();
    ///         this.Content = pdfViewer;
    ///     }
    /// </code>
    /// </example>
    public partial class SfPdfViewer : SfView, ITouchListener, IThemeElement
    {
        private void FreeTextDialog_OkClicked(object? sender, string e)
        {
            if (freeText != null && this.DocumentView != null)
            {
                freeText.SetText(e);
                freeText.IsNewlyAdded = false;
            }

            // On free text dialog closed
            OnFreeTextModalViewDisappearing(EventArgs.Empty);

            CloseDialog(this.freeTextDialog!);
            if (this.AnnotationMode == AnnotationMode.FreeText)
            {
                this.AnnotationMode = AnnotationMode.None;
            }
            if (previousToolbar != null && this.AnnotationMode == AnnotationMode.None)
            {
                previousToolbar.IsVisible = false;
            }
        }

        private void FreeTextDialog_CancelClicked(object? sender, EventArgs e)
        {
            if (freeText != null)
            {
                freeText.IsNewlyAdded = false;
            }

            // On free text dialog closed
            OnFreeTextModalViewDisappearing(EventArgs.Empty);
            CloseDialog(this.freeTextDialog!);
            if (this.AnnotationMode == AnnotationMode.FreeText)
            {
                this.AnnotationMode = AnnotationMode.None;
            }
        }

        private void StickyNoteDialog_StickNoteTextSubmitted(object? sender, EventArgs e)
        {
            this.StickyNoteDialog?.Reset();
            CloseDialog(this.StickyNoteDialog!, false);
            OnStickyNoteModalViewDisappearing(EventArgs.Empty);
            if (this.AnnotationMode == AnnotationMode.StickyNote)
            {
                this.AnnotationMode = AnnotationMode.None;
            }
            if (previousToolbar != null && this.AnnotationMode == AnnotationMode.None)
            {
                previousToolbar.IsVisible = false;
            }
        }

        private void StickyNoteDialog_CloseRequested(object? sender, EventArgs e)
        {
            CloseDialog(this.StickyNoteDialog!, false);
            OnStickyNoteModalViewDisappearing(EventArgs.Empty);
            DeselectAnnotation(SelectedAnnotation);
            if (this.AnnotationMode == AnnotationMode.StickyNote)
            {
                this.AnnotationMode = AnnotationMode.None;
            }
        }

        private void CreateHyperlinkDialog()
        {
            hyperlinkDialog = new HyperlinkDialog();
            hyperlinkDialog.HyperlinkSettings = new HyperlinkThemeSettings();
            hyperlinkDialog.ApplyStyleForButtons();
            hyperlinkDialog.CloseRequested += this.HyperlinkDialog_CloseRequested;
        }

        private void HyperlinkDialog_CloseRequested(object? sender, EventArgs e)
        {
            CloseDialog(this.hyperlinkDialog!);
        }

        private void ShowMessageDialog(string title, string description)
        {
            if (messageDialog == null)
            {
                CreateMessageDialog();
            }
            messageDialog?.SetContent(title, description);
            ShowDialog(messageDialog!);
        }

        internal void ShowPageNagivationErrorDialog(string title, string description)
        {
            if (pageNavigationErrorMessage == null)
            {
                CreatePageNavigationErrorDialog();
            }
            pageNavigationErrorMessage?.SetContent(title, description);
            ShowDialog(pageNavigationErrorMessage!);

        }

        private void ShowStickyNoteDialog(Annotation annotation, bool isHovered = false, bool isSelected = false)
        {
            if (annotation is StickyNoteAnnotation stickyNote)
            {
                var appearing = new AnnotationModalViewAppearingEventArgs(stickyNote);
                if (!isHovered && !isSelected) OnStickyNoteModalViewAppearing(appearing);
                if (appearing.Cancel) return;
                if (this.StickyNoteDialog == null)
                {
                    CreateStickyNoteDialog();
                }

                this.StickyNoteDialog?.SetAnnotationAndStickyText(stickyNote);

                if (this.StickyNoteDialog?.StickyNoteEditor != null && this.StickyNoteDialog.CloseButton != null && this.StickyNoteDialog.SaveButton != null && this.StickyNoteDialog.EditButton != null)
                {
                    if (isHovered)
                    {
                        this.StickyNoteDialog.StickyNoteEditor.IsEnabled = false;
                        this.StickyNoteDialog.CloseButton.IsVisible = false;
                        this.StickyNoteDialog.SaveButton.IsVisible = false;
                        this.StickyNoteDialog.EditButton.IsVisible = false;
                    }
                    else
                    {
                        this.StickyNoteDialog.StickyNoteEditor.IsEnabled = true;
                        this.StickyNoteDialog.CloseButton.IsVisible = true;
                        this.StickyNoteDialog.SaveButton.IsVisible = true;
                        this.StickyNoteDialog.EditButton.IsVisible = false;
                    }

                    if (isSelected)
                    {
                        this.StickyNoteDialog.StickyNoteEditor.IsEnabled = false;
                        this.StickyNoteDialog.CloseButton.IsVisible = true;
                        this.StickyNoteDialog.SaveButton.IsVisible = false;
                        this.StickyNoteDialog.EditButton.IsVisible = true;
                    }
                }

                UpdateStickyNoteDialogPosition(stickyNote);
                ShowDialog(this.StickyNoteDialog!);
                if (focusedStickyNote == null)
                {
                    focusedStickyNote = stickyNote;
                }
                DialogBase.IsAnyDialogOpen = false;
            }
        }

        internal void PositionStickyNoteOnZoom()
        {
            if (focusedStickyNote != null)
            {
                UpdateStickyNoteDialogPosition(focusedStickyNote);
            }
        }

        private void UpdateStickyNoteDialogPosition(StickyNoteAnnotation stickyNoteAnnotation)
        {
            Point position = new Point(stickyNoteAnnotation.Bounds.X, stickyNoteAnnotation.Bounds.Y);
            // For RTL support, Calculate the Position based on the RTL(X = pageWidth - X) point, stickynoteannotation width.
            if (this.FlowDirection == Microsoft.Maui.FlowDirection.RightToLeft && m_viewportManager != null && m_viewportManager.PagesBoundsInfo != null && m_viewportManager.PagesBoundsInfo.ContainsKey(this.PageNumber - 1) && m_documentManager != null)
            {
                float x = stickyNoteAnnotation.Bounds.X;
                float width = (float)(m_viewportManager.PagesBoundsInfo[this.PageNumber - 1].Width / m_documentManager.PageSizeMultiplier);

                x = width - x;
                x -= stickyNoteAnnotation.Bounds.Width;
                position = new Point(x, stickyNoteAnnotation.Position.Y);
            }
            SfInteractiveScrollViewExt? scrollView = null;
            if (this.ScrollView != null)
            {
                scrollView = this.ScrollView;
            }

            if (this.PageLayoutMode == PageLayoutMode.Single && this.SinglePageViewContainer != null)
            {
                scrollView = GetCurrentSinglePageView(this.PageNumber);
            }

            if (scrollView != null && m_documentManager != null && this.DocumentView != null && m_viewportManager != null)
            {
                Point clientPagePoint = (Point)ConversionUtil.ConvertPagePointToClientPoint(position, stickyNoteAnnotation.PageNumber, scrollView, this.DocumentView.Height, m_viewportManager, m_documentManager.PageSizeMultiplier);

                var dialogWidth = 254d;
                var dialogHeight = 180d;
                var docScale = m_documentManager.PageSizeMultiplier;
                double bx = stickyNoteAnnotation.Bounds.X * docScale;
                double by = stickyNoteAnnotation.Bounds.Y * docScale;
                double bw = stickyNoteAnnotation.Bounds.Width * docScale;
                double bh = stickyNoteAnnotation.Bounds.Height * docScale;
                var stickyNoteBounds = new Rect(bx, by, bw, bh);
                //// the horizontal center is  determined by calculating half of the difference between the scaled width and the original width
                double horizontalCenter = (stickyNoteBounds.Width * ZoomFactor - stickyNoteBounds.Width) / 2 - AnnotationConstants.SelectionBorderMargin / 2;
                //// the vertical center is  determined by calculating half of the difference between the scaled height and the original height
                double verticalCenter = (stickyNoteBounds.Height * ZoomFactor - stickyNoteBounds.Height) / 2 + AnnotationConstants.SelectionBorderThickness;

                clientPagePoint = new Point(clientPagePoint.X + horizontalCenter, clientPagePoint.Y + stickyNoteBounds.Height + verticalCenter);
                AbsoluteLayout.SetLayoutBounds(this.StickyNoteDialog!, new Rect(clientPagePoint, new Size(dialogWidth, dialogHeight)));
            }
        }

        private void ShowFreeTextDialog(Annotation annotation)
        {
            if (annotation is FreeTextAnnotation freeTextAnnotation &&
                freeTextAnnotation.IsLocked == false)
            {
                freeText = freeTextAnnotation;

                if (freeTextDialog == null)
                {
                    CreateFreeTextDialog(freeText);
                }

                if (freeTextDialog != null && freeTextDialog.FreeTextEditor != null)
                {
                    freeTextDialog.FreeTextEditor.Text = freeTextAnnotation.Text;
                    ShowDialog(freeTextDialog);
                }
            }
        }

        /// <summary>
        /// Shows the ListBox dialog.
        /// </summary>
        /// <param name="listBoxField"> ListBox field.</param>
        /// <exclude/>
        internal void ShowListBoxDialog(ListBoxFormField listBoxField)
        {
            CreateListBoxDialog(listBoxField);
            ShowDialog(this.listBoxFormFieldListDialog!);
        }

        /// <summary>
        /// Shows the ComboBox list dialog.
        /// </summary>
        /// <param name="comboBoxField"> ComboBox field.</param>
        /// <exclude/>
        internal void ShowComboBoxlistDialog(ComboBoxFormField comboBoxField)
        {
            CreateComboBoxListDialog(comboBoxField);
            ShowDialog(this.comboBoxFormFieldListDialog!);
        }

        /// <summary>
        /// Handles the show signature list dialog.
        /// </summary>
        /// <exclude/>
        internal void ShowSignatureListDialog()
        {
            CheckSignatureViewOverlayReady();
            if (signatureViewOverlay != null)
            {
                if (signatureViewOverlay.Parent == null)
                {
                    this.Children.Add(signatureViewOverlay);
                }
                signatureViewOverlay.ShowSignatureListDialog();
            }
        }

        /// <summary>
        /// Shows the signature dialog.
        /// </summary>
        /// <param name="signatureField">Signature field.</param>
        /// <exclude/>
        internal void ShowSignatureDialog(SignatureFormField? signatureField = null)
        {
            CheckSignatureViewOverlayReady();
            if (signatureViewOverlay != null)
            {
                signatureViewOverlay.SetSignatureFieldToSign(signatureField);
                bool isContained = signatureViewOverlay.ShowSignaturePad();
                if (!isContained)
                {
                    if (signatureViewOverlay.Parent == null)
                    {
                        this.Children.Add(signatureViewOverlay);
                    }
                }
                else
                {
                    this.AnnotationMode = AnnotationMode.None;
                }
            }
        }

        private void SignatureViewOverlay_SignatureDialogModalViewAppearning(object sender, FormFieldModalViewAppearingEventArgs e)
        {
            OnSignatureModalViewAppearing(e);
        }

        internal void SetSignatureListDialogMargin(double marginLeftValue)
        {
            signatureViewOverlay?.SetSignatureListDialogMargin(marginLeftValue);
        }

        private void SignatureViewOverlay_SignatureCreated(object? sender, SignatureCreationCompletedEventArgs e)
        {
            this.SignatureCreated?.Invoke(this, new SignatureCreatedEventArgs(e.Signature));
            if (e.CanShowToast)
            {
                ShowToast(SfPdfViewerResources.GetLocalizedString("AddSignatureToastMessage") ?? "Tap to add the signature", LayoutOptions.Center);
            }
        }

        private void SignatureViewOverlay_CloseRequested(object? sender, EventArgs e)
        {
            if (this.AnnotationMode == AnnotationMode.Signature)
            {
                this.AnnotationMode = AnnotationMode.None;
            }

            OnSignatureModalViewDisappearing(EventArgs.Empty);

            CloseSignatureDialog();
        }

        internal void CloseSignatureDialog()
        {
            signatureViewOverlay?.Hide();
        }

        private void ShowPasswordDialog()
        {
            if (passwordDialog == null)
            {
                CreatePasswordDialog();
            }
            ShowDialog(passwordDialog!);
        }

        private void ShowHyperlinkDialog(string title, string uri)
        {
            var description = "\n" + uri + "?";
            if (hyperlinkDialog == null)
            {
                CreateHyperlinkDialog();
            }
            if (this.hyperlinkDialog != null)
            {
                this.hyperlinkDialog.Uri = uri;
            }

            hyperlinkDialog?.SetContent(title, description);
            ShowDialog(this.hyperlinkDialog!);
        }

        private void ClosePasswordDialog()
        {
            CloseDialog(passwordDialog!);
            UnloadPasswordEventArgs();
        }

        private void AddLoadingIndicator()
        {
            LoadingIndicator = new BusyIndicator();
            this.Children.Add(LoadingIndicator);
        }

        private void AddScrollView()
        {
            ScrollView = CreateScrollView();

            this.ScrollView.Loaded += OnScrollViewLoaded;
            this.ScrollView.SizeChanged += OnScrollViewSizeChanged;

            if (this.ScrollView.PresentedContent != null)
            {
                this.ScrollView.PresentedContent.Tapped += OnScrollViewTapped;
            }

            ScrollView.ZoomChangingCompleted += OnZoomChangingCompleted;
            ScrollView.PropertyChanged += OnScrollViewPropertyChanged;
            if (ScrollView.m_panZoomListener != null)
                ScrollView.m_panZoomListener.OnTouch += M_panZoomListener_OnTouch;
        }

        private void OnScrollViewTapped(object? sender, Core.Internals.TapEventArgs e)
        {
            var tapPoint = (PointF)e.TapPoint;
            var gestureEventArgs = new GestureEventArgs();
            if (this.HorizontalOffset != null && this.VerticalOffset != null)
            {
                var x = this.HorizontalOffset.Value;
                var y = this.VerticalOffset.Value;
                Size contentSize = new Size();
                if (this.PageLayoutMode == PageLayoutMode.Single)
                {
                    var pageView = GetCurrentSinglePageView(this.PageNumber);
                    if (pageView != null && pageView.ExtentSize.HasValue && pageView.ViewportManager != null && m_documentManager != null)
                    {
                        contentSize = pageView.ExtentSize.Value;
                        x = pageView.ViewportManager.HorizontalOffset;
                        y = pageView.ViewportManager.VerticalOffset;
                    }

                    if (y > contentSize.Height)
                    {
                        y = 0;
                    }
                }

                Microsoft.Maui.Graphics.Point relativePoint = new (tapPoint.X - x, tapPoint.Y - y);
                gestureEventArgs.Position = relativePoint;
            }

            var pageIndex = GetPageIndexFromScrollPoint((Point)tapPoint, out var clientPagePoint);
            if (pageIndex != -1 && this.m_documentManager != null)
            {
                var pagePoint = new Syncfusion.Drawing.PointF(
                   (float)(clientPagePoint.X / this.m_documentManager.PageSizeMultiplier),
                   (float)(clientPagePoint.Y / this.m_documentManager.PageSizeMultiplier));
                gestureEventArgs.PagePosition = pagePoint;
                gestureEventArgs.PageNumber = pageIndex + 1;
            }
            if (this.Tapped != null)
            {
                this.Tapped(this, gestureEventArgs);
            }

            // For RTL mode need to calculate the X position of given page (x = width - X) and need to pass that value in tapPoint.PagePosition.X if annotation mode is selected as FreeText and StickyNote.
            float tapPointPageRelativeX = gestureEventArgs.PagePosition.X;
            if (this.FlowDirection == Microsoft.Maui.FlowDirection.RightToLeft && m_viewportManager != null && m_viewportManager.PagesBoundsInfo != null && m_viewportManager.PagesBoundsInfo.ContainsKey(pageIndex) && m_documentManager != null)
            {
                float width = (float)(m_viewportManager.PagesBoundsInfo[pageIndex].Width / m_documentManager.PageSizeMultiplier);
                tapPointPageRelativeX = width - tapPointPageRelativeX;
            }

            //For Free text annotation
            if (this.AnnotationMode == AnnotationMode.FreeText)
            {
                FreeTextAnnotation freeTextAnnotation = new FreeTextAnnotation("", gestureEventArgs.PageNumber, new RectF(tapPointPageRelativeX, gestureEventArgs.PagePosition.Y, 100, 28));
                freeTextAnnotation.IsConfirmed = false;
                freeTextAnnotation.IsNewlyAdded = true;
                AddAnnotation(freeTextAnnotation);
            }

            //For Sticky note annotation
            if (this.AnnotationMode == AnnotationMode.StickyNote)
            {
                StickyNoteAnnotation stickyNote = new StickyNoteAnnotation(this.AnnotationSettings.StickyNote.Icon, "", gestureEventArgs.PageNumber, new Point(tapPointPageRelativeX, gestureEventArgs.PagePosition.Y));
                stickyNote.IsConfirmed = false;
                stickyNote.Author = this.AnnotationSettings.Author;

                AddAnnotation(stickyNote);

                if (ColorToolbarViewMobile?.FixedToolbarView != null)
                {
                    ColorToolbarViewMobile.FixedToolbarView.IsVisible = false;
                    ColorToolbarViewMobile.IsStrokeColorToolbarVisible = false;
                    ColorToolbarViewMobile.IsFillColorToolbarVisible = false;
                }

                if (SliderToolbarViewMobile?.FixedToolbarView != null)
                {
                    SliderToolbarViewMobile.FixedToolbarView.IsVisible = false;
                    SliderToolbarViewMobile.IsThicknessToolbarVisible = false;
                    SliderToolbarViewMobile.IsFillOpacityToolbarVisible = false;
                }

                if (StickyNoteIconsViewMobile?.ScrollableToolbar != null)
                {
                    StickyNoteIconsViewMobile.ScrollableToolbar.IsVisible = false;
                }
            }

            //For Stamp annotation
            if (this.AnnotationMode == AnnotationMode.Stamp && StandardStampListView?.StampType != null)
            {
                var point = new PointF(tapPointPageRelativeX, gestureEventArgs.PagePosition.Y);

                if (this.CustomStampListView != null && !this.CustomStampListView.CustomStamp)
                {
                    StampType stampType = StandardStampListView.StampType;

                    StampAnnotation stampAnnotation = new StampAnnotation(stampType, gestureEventArgs.PageNumber, point);
                    RectF rect = new RectF(stampAnnotation.Bounds.X - (stampAnnotation.Bounds.Width / 2), stampAnnotation.Bounds.Y - (stampAnnotation.Bounds.Height / 2), stampAnnotation.Bounds.Width, stampAnnotation.Bounds.Height);
                    stampAnnotation.Bounds = rect;
                    AddAnnotation(stampAnnotation);
                }
                else if (this.CustomStampListView?.CustomStampData?.StampImageStream != null ||
                    (this.CustomStampListView?.CustomStamp == true && CreatedCustomStamp?.StampImageStream != null) && CreatedCustomStamp?.BorderHeight != null && CreatedCustomStamp?.BorderWidth != null)
                {
                    if (this.CustomStampListView.CustomStampData != null)
                    {
                        CreatedCustomStamp = this.CustomStampListView.CustomStampData;
                        this.CustomStampListView.CustomStampData = null;
                    }

                    if (CreatedCustomStamp != null && CreatedCustomStamp.StampImageStream != null && CreatedCustomStamp.BorderHeight != null && CreatedCustomStamp.BorderWidth != null)
                    {
                        Stream stampImageStream = CreatedCustomStamp.StampImageStream;
                        int pageNumber = gestureEventArgs.PageNumber;
                        StampAnnotation stamp = new StampAnnotation(stampImageStream, pageNumber, new RectF(
                                           (float)(point.X - (CreatedCustomStamp.BorderWidth / 2))!,
                                           (float)(point.Y - ((CreatedCustomStamp.BorderHeight + 18) / 2))!,
                                           (float)CreatedCustomStamp.BorderWidth!,
                                           (float)CreatedCustomStamp.BorderHeight! + 18));

                        AddAnnotation(stamp);
                    }

                    this.CustomStampListView.CustomStamp = false;
                    CreatedCustomStamp = null;
                }

                this.AnnotationMode = AnnotationMode.None;
            }

            // Dismiss more option layout once clicking the PDF view.
            if (StampMoreOptionLayoutViewDesktop != null && StampMoreOptionLayoutViewDesktop.IsVisible)
            {
                StampMoreOptionLayoutViewDesktop.IsVisible = false;
            }

            // Dismiss standard stamp list view once clicking the PDF view.
            if (StandardStampListView != null && StandardStampListView.IsVisible)
            {
                StandardStampListView.IsVisible = false;
            }

            // Dismiss custom stamp list view once clicking the PDF view.
            if (CustomStampListView != null && CustomStampListView.IsVisible)
            {
                CustomStampListView.IsVisible = false;
            }

            CloseOverlayToolbar(false);
        }

        internal SinglePageScrollView? GetCurrentSinglePageView(int pageNumber)
        {
            SinglePageScrollView? singlePageScrollView = null;
            if (this.PageLayoutMode == PageLayoutMode.Single)
            {
                for (int i = 0; i < this.SinglePageViewContainer?.Pages.Length; i++)
                {
                    var pageView = this.SinglePageViewContainer.Pages[i];
                    if (pageView != null)
                    {
                        if (pageView.Content is PdfPageView content && content.PageNumber == pageNumber)
                        {
                            return pageView;
                        }
                    }
                }
            }

            return singlePageScrollView;
        }

        private int GetPageIndexFromScrollPoint(Point scrollPoint, out Point clientPagePoint)
        {
            clientPagePoint = new Point(-1, -1);

            if (m_viewportManager != null)
            {
                var point = scrollPoint;

                if (m_viewportManager.PagesBoundsInfo != null && m_viewportManager.CurrentViewportInfo != null
                    && m_viewportManager.CurrentViewportInfo.Count > 0)
                {
                    if (this.PageLayoutMode == PageLayoutMode.Single)
                    {
                        var point2 = GetTappedPointForCurrentSinglePageView(scrollPoint, clientPagePoint);
                        clientPagePoint = point2;
                        int pageNumber = this.PageNumber - 1;

                        return pageNumber;
                    }
                    else if (m_viewportManager.StartingPageNumber > 0)
                    {
                        int startingPageIndex = m_viewportManager.StartingPageNumber - 1;

                        for (int pagesIndex = startingPageIndex; pagesIndex < startingPageIndex + m_viewportManager.CurrentViewportInfo.Count; pagesIndex++)
                        {
                            Rect pageBound = m_viewportManager.PagesBoundsInfo[pagesIndex];

                            Size? contentSize = ScrollView?.ContentSize;
                            if (contentSize.HasValue)
                            {
                                // Apply zoom factor and get the input point relative to the pdf location.
                                pageBound.Width *= ZoomFactor;
                                pageBound.Height *= ZoomFactor;
                                pageBound.X = (contentSize.Value.Width - pageBound.Width) / 2;
                                if (DocumentView != null && ScrollView != null && DocumentView.Height * ZoomFactor < ScrollView.Height)
                                {
                                    var documentVerticalPadding = (ScrollView.Height - (DocumentView.Height * ZoomFactor)) / 2;
                                    pageBound.Y = (pageBound.Y * ZoomFactor) + documentVerticalPadding;
                                }
                                else
                                {
                                    pageBound.Y *= ZoomFactor;
                                }

                                if (pageBound.Contains(point))
                                {
                                    clientPagePoint.Y = (scrollPoint.Y - pageBound.Y) / ZoomFactor;
                                    clientPagePoint.X = (scrollPoint.X - pageBound.X) / ZoomFactor;

                                    return pagesIndex;
                                }
                            }
                        }
                    }
                }
            }
            return -1;
        }

        private Point GetTappedPointForCurrentSinglePageView(Point scrollPoint, Point clientPagePoint)
        {
            // If a tap event occurs outside the view, return a point beyond the full PDF margins.
            if (m_viewportManager?.PagesBoundsInfo != null && m_viewportManager.CurrentViewportInfo != null
                && m_viewportManager.CurrentViewportInfo.Count > 0)
            {
                var point = scrollPoint;

                Rect pageBound = m_viewportManager.PagesBoundsInfo[this.PageNumber - 1];
                var visibleView = GetCurrentSinglePageView(this.PageNumber);
                Size? contentSize = visibleView?.ContentSize;
                pageBound.Y = 0;
                if (contentSize.HasValue)
                {
                    // Apply zoom factor and get the input point relative to the pdf location.
                    pageBound.Width *= ZoomFactor;
                    pageBound.Height *= ZoomFactor;
                    pageBound.X = (contentSize.Value.Width - pageBound.Width) / 2;
                    if (visibleView != null && pageBound.Height < visibleView.Height)
                        pageBound.Y = (visibleView.Height - pageBound.Height) / 2;

                    if (pageBound.Contains(point))
                    {
                        clientPagePoint.Y = (scrollPoint.Y - pageBound.Y) / ZoomFactor;
                        clientPagePoint.X = (scrollPoint.X - pageBound.X) / ZoomFactor;

                        return clientPagePoint;
                    }
                }
            }

            return new Point(-1, -1);
        }

        [RequiresUnreferencedCode("The InitializeCommands method is not trim compatible")]
        private void InitializeCommands()
        {
            GoToPageCommand = new Command(OnGoToPageCommand);
            GoToPreviousPageCommand = new Command(GoToPreviousPage, () =>
            {
                return m_isDocumentLoaded && PageNumber > 1;
            });
            GoToNextPageCommand = new Command(GoToNextPage, () =>
            {
                return m_isDocumentLoaded && PageNumber < PageCount;
            });
            GoToFirstPageCommand = new Command(GoToFirstPage, () =>
            {
                return m_isDocumentLoaded && PageNumber > 1;
            });
            GoToLastPageCommand = new Command(GoToLastPage, () =>
            {
                return m_isDocumentLoaded && PageNumber < PageCount;
            });
            PrintDocumentCommand = new Command(PrintDocument);

            ScrollToOffsetCommand = new Command(OnScrollToOffsetCommand);
            LoadDocumentCommand = new Command(OnLoadDocumentCommand);
            SaveDocumentCommand = new Command(OnSaveDocumentCommand);
            SearchTextCommand = new Command(OnSearchTextCommand);
            UndoCommand = new Command(Undo, () =>
            {
                return changeTracker != null && changeTracker.CanUndo;
            });
            RedoCommand = new Command(Redo, () =>
            {
                return changeTracker != null && changeTracker.CanRedo;
            });
            RemoveAllAnnotationsCommand = new Command(RemoveAllAnnotations, () =>
            {
                return this.Annotations.Count > 0;
            });
        }

        private void UnloadPasswordEventArgs()
        {
            if (m_passwordRequestedEventArgs != null)
            {
                m_passwordRequestedEventArgs.Unload();
                m_passwordRequestedEventArgs = null;
            }
        }
    }
}
