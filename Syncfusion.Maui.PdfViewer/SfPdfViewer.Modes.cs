/*
 * Switches the viewer between annotation, page layout and zoom modes and keeps the desktop
 * toolbars, dialogs and zoom limits in step with the chosen mode. OnAnnotationModeChanged closes
 * overlays, highlights the matching toolbar button, opens or closes the signature dialog, and sets
 * up or removes the eraser pointer. It then hands the new mode to the annotations loader and
 * allows or blocks zooming through RestrictOrAllowZoom. OnPageLayoutModeChanged and
 * OnZoomModeChanged both end in AdjustZoomForZoomMode, which computes ZoomFactor from the current
 * page bounds and the viewport, or stores the request in m_zoomModeRequest when it cannot be
 * applied yet. The other helpers wire touch handlers, create dialogs and subscribe to their
 * events, refresh the page navigation commands and build scroll views bound to the viewer.
 */
using System.Windows.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Annotations;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Themes;
using Syncfusion.Maui.TabView;
using Syncfusion.Maui.Toolbar;

namespace Syncfusion.Maui.PdfViewer
{
    #region Public Classes

    /// <summary>
    /// This class represents the Syncfusion® .NET MAUI PDF Viewer (SfPdfViewer), an advanced control designed for displaying, navigating, and interacting with PDF documents.
    /// </summary>
    /// <remarks>
    /// The SfPdfViewer enables PDF document rendering with a broad set of features, including document navigation, text interaction, annotation editing, form filling, and digital signatures.
    /// Its flexible layout, zoom control, and responsive design make it ideal for enterprise and consumer applications that require powerful on-device PDF processing.
    /// To integrate the viewer, specify the PDF source using properties such as <see cref="DocumentSource"/>, <see cref="DocumentStream"/>, <see cref="DocumentPath"/>, or <see cref="CachedDocument"/>, depending on the chosen document type.
    /// </remarks>
    /// <example>
    /// The following example shows how to use the SfPdfViewer in .NETMAUI:
    /// <code>
    /// // Create a SfPdfViewer.
    /// SfPdfViewer pdfViewer = new SfPdfViewer();
    /// 
    /// // Set the PDF document source.
    /// pdfViewer.DocumentPath = "Resources/Files/GettingStarted.pdf";
    /// 
    /// // Set the viewer content in your application.
    /// this.Content = pdfViewer;
    /// </code>
    /// </example>
    public partial class SfPdfViewer : SfView, Core.Internals.ITouchListener, IThemeElement
    {
        #region Private Methods

        /// <summary>
        /// Subscribes M_panZoomListener_OnTouch to the pan/zoom listener of every page in the
        /// single-page container. Pages whose listener is null are skipped, and nothing happens
        /// when the container itself is null.
        /// </summary>
        void WirePanZoomListernerOnTouch()
        {
            if (SinglePageViewContainer != null)
            {
                foreach (SinglePageScrollView scrollView in SinglePageViewContainer.Pages)
                {
                    if (scrollView.m_panZoomListener != null)
                        scrollView.m_panZoomListener.OnTouch += M_panZoomListener_OnTouch;
                }
            }
        }

        /// <summary>
        /// Gives the single-page container the viewport, document and text info managers, then
        /// calls Activate last, after all three are assigned. Nothing happens unless both the
        /// container and DocumentView exist.
        /// </summary>
        void InitiateSinglePage()
        {
            if (SinglePageViewContainer != null && DocumentView != null)
            {
                this.SinglePageViewContainer.AssignViewportManager(m_viewportManager);
                this.SinglePageViewContainer.AssignDocumentManager(m_documentManager);
                this.SinglePageViewContainer?.AssignTextInfoManager(m_textInfoManager);
                this.SinglePageViewContainer?.Activate();
            }
        }

        /// <summary>
        /// Each of these CloseRequested handlers closes the dialog field it is paired with, so one
        /// dialog's close event never closes another dialog.
        /// </summary>
        void ComboBoxItemMobile_CloseRequested(object sender, EventArgs e) => CloseDialog(comboBoxFormFieldListDialog);

        void MessageDialog_CloseRequested(object sender, EventArgs e) => CloseDialog(messageDialog);

        void PageNavigationErrorMessageDialog_CloseRequested(object sender, EventArgs e) => CloseDialog(pageNavigationErrorMessage);

        void ListBoxItemMobile_CloseRequested(object sender, EventArgs e) => CloseDialog(listBoxFormFieldListDialog);

        /// <summary>
        /// Builds a zoomable scroll view whose zoom limits are copied once from the viewer's
        /// current MinZoomFactor and MaxZoomFactor; they are assigned here, not bound, so later
        /// changes to the viewer's limits do not reach this view.
        /// </summary>
        SfInteractiveScrollViewExt CreateScrollView()
        {
            var scrollView = new SfInteractiveScrollViewExt
            {
                MinZoomFactor = this.MinZoomFactor,
                MaxZoomFactor = this.MaxZoomFactor
            };

#pragma warning disable CS0618 // Type or member is obsolete
            // Binds the viewer's VerticalOffsetProperty to this scroll view's ScrollY, so the
            // viewer's vertical offset follows scrolling. SetBinding replaces any earlier binding
            // on the property, so the most recently created scroll view drives the offset.
            var VerticalOffsetbinding = BindingHelper.CreateBinding<SfInteractiveScrollViewExt, double>(nameof(scrollView.ScrollY), scrollView => scrollView.ScrollY, null, BindingMode.Default, null, null, scrollView);
            this.SetBinding(VerticalOffsetProperty, VerticalOffsetbinding);
#pragma warning restore CS0618

#pragma warning disable CS0618 // Type or member is obsolete
            // Same as the vertical binding, for ScrollX and HorizontalOffsetProperty.
            var HorizontalOffsetbinding = BindingHelper.CreateBinding<SfInteractiveScrollViewExt, double>(nameof(scrollView.ScrollX), scrollView => scrollView.ScrollX, null, BindingMode.Default, null, null, scrollView);
            this.SetBinding(HorizontalOffsetProperty, HorizontalOffsetbinding);
#pragma warning restore CS0618

            // This binding runs the other way: the viewer is the source, so the scroll view's
            // background follows the viewer's BackgroundColor.
            var backgroundBinding = BindingHelper.CreateBinding<SfPdfViewer, Color>(nameof(BackgroundColor), (viewer) => viewer.BackgroundColor, null, BindingMode.Default, null, null, this);
            scrollView.SetBinding(BackgroundColorProperty, backgroundBinding);

            // Places the view at the layout origin, and AutoSize for both width and height lets it
            // take the size of its content.
            AbsoluteLayout.SetLayoutBounds(scrollView, new Rect(0, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            return scrollView;
        }

        /// <summary>
        /// Applies a new annotation mode. It updates the desktop toolbars, manages the signature
        /// dialog, closes other dialogs and pickers, and handles entering or leaving eraser mode.
        /// Last, it queues the loader update and the zoom permission change.
        /// </summary>
        internal void OnAnnotationModeChanged(AnnotationMode annotationMode)
        {
            // Overlay toolbars are closed up front for every mode.
            CloseOverlayToolbar(false);
            // None clears the annotation UI: the secondary toolbar is shown again, custom stamp
            // mode is turned off, and every annotations toolbar item loses its pressed background.
            if (annotationMode == AnnotationMode.None)
            {
                if (this.SecondaryToolbarGridViewDesktop != null && this.AnnotationsToolbarViewDesktop != null && this.AnnotationsToolbarViewDesktop.ScrollableToolbar != null)
                {
                    this.EnsureSecondaryToolbarVisible();
                }
                if (this.CustomStampListView != null)
                    this.CustomStampListView.CustomStamp = false;
                CloseOverlayToolbar(false);

                if (this.AnnotationsToolbarViewDesktop != null && this.AnnotationsToolbarViewDesktop.Items != null)
                {
                    for (int i = 0; i < this.AnnotationsToolbarViewDesktop.Items.Count; i++)
                    {
                        ToolbarItem item = this.AnnotationsToolbarViewDesktop.Items[i];
                        if (item != null && item.View != null)
                        {
                            item.View.Background = Colors.Transparent;
                        }
                    }
                }
            }

            // Every drawing and markup mode below follows one pattern: render that mode's
            // secondary toolbar, then clear all button highlights and mark the mode's button as
            // pressed. The highlight is applied only when the button exists and is enabled.
            if (annotationMode == AnnotationMode.Square)
            {
                RenderToolbarView(this.RectangleSecondaryAnnotationToolbarViewDesktop, true);
                if (this.RectangleSecondaryAnnotationToolbarViewDesktop != null && this.RectangleSecondaryAnnotationToolbarViewDesktop.RectangleButton != null && this.RectangleSecondaryAnnotationToolbarViewDesktop.RectangleButton.IsEnabled)
                {
                    this.RectangleSecondaryAnnotationToolbarViewDesktop.ClearButtonHighlights();
                    this.RectangleSecondaryAnnotationToolbarViewDesktop.RectangleButton.Background = DesktopToolbarIconIsPressedColor;
                }
            }

            if (annotationMode == AnnotationMode.Circle)
            {
                RenderToolbarView(this.CircleSecondaryAnnotationToolbarViewDesktop, true);

                if (this.CircleSecondaryAnnotationToolbarViewDesktop != null && this.CircleSecondaryAnnotationToolbarViewDesktop.CircleButton != null && this.CircleSecondaryAnnotationToolbarViewDesktop.CircleButton.IsEnabled)
                {
                    this.CircleSecondaryAnnotationToolbarViewDesktop.ClearButtonHighlights();
                    this.CircleSecondaryAnnotationToolbarViewDesktop.CircleButton.Background = DesktopToolbarIconIsPressedColor;
                }
            }

            if (annotationMode == AnnotationMode.Line)
            {
                RenderToolbarView(this.LineSecondaryAnnotationToolbarViewDesktop, true);
                if (this.LineSecondaryAnnotationToolbarViewDesktop != null && this.LineSecondaryAnnotationToolbarViewDesktop.LineButton != null && this.LineSecondaryAnnotationToolbarViewDesktop.LineButton.IsEnabled)
                {
                    this.LineSecondaryAnnotationToolbarViewDesktop.ClearButtonHighlights();
                    this.LineSecondaryAnnotationToolbarViewDesktop.LineButton.Background = DesktopToolbarIconIsPressedColor;
                }
            }

            if (annotationMode == AnnotationMode.Arrow)
            {
                RenderToolbarView(this.ArrowSecondaryAnnotationToolbarViewDesktop, true);
                if (this.ArrowSecondaryAnnotationToolbarViewDesktop != null && this.ArrowSecondaryAnnotationToolbarViewDesktop.ArrowButton != null && this.ArrowSecondaryAnnotationToolbarViewDesktop.ArrowButton.IsEnabled)
                {
                    this.ArrowSecondaryAnnotationToolbarViewDesktop.ClearButtonHighlights();
                    this.ArrowSecondaryAnnotationToolbarViewDesktop.ArrowButton.Background = DesktopToolbarIconIsPressedColor;
                }
            }

            if (annotationMode == AnnotationMode.Ink)
            {
                RenderToolbarView(this.InkSecondaryAnnotationToolbarViewDesktop, true);
                if (this.InkSecondaryAnnotationToolbarViewDesktop != null && this.InkSecondaryAnnotationToolbarViewDesktop.InkButton != null && this.InkSecondaryAnnotationToolbarViewDesktop.InkButton.IsEnabled)
                {
                    this.InkSecondaryAnnotationToolbarViewDesktop.ClearButtonHighlights();
                    this.InkSecondaryAnnotationToolbarViewDesktop.InkButton.Background = DesktopToolbarIconIsPressedColor;
                }
            }
            if (annotationMode == AnnotationMode.InkEraser)
            {
                RenderToolbarView(this.EraserSecondaryAnnotationToolbarViewDesktop, true);
                if (this.EraserSecondaryAnnotationToolbarViewDesktop != null && this.EraserSecondaryAnnotationToolbarViewDesktop.EraserButton != null && this.EraserSecondaryAnnotationToolbarViewDesktop.EraserButton.IsEnabled)
                {
                    this.EraserSecondaryAnnotationToolbarViewDesktop.ClearButtonHighlights();
                    this.EraserSecondaryAnnotationToolbarViewDesktop.EraserButton.Background = DesktopToolbarIconIsPressedColor;
                }
            }

            if (annotationMode == AnnotationMode.Highlight)
            {
                RenderToolbarView(this.HighlightAnnotationToolbarViewDesktop, true);
                if (this.HighlightAnnotationToolbarViewDesktop != null && this.HighlightAnnotationToolbarViewDesktop.HighlightButton != null && this.HighlightAnnotationToolbarViewDesktop.HighlightButton.IsEnabled)
                {
                    this.HighlightAnnotationToolbarViewDesktop.ClearButtonHighlights();
                    this.HighlightAnnotationToolbarViewDesktop.HighlightButton.Background = DesktopToolbarIconIsPressedColor;
                }
            }

            if (annotationMode == AnnotationMode.Underline)
            {
                RenderToolbarView(this.UnderlineAnnotationToolbarViewDesktop, true);
                if (this.UnderlineAnnotationToolbarViewDesktop != null && this.UnderlineAnnotationToolbarViewDesktop.UnderlineButton != null && this.UnderlineAnnotationToolbarViewDesktop.UnderlineButton.IsEnabled)
                {
                    this.UnderlineAnnotationToolbarViewDesktop.ClearButtonHighlights();
                    this.UnderlineAnnotationToolbarViewDesktop.UnderlineButton.Background = DesktopToolbarIconIsPressedColor;
                }
            }

            if (annotationMode == AnnotationMode.StrikeOut)
            {
                RenderToolbarView(this.StrikeOutAnnotationToolbarViewDesktop, true);
                if (this.StrikeOutAnnotationToolbarViewDesktop != null && this.StrikeOutAnnotationToolbarViewDesktop.StrikeoutButton != null && this.StrikeOutAnnotationToolbarViewDesktop.StrikeoutButton.IsEnabled)
                {
                    this.StrikeOutAnnotationToolbarViewDesktop.ClearButtonHighlights();
                    this.StrikeOutAnnotationToolbarViewDesktop.StrikeoutButton.Background = DesktopToolbarIconIsPressedColor;
                }
            }

            if (annotationMode == AnnotationMode.Squiggly)
            {
                RenderToolbarView(this.SquigglyAnnotationToolbarViewDesktop, true);
                if (this.SquigglyAnnotationToolbarViewDesktop != null && this.SquigglyAnnotationToolbarViewDesktop.SquigglyButton != null && this.SquigglyAnnotationToolbarViewDesktop.SquigglyButton.IsEnabled)
                {
                    this.SquigglyAnnotationToolbarViewDesktop.ClearButtonHighlights();
                    this.SquigglyAnnotationToolbarViewDesktop.SquigglyButton.Background = DesktopToolbarIconIsPressedColor;
                }
            }

            if (annotationMode == AnnotationMode.Polyline)
            {
                RenderToolbarView(this.PolylineSecondaryAnnotationToolbarViewDesktop, true);
                if (this.PolylineSecondaryAnnotationToolbarViewDesktop != null && this.PolylineSecondaryAnnotationToolbarViewDesktop.PolylineButton != null && this.PolylineSecondaryAnnotationToolbarViewDesktop.PolylineButton.IsEnabled)
                {
                    this.PolylineSecondaryAnnotationToolbarViewDesktop.ClearButtonHighlights();
                    this.PolylineSecondaryAnnotationToolbarViewDesktop.PolylineButton.Background = DesktopToolbarIconIsPressedColor;
                }
            }

            if (annotationMode == AnnotationMode.Polygon)
            {
                RenderToolbarView(this.PolygonSecondaryAnnotationToolbarViewDesktop, true);

                // The polygon toolbar shows one of two buttons, chosen by the polygon border
                // style. Solid shows and highlights the polygon button, while Cloudy shows and
                // highlights the cloud button. Any other border style leaves both buttons'
                // visibility and highlight as they were.
                if (this.PolygonSecondaryAnnotationToolbarViewDesktop != null && this.PolygonSecondaryAnnotationToolbarViewDesktop.PolygonButton != null && this.PolygonSecondaryAnnotationToolbarViewDesktop.PolygonButton.IsEnabled && this.PolygonSecondaryAnnotationToolbarViewDesktop.CloudButton != null && this.AnnotationSettings.Polygon.BorderStyle == BorderStyle.Solid)
                {
                    this.PolygonSecondaryAnnotationToolbarViewDesktop.ClearButtonHighlights();
                    this.PolygonSecondaryAnnotationToolbarViewDesktop.PolygonButton.IsVisible = true;
                    this.PolygonSecondaryAnnotationToolbarViewDesktop.CloudButton.IsVisible = false;
                    this.PolygonSecondaryAnnotationToolbarViewDesktop.PolygonButton.Background = DesktopToolbarIconIsPressedColor;
                }

                if (this.PolygonSecondaryAnnotationToolbarViewDesktop != null && this.PolygonSecondaryAnnotationToolbarViewDesktop.CloudButton != null && this.PolygonSecondaryAnnotationToolbarViewDesktop.CloudButton.IsEnabled && this.PolygonSecondaryAnnotationToolbarViewDesktop.PolygonButton != null && this.AnnotationSettings.Polygon.BorderStyle == BorderStyle.Cloudy)
                {
                    this.PolygonSecondaryAnnotationToolbarViewDesktop.ClearButtonHighlights();
                    this.PolygonSecondaryAnnotationToolbarViewDesktop.CloudButton.IsVisible = true;
                    this.PolygonSecondaryAnnotationToolbarViewDesktop.PolygonButton.IsVisible = false;
                    this.PolygonSecondaryAnnotationToolbarViewDesktop.CloudButton.Background = DesktopToolbarIconIsPressedColor;
                }
            }

            if (annotationMode == AnnotationMode.FreeText)
            {
                RenderToolbarView(this.FreeTextSecondaryAnnotationToolbarViewDesktop, true);
                if (this.FreeTextSecondaryAnnotationToolbarViewDesktop != null && this.FreeTextSecondaryAnnotationToolbarViewDesktop.FreeTextButton != null && this.FreeTextSecondaryAnnotationToolbarViewDesktop.FreeTextButton.IsEnabled)
                {
                    this.FreeTextSecondaryAnnotationToolbarViewDesktop.ClearButtonHighlights();
                    this.FreeTextSecondaryAnnotationToolbarViewDesktop.FreeTextButton.Background = DesktopToolbarIconIsPressedColor;
                }

                // Besides the toolbar highlight, free text mode shows a centered, localized toast
                // message.
                ShowToast(SfPdfViewerResources.GetLocalizedString("AddFreeTextToastMessage"), LayoutOptions.Center);
            }

            if (annotationMode == AnnotationMode.StickyNote)
            {
                RenderToolbarView(this.StickyNoteSecondaryAnnotationToolbarViewDesktop, true);
                if (this.StickyNoteSecondaryAnnotationToolbarViewDesktop != null && this.StickyNoteSecondaryAnnotationToolbarViewDesktop.StickyNoteButton != null && this.StickyNoteSecondaryAnnotationToolbarViewDesktop.StickyNoteButton.IsEnabled)
                {
                    this.StickyNoteSecondaryAnnotationToolbarViewDesktop.ClearButtonHighlights();
                    this.StickyNoteSecondaryAnnotationToolbarViewDesktop.StickyNoteButton.Background = DesktopToolbarIconIsPressedColor;
                }
            }

            // The stamp toolbar is created only the first time stamp mode is entered and added to
            // Toolbars once; later entries reuse the same instance.
            if (annotationMode == AnnotationMode.Stamp)
            {
                if (this.StampAnnotationToolbarViewDesktop == null)
                {
                    this.StampAnnotationToolbarViewDesktop = new StampAnnotationToolbarViewDesktop(this);
                    Toolbars?.Add(this.StampAnnotationToolbarViewDesktop);
                }
            }

            // When toolbars are shown, signature mode makes the secondary toolbar and the
            // annotations toolbar visible. Row 1 of the toolbar grid is set to 56 only if it had
            // been collapsed to zero height. This assumes the grid has at least two row
            // definitions.
            if (annotationMode == AnnotationMode.Signature && ShowToolbars)
            {
                if (this.SecondaryToolbarGridViewDesktop != null)
                    this.SecondaryToolbarGridViewDesktop.IsVisible = true;
                if (this.AnnotationsToolbarViewDesktop != null && this.AnnotationsToolbarViewDesktop.ScrollableToolbar != null)
                {
                    this.AnnotationsToolbarViewDesktop.IsVisible = true;
                    this.AnnotationsToolbarViewDesktop.ScrollableToolbar.IsVisible = true;
                }
                if (ToolbarGridView != null && ToolbarGridView.RowDefinitions[1] != null && ToolbarGridView.RowDefinitions[1].Height.Value == 0)
                    ToolbarGridView.RowDefinitions[1].Height = 56;
            }

            // Signature mode highlights the signature button and opens the signature dialog. If
            // the viewer's AnnotationMode no longer equals the requested mode after the dialog is
            // shown, the method returns at once. The cleanup, eraser handling and loader update
            // that follow are then skipped.
            if (annotationMode == AnnotationMode.Signature)
            {
                if (this.AnnotationsToolbarViewDesktop != null && this.AnnotationsToolbarViewDesktop.ScrollableToolbar != null)
                    this.AnnotationsToolbarViewDesktop.ScrollableToolbar.IsVisible = true;
                if (this.AnnotationsToolbarViewDesktop != null && this.AnnotationsToolbarViewDesktop.SignatureButton != null && this.AnnotationsToolbarViewDesktop.SignatureButton.IsEnabled)
                {
                    this.AnnotationsToolbarViewDesktop.SignatureButton.Background = DesktopToolbarIconIsPressedColor;
                }
                ShowSignatureDialog(null);
                if (this.AnnotationMode != annotationMode)
                    return;
            }
            else
            {
                // Any other mode closes the signature dialog. The current signature item is
                // cleared for every mode except None, so switching to None keeps it.
                CloseSignatureDialog();
                if (annotationMode != AnnotationMode.None)
                    SignatureHelper.CurrentSignatureItem = null;
            }

            // An open sticky note dialog is closed without the default handling that CloseDialog
            // performs when its second argument is omitted.
            if (this.StickyNoteDialog != null && this.StickyNoteDialog.IsOpen)
                CloseDialog(this.StickyNoteDialog, false);

            CloseComboBoxListView();

            UnfocusFormFields();

            // Entering eraser mode resets eraserPressed and creates a new pointer sized to the
            // eraser thickness. The pointer is input transparent so it never takes touches itself,
            // and it starts hidden. Text selection and single-page panning are turned off while
            // erasing.
            if (annotationMode == AnnotationMode.InkEraser)
            {
                eraserPressed = false;
                eraserPointer = new Core.Annotations.InkEraserView(this.AnnotationSettings.InkEraser.Thickness);
                eraserPointer.InputTransparent = true;
                eraserPointer.IsVisible = false;
                this.ScrollViewGridDesktop?.Add(eraserPointer);
                // To prevent undesired text selection when annotation eraser mode is enabled - 902266
                EnableTextSelection = false;
                DisableOrEnableSinglePagePanMode(false);
            }
            else if (annotationMode != AnnotationMode.InkEraser && annotationsLoader?.AnnotationMode == AnnotationMode.InkEraser)
            {
                if (eraserPointer != null)
                    ScrollViewGridDesktop?.Remove(eraserPointer);
                eraserPointer = null;
                EnableTextSelection = true;
                DisableOrEnableSinglePagePanMode(true);
            }

            // Any selected annotation is deselected before the new mode takes effect.
            DeselectAnnotation(SelectedAnnotation);

            if (annotationsLoader != null)
            {
                // The loader's mode is set inside a queued dispatch rather than inline. Zoom stays
                // allowed for None, text markup, eraser, free text, stylus ink, stamp and sticky
                // note. These modes also reset IsStylusModeWithStylusTouch to false. Every other
                // mode, such as Square, Line or finger ink, turns zooming off.
                DispatcherUtils.Dispatch(this, () =>
                {
                    annotationsLoader.AnnotationMode = annotationMode;
                    if (annotationsLoader.AnnotationMode == AnnotationMode.None || annotationsLoader.IsTextMarkupAnnotationMode || annotationsLoader.AnnotationMode == AnnotationMode.InkEraser || annotationsLoader.AnnotationMode == AnnotationMode.FreeText || annotationsLoader.IsInkModeWithStylus || annotationsLoader.AnnotationMode == AnnotationMode.Stamp || annotationsLoader.AnnotationMode == AnnotationMode.StickyNote)
                    {
                        RestrictOrAllowZoom(true);
                        if (this.AnnotationSettings.Ink.IsStylusModeWithStylusTouch)
                            this.AnnotationSettings.Ink.IsStylusModeWithStylusTouch = false;
                    }
                    else
                        RestrictOrAllowZoom(false);
                });
            }
        }

        /// <summary>
        /// Opens the signature list dialog when the signature overlay is missing or not attached to
        /// a parent; otherwise closes the signature dialog.
        /// </summary>
        internal void ToggleSignatureViewVisibility()
        {
            if (signatureViewOverlay == null || signatureViewOverlay.Parent == null)
            {
                ShowSignatureListDialog();
            }
            else
            {
                CloseSignatureDialog();
            }
        }

        /// <summary>
        /// Switching to Single also copies the current page view's own zoom factor into ZoomFactor,
        /// so the viewer reports that page's zoom. For both layouts, the current zoom mode is then
        /// reapplied, and the loader receives the new layout mode last.
        /// </summary>
        internal void OnPageLayoutModeChanged(PageLayoutMode pageViewMode)
        {
            if (pageViewMode == PageLayoutMode.Single)
            {
                SwitchToSinglePageViewMode();
                var singlePageView = GetCurrentSinglePageView(PageNumber);
                if (singlePageView != null)
                    ZoomFactor = singlePageView.ZoomFactor;
            }
            else if (pageViewMode == PageLayoutMode.Continuous)
            {
                SwitchToContinousPageViewMode();
            }

            AdjustZoomForZoomMode(ZoomMode);

            if (annotationsLoader != null)
                annotationsLoader.PageLayoutMode = pageViewMode;
        }

        /// <summary>
        /// Sets ZoomFactor to fit the current page or the document to the viewport. Single layout
        /// always applies it at once. Continuous layout applies it only for a non-default mode
        /// after DocumentView has a measured width. Otherwise the request, including Default in
        /// continuous layout, is stored in m_zoomModeRequest. IsZoomModeChanging is true only while
        /// ZoomFactor is being set here.
        /// </summary>
        internal void AdjustZoomForZoomMode(ZoomMode zoomMode)
        {
            if ((zoomMode != ZoomMode.Default && this.PageLayoutMode == PageLayoutMode.Continuous && DocumentView != null && DocumentView.Width > 0) || this.PageLayoutMode == PageLayoutMode.Single)
            {
                IsZoomModeChanging = true;
                // The current page's width-to-height ratio decides whether width or height limits
                // the fit.
                Rect rect = GetCurrentPageBounds(PageNumber);
                double documentPageRatio = rect.Width / rect.Height;
                if (this.PageLayoutMode == PageLayoutMode.Continuous)
                {
                    if (ScrollView != null && DocumentView != null)
                    {
                        // documentRatio compares the full document width with one page's height,
                        // to detect documents wider than the viewport's shape.
                        var documentRatio = DocumentView.Width / rect.Height;
                        var viewPortRatio = ScrollView.ViewportWidth / ScrollView.ViewportHeight;
                        if (zoomMode == ZoomMode.FitToPage)
                        {
                            // Example for a wide page: with a 1000x500 page, DocumentView width
                            // 1000 and an 800x600 viewport, documentRatio is 2 and exceeds 1.33,
                            // so ZoomFactor is 800/1000 = 0.8. Example for a tall page: with a
                            // 600x800 page, width 600 and the same viewport, both ratios are 0.75.
                            // The height branch then gives 600/800 = 0.75.
                            if (DocumentView.Width >= rect.Height && documentRatio > viewPortRatio)
                                ZoomFactor = ScrollView.ViewportWidth / DocumentView.Width;
                            else if (documentPageRatio > viewPortRatio)
                                ZoomFactor = ScrollView.ViewportWidth / rect.Width;
                            else
                                ZoomFactor = ScrollView.ViewportHeight / rect.Height;
                            // After fitting, GoToPage scrolls back to the current page, since its
                            // position changes with the new zoom.
                            GoToPage(PageNumber);
                        }
                        else if (zoomMode == ZoomMode.FitToWidth)
                            ZoomFactor = ScrollView.ViewportWidth / DocumentView.Width;
                    }
                }
                else
                {
                    var singlePageView = GetCurrentSinglePageView(PageNumber);
                    if (singlePageView != null)
                    {
                        // In single layout the ratios come from the current page view's own
                        // viewport. FitToWidth divides by the page width, whereas continuous
                        // layout divides by the whole DocumentView width.
                        var viewPortRatio = singlePageView.ViewportWidth / singlePageView.ViewportHeight;

                        if (zoomMode == ZoomMode.FitToPage)
                        {
                            if (documentPageRatio > viewPortRatio)
                                ZoomFactor = singlePageView.ViewportWidth / rect.Width;
                            else
                                ZoomFactor = singlePageView.ViewportHeight / rect.Height;
                        }
                        else if (zoomMode == ZoomMode.FitToWidth)
                            ZoomFactor = singlePageView.ViewportWidth / rect.Width;
                    }
                }
                IsZoomModeChanging = false;
            }
            else
            {
                m_zoomModeRequest = zoomMode;
            }
        }

        internal void OnZoomModeChanged(ZoomMode zoomMode)
        {
            AdjustZoomForZoomMode(zoomMode);
        }

        /// <summary>
        /// In continuous layout, only the main scroll view's AllowZoom is set; in single layout,
        /// every page view's AllowZoom is set. The whole method does nothing when ScrollView is
        /// null, even in single layout.
        /// </summary>
        void RestrictOrAllowZoom(bool allow)
        {
            if (ScrollView != null)
            {
                if (this.PageLayoutMode == PageLayoutMode.Continuous)
                    ScrollView.AllowZoom = allow;
                else
                {
                    for (int i = 0; i < this.SinglePageViewContainer?.Pages.Length; i++)
                    {
                        var singlePageView = this.SinglePageViewContainer.Pages[i];
                        if (singlePageView != null)
                            singlePageView.AllowZoom = allow;
                    }
                }
            }
        }

        /// <summary>
        /// Forwards to DocumentView when it exists; otherwise nothing happens.
        /// </summary>
        internal void SetTextInfoManager()
        {
            if (DocumentView != null)
                DocumentView?.SetTextInfoManager();
        }

        /// <summary>
        /// Re-evaluates whether the first, previous, next and last page commands can run. The
        /// refresh is queued through DispatcherUtils.Dispatch rather than run inline.
        /// </summary>
        internal void RefreshPageCommandCanExecutes()
        {
            DispatcherUtils.Dispatch(this, () =>
            {
                RefreshCommand(GoToPreviousPageCommand);
                RefreshCommand(GoToNextPageCommand);
                RefreshCommand(GoToFirstPageCommand);
                RefreshCommand(GoToLastPageCommand);
            });
        }

        /// <summary>
        /// Only commands of type Command are refreshed; any other ICommand implementation is left
        /// unchanged.
        /// </summary>
        void RefreshCommand(ICommand inputCommand)
        {
            if (inputCommand is Command command)
            {
                command.ChangeCanExecute();
            }
        }

        /// <summary>
        /// Each call creates a new password dialog with theme settings and button styles and
        /// subscribes its submit and close events. PasswordVerified is subscribed only when a
        /// document manager exists.
        /// </summary>
        void CreatePasswordDialog()
        {
            passwordDialog = new PasswordDialog();
            passwordDialog.PasswordDialogSettings = new PasswordDialogThemeSettings();
            passwordDialog.ApplyStyleForButtons();
            passwordDialog.PasswordSubmitted += this.PasswordDialog_OnSubmitted;
            passwordDialog.CloseRequested += this.PasswordDialog_CloseRequested;
            if (m_documentManager != null)
                m_documentManager.PasswordVerified += this.OnPasswordVerified;
        }

        /// <summary>
        /// Creates the sticky note dialog from the current annotation settings and subscribes its
        /// submit and close handlers; each call replaces StickyNoteDialog with a new instance.
        /// </summary>
        void CreateStickyNoteDialog()
        {
            this.StickyNoteDialog = new StickyNoteDialog(this.AnnotationSettings);
            this.StickyNoteDialog.StickNoteTextSubmitted += this.StickyNoteDialog_StickNoteTextSubmitted;
            this.StickyNoteDialog.CloseRequested += this.StickyNoteDialog_CloseRequested;
        }

        /// <summary>
        /// Creates a free text dialog for the given annotation and subscribes its Cancel and OK
        /// handlers; each call replaces freeTextDialog.
        /// </summary>
        void CreateFreeTextDialog(FreeTextAnnotation freeText)
        {
            freeTextDialog = new FreeTextDialog(freeText);
            freeTextDialog.CancelClicked += FreeTextDialog_CancelClicked;
            freeTextDialog.OkClicked += FreeTextDialog_OkClicked;
        }

        #endregion
    }
    #endregion
}
