using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Themes;
using System.Collections.ObjectModel;
#if MACCATALYST || IOS
using System.Drawing;
#endif
using System.Runtime.CompilerServices;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Interactive;
using Syncfusion.Pdf.Security;
using PdfLoadedDocument = Syncfusion.Pdf.Parsing.PdfLoadedDocument;
using PdfLoadedField = Syncfusion.Pdf.Interactive.PdfLoadedField;
using PdfLoadedForm = Syncfusion.Pdf.Interactive.PdfLoadedForm;
using Syncfusion.Pdf.Parsing;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// PDF viewer control can be used to view and search PDF file.
    /// </summary>
    public partial class SfPdfViewer : SfView, ITouchListener, IThemeElement
    {
        #region Event Handling
        /// <summary>
        /// Handles the tooltip text for secondary toolbar items based on their name identifiers.
        /// Sets localized tooltips for annotation tools including text markups, shapes, stamps, and other features.
        /// </summary>
        private void SeconadaryToolbarTooltipSetting()
        {
#if WINDOWS
            var toolbarItemList = this.AnnotationsToolbarViewDesktop?.Items?.toolbarItems;
            if(toolbarItemList != null)
            {
                foreach (var item in toolbarItemList)
                {
                    if (item != null && item.View != null)
                    {
                        if(item.Name == "TextMarkups")
                        {
                            string textMarkupToolTip = SfPdfViewerResources.GetLocalizedString("TextMarkups") ?? "Text markups";
                            ToolTipProperties.SetText(item.View, textMarkupToolTip);
                        }
                        else if(item.Name == "Highlight")
                        {
                            string highlightToolTip = SfPdfViewerResources.GetLocalizedString("Highlight") ?? "Highlight";
                            ToolTipProperties.SetText(item.View, highlightToolTip);
                        }
                        else if(item.Name == "Underline")
                        {
                            string underlineToolTip = SfPdfViewerResources.GetLocalizedString("Underline") ?? "Underline";
                            ToolTipProperties.SetText(item.View, underlineToolTip);
                        }
                        else if(item.Name == "Strikeout")
                        {
                            string strikeoutToolTip = SfPdfViewerResources.GetLocalizedString("Strikeout") ?? "Strikeout";
                            ToolTipProperties.SetText(item.View, strikeoutToolTip);
                        }
                        else if(item.Name == "Squiggly")
                        {
                            string squigglyToolTip = SfPdfViewerResources.GetLocalizedString("Squiggly") ?? "Squiggly";
                            ToolTipProperties.SetText(item.View, squigglyToolTip);
                        }
                        else if(item.Name == "Ink")
                        {
                            string inkToolTip = SfPdfViewerResources.GetLocalizedString("Ink") ?? "Ink";
                            ToolTipProperties.SetText(item.View, inkToolTip);
                        }
                        else if(item.Name == "InkEraser")
                        {
                            string inkEraserToolTip = SfPdfViewerResources.GetLocalizedString("InkEraser") ?? "Ink eraser";
                            ToolTipProperties.SetText(item.View, inkEraserToolTip);
                        }
                        else if (item.Name == "FreeText")
                        {
                            string freeTextToolTip = SfPdfViewerResources.GetLocalizedString("FreeText") ?? "Free text";
                            ToolTipProperties.SetText(item.View, freeTextToolTip);
                        }
                        else if (item.Name == "Shapes")
                        {
                            string shapesToolTip = SfPdfViewerResources.GetLocalizedString("Shapes") ?? "Shapes";
                            ToolTipProperties.SetText(item.View, shapesToolTip);
                        }
                        else if (item.Name == "Square")
                        {
                            string squareToolTip = SfPdfViewerResources.GetLocalizedString("Square") ?? "Square";
                            ToolTipProperties.SetText(item.View, squareToolTip);
                        }
                        else if (item.Name == "Circle")
                        {
                            string circleToolTip = SfPdfViewerResources.GetLocalizedString("Circle") ?? "Circle";
                            ToolTipProperties.SetText(item.View, circleToolTip);
                        }
                        else if (item.Name == "Line")
                        {
                            string lineToolTip = SfPdfViewerResources.GetLocalizedString("Line") ?? "Line";
                            ToolTipProperties.SetText(item.View, lineToolTip);
                        }
                        else if (item.Name == "Arrow")
                        {
                            string arrowToolTip = SfPdfViewerResources.GetLocalizedString("Arrow") ?? "Arrow";
                            ToolTipProperties.SetText(item.View, arrowToolTip);
                        }
                        else if (item.Name == "Polyline")
                        {
                            string polylineToolTip = SfPdfViewerResources.GetLocalizedString("Polyline") ?? "Polyline";
                            ToolTipProperties.SetText(item.View, polylineToolTip);
                        }
                        else if (item.Name == "Polygon")
                        {
                            string polygonToolTip = SfPdfViewerResources.GetLocalizedString("Polygon") ?? "Polygon";
                            ToolTipProperties.SetText(item.View, polygonToolTip);
                        }
                        else if (item.Name == "Cloud")
                        {
                            string cloudToolTip = SfPdfViewerResources.GetLocalizedString("Cloud") ?? "Cloud";
                            ToolTipProperties.SetText(item.View, cloudToolTip);
                        }
                        else if (item.Name == "Stamps")
                        {
                            string stampsToolTip = SfPdfViewerResources.GetLocalizedString("Stamps") ?? "Stamps";
                            ToolTipProperties.SetText(item.View, stampsToolTip);
                        }
                        else if (item.Name == "StickyNote")
                        {
                            string stickyNoteToolTip = SfPdfViewerResources.GetLocalizedString("StickyNote") ?? "Sticky note";
                            ToolTipProperties.SetText(item.View, stickyNoteToolTip);
                        }
                        else if (item.Name == "Signature")
                        {
                            string signatureToolTip = SfPdfViewerResources.GetLocalizedString("Signature") ?? "Signature";
                            ToolTipProperties.SetText(item.View, signatureToolTip);
                        }
                        else if(item.Name == "ColorPicker")
                        {

                            string colorPickerToolTip = SfPdfViewerResources.GetLocalizedString("ColorPicker") ?? "Color picker";
                            ToolTipProperties.SetText(item.View, colorPickerToolTip);
                        }
                        else if(item.Name == "Thickness")
                        {
                            string thicknessToolTip = SfPdfViewerResources.GetLocalizedString("Thickness") ?? "Thickness";
                            ToolTipProperties.SetText(item.View, thicknessToolTip);
                        }
                        else if (item.Name == "Delete")
                        {
                            string deleteToolTip = SfPdfViewerResources.GetLocalizedString("Delete") ?? "Delete";
                            ToolTipProperties.SetText(item.View, deleteToolTip);
                        }
                        else if(item.Name == "StickyNoteIcons")
                        {
                            string stickyNoteIconToolTip = SfPdfViewerResources.GetLocalizedString("StickyNoteIcons") ?? "Sticky note icons";
                            ToolTipProperties.SetText(item.View, stickyNoteIconToolTip);
                        }
                        else if (item.Name == "Close")
                        {
                            string closeToolTip = SfPdfViewerResources.GetLocalizedString("Close") ?? "CLOSE";
                            ToolTipProperties.SetText(item.View, closeToolTip);
                        }
                        else if (item.Name == "FontSize")
                        {
                            string fontSizeToopTip = SfPdfViewerResources.GetLocalizedString("FontSize") ?? "Font size";
                            ToolTipProperties.SetText(item.View, fontSizeToopTip);
                        }
                    }
                }
            }
#endif
        }

        internal void FocusPDFViewer()
        {
            if (TopToolbarDesktop != null && TopToolbarDesktop.PageEntry != null && !TopToolbarDesktop.PageEntry.IsFocused)
            {
                TopToolbarDesktop.PageEntry.IsEnabled = false;
                Focus();
                TopToolbarDesktop.PageEntry.IsEnabled = true;
            }
        }

        #endregion

        #region IThemeElement

        /// <summary>
        /// Applies the theme resources to the control's color properties when the control theme changes.
        /// </summary>
        /// <param name="oldTheme">The old theme.</param>
        /// <param name="newTheme">The new theme.</param>
        void IThemeElement.OnControlThemeChanged(string oldTheme, string newTheme)
        {
            SetDynamicResource(ControlBackgroundColorProperty, "SfPdfViewerControlBackgroundColor");
            SetDynamicResource(ToolbarDesktopBackgroundColorProperty, "SfPdfViewerToolbarBackgroundColor");
            SetDynamicResource(ToolbarDesktopTextColorProperty, "SfPdfViewerToolbarTextColor");
            SetDynamicResource(PrimaryToolbarViewDesktopEntryViewBackgroundColorProperty, "SfPdfViewerPageNumberEntryViewBackgroundColor");
            SetDynamicResource(PrimaryToolbarViewDesktopEntryViewTextColorProperty, "SfPdfViewerPageNumberEntryViewTextColor");
            SetDynamicResource(PrimaryToolbarViewDesktopEntryViewFocusedColorProperty, "SfPdfViewerPageNumberEntryViewFocusedStrokeColor");
            SetDynamicResource(PrimaryToolbarViewDesktopEntryViewUnFocusedColorProperty, "SfPdfViewerPageNumberEntryViewUnFocusedStrokeColor");
            SetDynamicResource(PrimaryToolbarViewDesktopSeparatorColorProperty, "SfPdfViewerSeparatorColor");
            SetDynamicResource(StampContextMenuSeparatorColorProperty, "SfPdfViewerSeparatorColor");
            SetDynamicResource(PrimaryToolbarViewEntryViewStrokeColorProperty, "SfPdfViewerPageNumberEntryViewUnFocusedStrokeColor");
            SetDynamicResource(DesktopToolbarStrokeSliderActiveFillColorProperty, "SfPdfViewerSliderTrackStyleActiveFillColor");
            SetDynamicResource(DesktopToolbarStrokeSliderInActiveFillColorProperty, "SfPdfViewerSliderTrackStyleInActiveFillColor");
            SetDynamicResource(DesktopToolbarStrokeSliderThumbStyleColorProperty, "SfPdfViewerSliderThumbStyleColor");
            SetDynamicResource(DesktopToolbarStrokeSliderThumbOverlayStyleColorProperty, "SfPdfViewerSliderThumbOverlayStyleColor");
            SetDynamicResource(DesktopToolbarIconIsPressedColorProperty, "SfPdfViewerToolbarIconIsPressedColor");
            SetDynamicResource(DesktopToolbarIconIsHoveredColorProperty, "SfPdfViewerToolbarIconIsHoveredColor");
            SetDynamicResource(StampContextMenuBackgroundColorProperty, "SfPdfViewerStampContextMenuBackgroundColor");
            SetDynamicResource(StampContextMenuIsPressedColorProperty, "SfPdfViewerStampContextMenuItemIsPressedColor");
            SetDynamicResource(StampContextMenuIsHoveredColorProperty, "SfPdfViewerStampContextMenuItemIsHoveredColor");
            SetDynamicResource(MobileToolbarIconIsPressedColorProperty, "SfPdfViewerToolbarIconIsPressedColor");
            SetDynamicResource(MobileToolbarIconIsHoveredColorProperty, "SfPdfViewerToolbarIconIsHoveredColor");
            SetDynamicResource(MobileToolbarBackgroundColorProperty, "SfPdfViewerToolbarBackgroundColor");
            SetDynamicResource(MobileToolbarTextColorProperty, "SfPdfViewerToolbarTextColor");
            SetDynamicResource(MobileToolbarSliderActiveFillColorProperty, "SfPdfViewerSliderTrackStyleActiveFillColor");
            SetDynamicResource(MobileToolbarSliderInActiveFillColorProperty, "SfPdfViewerSliderTrackStyleInActiveFillColor");
            SetDynamicResource(MobileToolbarSliderThumbStyleColorProperty, "SfPdfViewerSliderThumbStyleColor");
            SetDynamicResource(PageLayoutModeSelectionColorProperty, "SfPdfViewerPageLayoutModeSelectionColor");
            SetDynamicResource(MobileSearchBusyIndicatorColorProperty, "SfPdfViewerSearchDialogSearchBusyIndicatorColor");
            SetDynamicResource(MobileSeparatorColorProperty, "SfPdfViewerSeparatorColor");
            SetDynamicResource(ToastBackgroundColorProperty, "SfPdfViewerToastBackgroundColor");
            SetDynamicResource(ToastTextColorProperty, "SfPdfViewerToastTextColor");
            SetDynamicResource(ScrollableIndicatorColorProperty, "SfPdfViewerScrollableIndicatorColor");
            SetDynamicResource(ToolbarBorderColorProperty, "SfPdfViewerSeparatorColor");
            SetDynamicResource(ShapeAnnotationListViewBackgroundColorProperty, "SfPdfViewerShapeListViewBackgroundColor");
            SetDynamicResource(ShapeAnnotationListViewTextColorProperty, "SfPdfViewerShapeListViewTextColor");
            SetDynamicResource(ShapeAnnotationListViewHoverColorProperty, "SfPdfViewerShapeListViewItemMouseHoverColor");
            SetDynamicResource(ShapeAnnotationListViewPressedColorProperty, "SfPdfViewerShapeListViewItemPressedColor");
            SetDynamicResource(TextMarkupAnnotationListViewBackgroundColorProperty, "SfPdfViewerTextMarkupListViewBackgroundColor");
            SetDynamicResource(TextMarkupAnnotationListViewTextColorProperty, "SfPdfViewerTextMarkupListViewTextColor");
            SetDynamicResource(TextMarkupAnnotationListViewHoverColorProperty, "SfPdfViewerTextMarkupListViewItemMouseHoverColor");
            SetDynamicResource(TextMarkupAnnotationListViewPressedColorProperty, "SfPdfViewerTextMarkupListViewItemPressedColor");
            SetDynamicResource(ViewModeOptionBackgroundColorProperty, "SfPdfViewerViewModeOptionsListViewBackgroundColor");
            SetDynamicResource(ViewModeOptionTextColorProperty, "SfPdfViewerViewModeOptionsListViewTextColor");
            SetDynamicResource(ViewModeOptionHoverColorProperty, "SfPdfViewerViewModeOptionsListViewItemMouseHoverColor");
            SetDynamicResource(ViewModeOptionPressedColorProperty, "SfPdfViewerViewModeOptionsListViewItemPressedColor");
            SetDynamicResource(StickyNoteIconListViewBackgroundColorProperty, "SfPdfViewerStickyNoteIconListViewBackgroundColor");
            SetDynamicResource(StickyNoteIconListViewTextColorProperty, "SfPdfViewerStickyNoteIconListViewTextColor");
            SetDynamicResource(StickyNoteIconListViewHoverColorProperty, "SfPdfViewerStickyNoteIconListViewHoverColor");
            SetDynamicResource(StickyNoteIconListViewPressedColorProperty, "SfPdfViewerStickyNoteIconListViewPressedColor");
            SetDynamicResource(PageSizeListViewBackgroundColorProperty, "SfPdfViewerShapeListViewBackgroundColor");
            SetDynamicResource(PageSizeListViewTextColorProperty, "SfPdfViewerShapeListViewTextColor");
            SetDynamicResource(PageSizeListViewHoverColorProperty, "SfPdfViewerShapeListViewItemMouseHoverColor");
            SetDynamicResource(PageSizeListViewPressedColorProperty, "SfPdfViewerShapeListViewItemPressedColor");
        }

        /// <summary>
        /// Invoked when common theme changes.
        /// </summary>
        void IThemeElement.OnCommonThemeChanged(string oldTheme, string newTheme)
        {
        }
        #endregion
        #region MEthods
        private void UpdateExtentDimensions()
        {
            if (ScrollView != null && ScrollView.ExtentSize.HasValue)
            {
                ExtentWidth = Math.Floor(ScrollView.ExtentSize.Value.Width);
                ExtentHeight = Math.Floor(ScrollView.ExtentSize.Value.Height);
            }
        }
        private void InvokeDocumentLoadFailed(DocumentLoadFailedEventArgs e)
        {
            DocumentLoadFailed?.Invoke(this, e);
            if (e != null && !e.Handled)
            {
                DispatcherUtils.Dispatch(this, () =>
                {
                    // Corrupted document
                    if (e.Message == "Invalid cross reference table." || e.Message == "The value of the key 'Parent' is incorrect or missing.")
                        ShowMessageDialog(SfPdfViewerResources.GetLocalizedString("Error"), SfPdfViewerResources.GetLocalizedString("DocumentLoadFailed"));
                    else
                    {
                        string message = e.Message;
                        // Xfa form document
                        if (e.Message == "This PDF cannot be loaded because it contains an XFA form.")
                        {
                            ShowMessageDialog(SfPdfViewerResources.GetLocalizedString("Error"), SfPdfViewerResources.GetLocalizedString("XFAFormNotSupportedMessage"));
                        }
                        else if (e.Message == "Can't open an encrypted document. The password is invalid.")
                        {
                            ShowMessageDialog(SfPdfViewerResources.GetLocalizedString("Error"), SfPdfViewerResources.GetLocalizedString("InvalidPasswordError"));
                        }
                        else
                            ShowMessageDialog(SfPdfViewerResources.GetLocalizedString("Error"), message);
                    }
                });
            }
        }
        internal void PopulateDocumentOutline(PdfBookmarkBase bookmarkBase)
        {
            documentOutline = new ObservableCollection<OutlineElement>();
            for (int i = 0; i < bookmarkBase.Count; i++)
            {
                PdfBookmark bookmark = bookmarkBase[i];
                OutlineElement outline = new(bookmark);
                documentOutline?.Add(outline);
            }
        }
        private void OnDialogVisibilityChange(bool isOpening)
        {
            DialogBase.IsAnyDialogOpen = isOpening;
            if(DocumentView != null)
            AutomationProperties.SetIsInAccessibleTree(DocumentView, !isOpening);
        }
        internal void ShowDialog(DialogBase dialog)
        {
            if (dialog != null && !dialog.IsOpen)
            {
                OnDialogVisibilityChange(true);
                ScrollViewGridDesktop?.Children.Add(dialog);
            }
        }
        private void ShowDialog(ComboBoxFormFieldListDialog dialog)
        {
            if (dialog != null)
            {
                OnDialogVisibilityChange(true);
                ScrollViewGridDesktop?.Children.Add(dialog);
            }
        }


        private void ShowDialog(ListBoxFormFieldListDialog dialog)
        {
            if (dialog != null)
            {
                OnDialogVisibilityChange(true);
                ScrollViewGridDesktop?.Children.Add(dialog);
            }
        }

        private void ShowDialog(SignaturePadDialog dialog)
        {
            if (dialog != null)
            {
                OnDialogVisibilityChange(true);
                ScrollViewGridDesktop?.Children.Add(dialog);
            }
        }

        private void ShowDialog(StickyNoteDialog dialog)
        {
            if (dialog != null && !dialog.IsOpen)
            {
                OnDialogVisibilityChange(true);
                ScrollViewGridDesktop?.Children.Add(dialog);
            }
        }
        internal void CloseDialog(DialogBase dialog)
        {
            DispatcherUtils.Dispatch(this, () =>
            {
                if (dialog != null && dialog.IsOpen)
                {
                    ScrollViewGridDesktop?.Children.Remove(dialog);
                    OnDialogVisibilityChange(false);
                }
            });
        }
        private void CloseDialog(ComboBoxFormFieldListDialog dialog)
        {
            DispatcherUtils.Dispatch(this, () =>
            {
                if (dialog != null)
                {
                    ScrollViewGridDesktop?.Children.Remove(dialog);
                    OnDialogVisibilityChange(false);
                }
            });
        }
        private void CloseDialog(ListBoxFormFieldListDialog dialog)
        {
            DispatcherUtils.Dispatch(this, () =>
            {
                if (dialog != null)
                {
                    ScrollViewGridDesktop?.Children.Remove(dialog);
                    OnDialogVisibilityChange(false);
                }
            });
        }
        private void CloseDialog(SignaturePadDialog dialog)
        {
            DispatcherUtils.Dispatch(this, () =>
            {
                if (dialog != null)
                {
                    ScrollViewGridDesktop?.Children.Remove(dialog);
                    OnDialogVisibilityChange(false);
                }
            });
        }
        private void CloseDialog(StickyNoteDialog dialog, bool keepAnnotationSelected = false)
        {
            //close opened popup before closing dialog
            focusedStickyNote?.Unfocus();
            focusedStickyNote = null;
            if(!keepAnnotationSelected && SelectedAnnotation != null)
            DeselectAnnotation(SelectedAnnotation);
            DispatcherUtils.Dispatch(this, () =>
            {
                if (dialog != null && dialog.IsOpen)
                {
                    if(dialog.StickyNoteEditor != null)
                    dialog.StickyNoteEditor.IsEnabled = false;
                    if (dialog.CloseButton != null)
                        dialog.CloseButton.IsVisible = false;
                    if (dialog.SaveButton != null)
                        dialog.SaveButton.IsVisible = false;
                    if (dialog.EditButton != null)
                        dialog.EditButton.IsVisible = false;
                    ScrollViewGridDesktop?.Children.Remove(dialog);
                    Children.Remove(dialog);
                    OnDialogVisibilityChange(false);
                }
            });
        }
        private void CreateMessageDialog()
        {
            messageDialog = new PageNavigationErrorDialog();
            messageDialog.MessageDialogSettings = new MessageDialogThemeSettings();
            messageDialog.ApplyStyleForButtons();
            messageDialog.CloseRequested += MessageDialog_CloseRequested;
        }
        private void CreatePageNavigationErrorDialog()
        {
            if (pageNavigationErrorMessage == null)
            {
                pageNavigationErrorMessage = new PageNavigationErrorDialog();
                pageNavigationErrorMessage.MessageDialogSettings = new MessageDialogThemeSettings();
                pageNavigationErrorMessage.ApplyStyleForButtons();
                pageNavigationErrorMessage.CloseRequested += PageNavigationErrorMessageDialog_CloseRequested;
            }
        }

        /// <summary>
        /// Initializes the ListBox form field dialog.
        /// </summary>
        /// <param name="listBoxField">The ListBox form field.</param>
        private void CreateListBoxDialog(ListBoxFormField listBoxField)
        {
            if(ToolbarGridView != null)
            {
                listBoxFormFieldListDialog = new ListBoxFormFieldListDialog(listBoxField, Height, ToolbarGridView.RowDefinitions[0].Height.Value, ToolbarGridView.RowDefinitions[2].Height.Value);
                listBoxFormFieldListDialog.CloseRequested += ListBoxItemMobile_CloseRequested;
            }
        }

        /// <summary>
        /// Initializes the ComboBox form field dialog.
        /// </summary>
        /// <param name="comboBoxField">The ComboBox form field.</param>
        private void CreateComboBoxListDialog(ComboBoxFormField comboBoxField)
        {
            if(ToolbarGridView != null)
            {
                comboBoxFormFieldListDialog = new ComboBoxFormFieldListDialog(comboBoxField, Height, ToolbarGridView.RowDefinitions[0].Height.Value, ToolbarGridView.RowDefinitions[2].Height.Value);
                comboBoxFormFieldListDialog.CloseRequested += ComboBoxItemMobile_CloseRequested;
            }
        }
        internal void SwitchToContinousPageViewMode()
        {
            if (m_viewportManager != null && DocumentView != null)
            {
                m_viewportManager.IsSinglePageView = false;
                ZoomMode zoom = ZoomMode.Default;
                if (ZoomMode != Syncfusion.Maui.PdfViewer.ZoomMode.Default)
                    zoom = ZoomMode;
                m_viewportManager.UpdateZoomData(1);
                ZoomFactor = m_viewportManager.ZoomFactor;
                m_viewportManager.CurrentPageNumber = PageNumber;
                if (ScrollView != null && ScrollView.ZoomFactor != ZoomFactor)
                    ZoomTo(ZoomFactor);
                m_textInfoManager?.ClearSelectionInfo();
                DocumentView.RemoveTextSelection();
                AddExistingScrollView();
                RenderCurrentPage();
                if (zoom != Syncfusion.Maui.PdfViewer.ZoomMode.Default)
                    ZoomMode = zoom;
                DocumentView?.WireSelectionEvents();
                SinglePageViewContainer?.UnwireSelectionAndTextSearchEvents();
                PreserveSearchedTextInContinousLayout();
            }
        }
        private void AddExistingScrollView()
        {
            if (this.SinglePageViewContainer != null && ScrollView != null && DocumentView != null)
            {
                ScrollViewGridDesktop?.Remove(this.SinglePageViewContainer);
                ScrollViewGridDesktop?.Children.Add(ScrollView);
                UnLoadAndReloadScrollView();
            }
        }
        private void UnLoadAndReloadScrollView()
        {
            DocumentView?.Unload(); //before loading again, first unload the view
            Microsoft.Maui.Graphics.Size documentSize = new Microsoft.Maui.Graphics.Size();
            if (m_documentManager != null)
                documentSize = m_documentManager.GetDocumentSize();
            DispatcherUtils.Dispatch(this, () =>
            {
                DocumentView?.SizeTo(documentSize.Width, documentSize.Height);
                ScrollView?.UpdateContentSize(documentSize.Width, documentSize.Height);
                UpdateExtentDimensions();
            });
        }
        private void RenderCurrentPage()
        {
            if (m_viewportManager != null)
            {
                if (PageNumber == 0)
                    GoToPage(PageNumber + 1);
                else
                    GoToPage(PageNumber);
                if (ScrollView != null)
                    ScrollView.ScrollChanged += ScrollView.OnScrollChanged;
            }
        }
        /// <summary>
        /// Preserves searched text highlights when switching to continuous page layout mode.
        /// </summary>
        /// <remarks>
        /// This method restores existing text search highlights when transitioning from single page view 
        /// back to continuous page layout mode, ensuring users don't lose their search context. 
        /// It performs the following operations:
        /// 1. Reapplies search manager to the document view
        /// 2. Triggers content rendered events for all pages with existing search results
        /// </remarks>
        private void PreserveSearchedTextInContinousLayout()
        {
            if (m_textSearchManager != null)
            {
                DocumentView?.AssignTextSearchManager(m_textSearchManager);
                if (m_textSearchManager.SearchResults != null)
                {
                    DocumentView?.InvokeMatchingTextChanged();
                    for (int i = 0; i < DocumentView?.Children.Count; i++)
                    {
                        if (DocumentView.Children[i] is PdfPageView pageview)
                        {
                            pageview.InvokeContentRendered();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Triggers gesture events on PDF document page.
        /// </summary>
        private void TriggerEvents()
        {
            if (this.SinglePageViewContainer != null)
            {
                for (int i = 0; i < this.SinglePageViewContainer.Pages.Length; i++)
                {
                    SinglePageScrollView? page = this.SinglePageViewContainer.Pages[i];
                    if (page != null)
                    {
                        if (page.PresentedContent != null)
                        {
                            page.PresentedContent.Tapped += OnScrollViewTapped;
                        }
                    }
                }
            }
        }
        private void SwitchToSinglePageViewMode()
        {
            if (m_isControlLoaded && ScrollView != null && DocumentView != null && this.SinglePageViewContainer == null)
            {
                  m_textInfoManager?.ClearSelectionInfo();
                  DocumentView.RemoveTextSelection();
                  AddSinglePageViewContainer();
                  TriggerEvents();
                  InitiateSinglePage();
                  RequestPagesAndRenderContent();
                  if (m_viewportManager != null)
                      m_viewportManager.UpdateZoomData(1);
              }
              else if (this.SinglePageViewContainer != null && m_viewportManager != null)
              {
                  m_viewportManager.IsSinglePageView = true;
                  AddSinglePageViewContainer();
                  RequestPagesAndRenderContent();
                  m_viewportManager.UpdateZoomData(1);
              }
              else
              {
                  m_pageLayoutModeRequest = Syncfusion.Maui.PdfViewer.PageLayoutMode.Single;
              }
            DocumentView?.UnwireSelectionAndTextSearchEvents();
            this.SinglePageViewContainer?.WireSelectionEvents();
            PreserveSearchedTextInSinglePageLayout();
        }
        private void RequestPagesAndRenderContent()
        {
            if (m_viewportManager != null)
            {
                if (ScrollView != null)
                    m_viewportManager.UpdateScrollData(0, 0, ScrollView.ViewportWidth, ScrollView.ViewportHeight, false, false);
                else
                    m_viewportManager.SetScrollDataForSinglePageView(0, 0);
                this.SinglePageViewContainer?.Intialize(m_viewportManager.CurrentPageNumber, false);
            }
        }
        /// <summary>
        /// Preserves searched text highlights when switching to single page layout mode.
        /// </summary>
        private void PreserveSearchedTextInSinglePageLayout()
        {
            if (m_textSearchManager != null)
            {
                this.SinglePageViewContainer?.AssignTextSearchManager(m_textSearchManager);

                if (m_textSearchManager.SearchResults != null)
                {
                    this.SinglePageViewContainer?.InvokeMatchingTextChanged();
                    for (int i = 0; i < this.SinglePageViewContainer?.Pages.Length; i++)
                    {
                        if (this.SinglePageViewContainer.Pages[i] is SinglePageScrollView page)
                        {
                            if (page.Content is PdfPageView pageview)
                                pageview.InvokeContentRendered();
                        }
                    }
                }
            }
        }

        private void AddScrollHeadForSinglePageLayout()
        {
        }

        private void AddSinglePageViewContainer()
        {
            if (ScrollView != null)
            {
                ScrollView.ScrollChanged -= ScrollView.OnScrollChanged;
                ScrollViewGridDesktop?.Children?.Remove(ScrollView);
                if (this.SinglePageViewContainer == null)
                {
                    this.SinglePageViewContainer = new SinglePageViewContainer(ScrollView.Width, ScrollView.Height, MinZoomFactor, MaxZoomFactor, this);
                    ScrollViewGridDesktop?.Children?.Add(this.SinglePageViewContainer);
                }
                else
                    ScrollViewGridDesktop?.Children?.Add(this.SinglePageViewContainer);
                WirePanZoomListernerOnTouch();
            }
        }
        #endregion
    }
}
