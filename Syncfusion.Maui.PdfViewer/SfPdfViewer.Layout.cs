using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Core;
#if __ANDROID__ || __IOS__ || __MACCATALYST__
using Microsoft.Maui.Layouts;
#elif WINDOWS
using Syncfusion.Maui.PdfViewer.Platform.Windows;
#endif
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Toolbar;
using System.Net.Mail;
using Syncfusion.Maui.Themes;
using Syncfusion.Maui.ListView;
using Syncfusion.Maui.ListView.Helpers;
using Syncfusion.Maui.Sliders;


#if WINDOWS
using Microsoft.UI.Text;
using Windows.UI.ViewManagement;
#elif __ANDROID__
using Android.Views;
using Android.Views.InputMethods;
using Android.Content;
using AView = Android.Views.View;
#elif __IOS__
using Foundation;
using UIKit;
using Microsoft.Maui.Controls.Compatibility.Platform.iOS;
#endif
namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents the PdfViewer control, which provides functionality for viewing PDF documents.
    /// </summary>
    public partial class SfPdfViewer : SfView, ITouchListener, IThemeElement
    {

#region Methods
        private void DisposeDesktopToolbars()
        {
            TopToolbarDesktop?.DisposeItem();
            AnnotationsToolbarViewDesktop?.DisposeItem();
            ShapeAnnotationsToolbarViewDesktop?.DisposeItem();
            FreeTextSecondaryAnnotationToolbarViewDesktop?.DisposeItem();
            InkSecondaryAnnotationToolbarViewDesktop?.DisposeItem();
            EraserSecondaryAnnotationToolbarViewDesktop?.DisposeItem();
            LineSecondaryAnnotationToolbarViewDesktop?.DisposeItem();
            ArrowSecondaryAnnotationToolbarViewDesktop?.DisposeItem();
            RectangleSecondaryAnnotationToolbarViewDesktop?.DisposeItem();
            CircleSecondaryAnnotationToolbarViewDesktop?.DisposeItem();
            PolygonSecondaryAnnotationToolbarViewDesktop?.DisposeItem();
            PolylineSecondaryAnnotationToolbarViewDesktop?.DisposeItem();
            HighlightAnnotationToolbarViewDesktop?.DisposeItem();
            StrikeOutAnnotationToolbarViewDesktop?.DisposeItem();
            UnderlineAnnotationToolbarViewDesktop?.DisposeItem();
            SquigglyAnnotationToolbarViewDesktop?.DisposeItem();
            StickyNoteSecondaryAnnotationToolbarViewDesktop?.DisposeItem();
            StampAnnotationToolbarViewDesktop?.DisposeItem();
            TextMarkupToolbarViewDesktop?.DisposeItem();
        }
        private void CleanupToolbarGrids()
        {
            TopToolbarGridViewMobile?.Children.Clear();
            TopToolbarGridViewMobile?.Clear();
            ScrollViewGridMobile?.Children?.Clear();
            ScrollViewGridMobile?.Clear();
            BottomToolbarGridViewMobile?.Children.Clear();
            BottomToolbarGridViewMobile?.Clear();
            // Clear scrollable indicator grids cleanup
            ScrollableIndicatorEnd?.Children.Clear();
            ScrollableIndicatorEnd?.Clear();
            ScrollableIndicatorStart?.Children.Clear();
            ScrollableIndicatorStart?.Clear();
            if (ToolbarGridView != null)
            {
                for (int i = ToolbarGridView.Children.Count - 1; i >= 0; i--)
                {
                    ToolbarGridView.Children.RemoveAt(i);
                }
                ToolbarGridView.Children.Clear();
                ToolbarGridView.Clear();
            }
        }
        private void ResetMobileToolbarVariables()
        {
            HighlightEditToolbarViewMobile = null;
            UnderlineEditToolbarViewMobile = null;
            StrikeOutEditToolbarViewMobile = null;
            SquigglyEditToolbarViewMobile = null;
            ShapeAnnotationsToolbarViewMobile = null;
            StickyNoteIconsViewMobile = null;
            TextMarkupToolbarViewMobile = null;
            LineEditToolbarViewMobile = null;
            ArrowEditToolbarViewMobile = null;
            RectangleEditToolbarViewMobile = null;
            CircleEditToolbarViewMobile = null;
            PolygonEditToolbarViewMobile = null;
            PolylineEditToolbarViewMobile = null;
            FreeTextEditToolbarViewMobile = null;
            InkEditToolbarViewMobile = null;
            EraserEditToolbarViewMobile = null;
            StickyNoteEditToolbarViewMobile = null;
            StampEditToolbarViewMobile = null;
            StampViewDialogMobile = null;
        }
        private void CleanupListViews()
        {
            DisposeAndNullifyColorPalettes();
            ShapeAnnotationListView?.DisposeItem();
            ShapeAnnotationListView = null;
            FontSizeListView?.DisposeItem();
            FontSizeListView = null;
           PageSizeListView?.DisposeItem();
            PageSizeListView = null;
            TextMarkupAnnotationListView?.DisposeItem();
            TextMarkupAnnotationListView = null;
            ViewModeOptionsDesktop?.DisposeItem();
            ViewModeOptionsDesktop = null;
            StickyNoteIconListView?.DisposeItem();
            StickyNoteIconListView = null;
        }
        private void DisposeAndNullifyColorPalettes()
        {
            ColorPalette?.DisposeItem();
            ColorPalette = null;
            StrokeAndFillColorPalette?.DisposeItem();
            StrokeAndFillColorPalette = null;
            ThicknessPalette?.DisposeItem();
            ThicknessPalette = null;
            OpacityPalette?.DisposeItem();
            OpacityPalette = null;
            FreeTextColorPalette?.DisposeItem();
            FreeTextColorPalette = null;
        }
        private void CleanupSignatureOverlay()
        {
            if (signatureViewOverlay != null)
            {
                signatureViewOverlay.CloseRequested -= SignatureViewOverlay_CloseRequested;
                signatureViewOverlay.SignatureCreated -= SignatureViewOverlay_SignatureCreated;
                signatureViewOverlay.IntegratedSignatureViewAppearning -= SignatureViewOverlay_SignatureDialogModalViewAppearning;
                signatureViewOverlay.Handler = null;
                signatureViewOverlay.DisposeItem();
                Children.Remove(signatureViewOverlay);
                signatureViewOverlay = null;
            }
        }
        private void CleanupStampAndOutlineComponents()
        {
            StandardStampListView?.DisposeItem();
            StandardStampListView = null;
            CustomStampListView?.DisposeItem();
            CustomStampListView = null;
            StampContextMenu?.DisposeItem();
            StampContextMenu = null;
            OutlineView?.DisposeItem();
            OutlineView = null;
        }
        private void CleanupDesktopComponents()
        {
            PrimaryToolbarGridViewDesktop = null;
            TopToolbarDesktop = null;
            SecondaryToolbarGridViewDesktop = null;
            AnnotationsToolbarViewDesktop = null;
            ScrollViewGridDesktop = null;
            MoreOptionToolbarLayoutViewDesktop = null;
            ShapeAnnotationsToolbarViewDesktop = null;
            FreeTextSecondaryAnnotationToolbarViewDesktop = null;
            InkSecondaryAnnotationToolbarViewDesktop = null;
            EraserSecondaryAnnotationToolbarViewDesktop = null;
            LineSecondaryAnnotationToolbarViewDesktop = null;
            ArrowSecondaryAnnotationToolbarViewDesktop = null;
            RectangleSecondaryAnnotationToolbarViewDesktop = null;
            CircleSecondaryAnnotationToolbarViewDesktop = null;
            PolygonSecondaryAnnotationToolbarViewDesktop = null;
            PolylineSecondaryAnnotationToolbarViewDesktop = null;
            HighlightAnnotationToolbarViewDesktop = null;
            StrikeOutAnnotationToolbarViewDesktop = null;
            UnderlineAnnotationToolbarViewDesktop = null;
            SquigglyAnnotationToolbarViewDesktop = null;
            StickyNoteSecondaryAnnotationToolbarViewDesktop = null;
            StampAnnotationToolbarViewDesktop = null;
            TextMarkupToolbarViewDesktop = null;
        }
        private void CleanupChildrenAndVariables()
        {
            ScrollViewGridMobile = null;
            BottomToolbarGridViewMobile = null;
            TopToolbarGridViewMobile = null;
            ScrollableIndicatorEnd = null;
            ScrollableIndicatorStart = null;
            TopToolbarMobile = null;
            BottomToolbarViewMobile = null;
            ToolbarGridView = null;
            m_documentManager = null;
            for (int i = Children.Count - 1; i >= 0; i--)
            {
                Children.RemoveAt(i);
            }
            Children.Clear();
            Clear();
        }
        [RequiresUnreferencedCodeAttribute("The InitializeComponent method is not trim compatible")]
        private void InitializeComponent()
        {
            ApplyDynamicStyles();
            BackgroundColor = ControlBackgroundColor;
            AddScrollView();
            AnnotationConstants.ZoomFactor = ZoomFactor;
            PropertyChanged += OnPdfViewerPropertyChanged;
            SizeChanged += SfPdfViewer_SizeChanged;

            // Initialize keyboard gesture manager
            m_keyboardGestureManager = new KeyboardGestureManager(this);

            ToolbarGridView = new Grid();
            ToolbarGridView.RowDefinitions.Add(new RowDefinition { Height = new GridLength(56, GridUnitType.Absolute) });
            ToolbarGridView.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0, GridUnitType.Absolute) });
            ToolbarGridView.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            if (DeviceInfo.Current.Idiom == DeviceIdiom.Desktop) InitializeDesktopToolbarLayout(); else InitializeMobileToolbarLayout();
            InitializeAnnotationToolbarViewDesktop();
            AddLoadingIndicator();
            InitializeCommands();
            AnnotationSettings.Ink.PropertyChanged += InkSettings_PropertyChanged;
            AnnotationSettings.InkEraser.PropertyChanged += InkEraserSettings_PropertyChanged;
            CreateToast();
        }

        private void SfPdfViewer_SizeChanged(object? sender, EventArgs e)
        {
            if (CustomStampListView != null && CustomStampListView.IsVisible)
            {
                if (CustomStampListView.HeightRequest >= Bounds.Height / 1.5 || (CustomStampListView?.Content as SfListView)?.GetVisualContainer()?.Bounds.Height > Bounds.Height / 1.5)
                {
                    CustomStampListView!.HeightRequest = Bounds.Height / 1.5;
                }
            }
            if (StandardStampListView != null && StandardStampListView.IsVisible)
            {
                StandardStampListView.HeightRequest = Bounds.Height / 1.5;
            }
        }
      
        private void ApplyDynamicStyles()
        {
            Syncfusion.Maui.Themes.ThemeElement.InitializeThemeResources(this, "SfPdfViewerTheme");
        }

        private void InitializeDesktopToolbarLayout()
        {
            PrimaryToolbarGridViewDesktop = new Grid();
            TopToolbarDesktop = new PrimaryToolbarViewDesktop(this);
            Toolbars?.Add(TopToolbarDesktop);
            Grid.SetRow(PrimaryToolbarGridViewDesktop, 0);
            TopToolbarDesktop.IsAddedInView = true;
            var separator = new BoxView
            {
                HeightRequest = 1,
                BackgroundColor = ToolbarBorderColor,
                VerticalOptions = LayoutOptions.End,
                ZIndex = 1
            };
            PrimaryToolbarGridViewDesktop.Children.Add((TopToolbarDesktop.ScrollableToolbar as Microsoft.Maui.Controls.View)!);
            PrimaryToolbarGridViewDesktop.Children.Add(separator);
            ToolbarGridView?.Children.Add(PrimaryToolbarGridViewDesktop);
            ScrollViewGridDesktop = new ScrollableViewContainer();
            Grid.SetRow(ScrollViewGridDesktop, 2);
            if (ScrollView != null) ScrollViewGridDesktop.Children.Add(ScrollView);
            ToolbarGridView?.Children.Add(ScrollViewGridDesktop);
            if (ToolbarGridView != null) Children.Add(ToolbarGridView);
        }

        internal void RenderToolbarView(Toolbar pdfViewerToolbar, bool IsVisible)
        {
            if ((pdfViewerToolbar != null && !pdfViewerToolbar.IsVisible) || !ShowToolbars)
            {
                return;
            }

            if (previousToolbar != null)
            {
                previousToolbar.IsVisible = false;
            }
            if (pdfViewerToolbar != null && SecondaryToolbarGridViewDesktop != null && AnnotationsToolbarViewDesktop != null && !pdfViewerToolbar.IsAddedInView)
            {
                pdfViewerToolbar.IsAddedInView = true;
                EnsureSecondaryToolbarVisible();
                SecondaryToolbarGridViewDesktop?.Children.Add(pdfViewerToolbar.ScrollableToolbar as Microsoft.Maui.Controls.View);
            }
            else if (pdfViewerToolbar != null && SecondaryToolbarGridViewDesktop != null && AnnotationsToolbarViewDesktop != null)
            {
                EnsureSecondaryToolbarVisible();
                if (pdfViewerToolbar.ScrollableToolbar != null) pdfViewerToolbar.ScrollableToolbar.IsVisible = IsVisible;
            }
            else if (pdfViewerToolbar != null)
                RenderToolbarViewMobile(pdfViewerToolbar, IsVisible);
            if (SelectedAnnotation != null)
            {
                if (SelectedAnnotation is StampAnnotation)
                {
                    var seperatorColor = pdfViewerToolbar?.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "ColorPickerSeparator")?.View;
                    if (seperatorColor is not null)
                    {
                        seperatorColor.IsVisible = true;
                    }
                    if (AnnotationsToolbarViewDesktop != null)
                    {
                        var colorPicker = pdfViewerToolbar?.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == AnnotationsToolbarViewDesktop.ColorPickerText)?.View;
                        if (colorPicker is not null)
                        {
                            colorPicker.IsVisible = true;
                        }
                    }
                }
                if (AnnotationsToolbarViewDesktop != null)
                {
                    var delete = pdfViewerToolbar?.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == AnnotationsToolbarViewDesktop.DeleteText)?.View;
                    if (delete is not null)
                    {
                        delete.IsVisible = true;
                    }
                }
            }
            else if (AnnotationsToolbarViewDesktop != null)
            {
                var delete = pdfViewerToolbar?.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == AnnotationsToolbarViewDesktop.DeleteText)?.View;
                if (delete is not null)
                {
                    delete.IsVisible = false;
                }
            }

            if (pdfViewerToolbar?.OverlayToolbar != null)
            {
                previousToolbar = pdfViewerToolbar?.OverlayToolbar;
            }
            else if (pdfViewerToolbar?.ScrollableToolbar != null)
            {
                previousToolbar = pdfViewerToolbar?.ScrollableToolbar;
            }
        }

            private void EnsureSecondaryToolbarVisible()
        {
            // Ensure the secondary toolbar grid is visible
            if (SecondaryToolbarGridViewDesktop != null && !SecondaryToolbarGridViewDesktop.IsVisible)
            {
                SecondaryToolbarGridViewDesktop.IsVisible = true;
            }

            // Ensure the annotations toolbar scrollable content is visible
            if (AnnotationsToolbarViewDesktop?.ScrollableToolbar != null && !AnnotationsToolbarViewDesktop.ScrollableToolbar.IsVisible)
            {
                AnnotationsToolbarViewDesktop.ScrollableToolbar.IsVisible = true;
            }

            // Ensure the row height is restored
            if (ToolbarGridView?.RowDefinitions?.Count > 1 && ToolbarGridView.RowDefinitions[1].Height.Value == 0)
            {
                ToolbarGridView.RowDefinitions[1].Height = new GridLength(56, GridUnitType.Absolute);
            }
        }

        private void VisibleOrInVisibleBorderStyleIcon(SecondaryAnnotationToolbarView pdfViewerToolbar)
        {
            var bsIcon = pdfViewerToolbar.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "AnnotationType")?.View;

            var cdIcon = pdfViewerToolbar.ScrollableToolbar?.Items?.OfType<SfToolbarItem>().FirstOrDefault(i => i.Name == "BorderStyle")?.View;

            if ((SelectedAnnotation != null && SelectedAnnotation is PolygonAnnotation polygonAnnotation && polygonAnnotation.BorderStyle == Syncfusion.Maui.PdfViewer.BorderStyle.Cloudy) || AnnotationSettings.Polygon.BorderStyle == Syncfusion.Maui.PdfViewer.BorderStyle.Cloudy)
            {
                if (bsIcon is not null)
                {
                    bsIcon.IsVisible = false;

                }
                if (cdIcon is not null)
                {
                    cdIcon.IsVisible = true;
                }
            }
            else
            {
               
                if (bsIcon is not null)
                {
                    bsIcon.IsVisible = true;
                   

                }
                if (cdIcon is not null)
                {
                    cdIcon.IsVisible = false;
                }
            }
           
        }
        private void InkEraserSettings_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {

            if (eraserPointer != null)
            {
                float positionX = (float)eraserPointer.Bounds.X;
                float positionY = (float)eraserPointer.Bounds.Y;
                AbsoluteLayout.SetLayoutBounds(eraserPointer, new RectF(positionX, positionY, AnnotationSettings.InkEraser.Thickness, AnnotationSettings.InkEraser.Thickness));
                eraserPointer.Thickness = AnnotationSettings.InkEraser.Thickness;
                eraserPointer.InvalidateDrawable();
            }
        }
        private void InkSettings_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (AnnotationMode == AnnotationMode.Ink)
            {
                if (e.PropertyName == "IsStylusModeWithStylusTouch" || e.PropertyName == "TouchScreenInputMode")
                {
                    if (AnnotationSettings.Ink.IsStylusModeWithStylusTouch || AnnotationSettings.Ink.TouchScreenInputMode == TouchScreenInputMode.FingerAndStylus)
                    {
                        if (ScrollView != null) ScrollView.AllowZoom = false;
                    }
                    else
                    {
                        if (ScrollView != null) ScrollView.AllowZoom = true;
                    }
                }
                else if ((annotationsLoader != null && annotationsLoader.UnconfirmedInks != null))
                {
                    foreach (InkAnnotation ink in annotationsLoader.UnconfirmedInks)
                    {

                        switch (e.PropertyName)
                        {
                            case "Color":
                                ink.Color = AnnotationSettings.Ink.Color;
                                break;
                            case "BorderWidth":
                                ink.BorderWidth = AnnotationSettings.Ink.BorderWidth;
                                break;
                            case "Opacity":
                                ink.Opacity = AnnotationSettings.Ink.Opacity;
                                break;
                        }
                    }
                }
            }
        }
        #endregion

        #region Internal Properties

        // Indicates the background of the toolbar border.
        internal Color ToolbarBorderColor
        {
            get { return (Color)GetValue(ToolbarBorderColorProperty); }
            set { SetValue(ToolbarBorderColorProperty, value); }
        }
        // Indicates the background of the control.
        internal Color ControlBackgroundColor
        {
            get { return (Color)GetValue(ControlBackgroundColorProperty); }
            set { SetValue(ControlBackgroundColorProperty, value); }
        }
        // Indicates the background of the desktop toolbar.
        internal Color ToolbarDesktopBackgroundColor
        {
            get { return (Color)GetValue(ToolbarDesktopBackgroundColorProperty); }
            set { SetValue(ToolbarDesktopBackgroundColorProperty, value); }
        }

        // Indicates the text color of the desktop toolbar.
        internal Color ToolbarDesktopTextColor
        {
            get { return (Color)GetValue(ToolbarDesktopTextColorProperty); }
            set { SetValue(ToolbarDesktopTextColorProperty, value); }
        }
        // Indicates the background of the desktop toolbar's primary view's entry background.
        internal Color PrimaryToolbarViewDesktopEntryViewBackgroundColor
        {
            get { return (Color)GetValue(PrimaryToolbarViewDesktopEntryViewBackgroundColorProperty); }
            set { SetValue(PrimaryToolbarViewDesktopEntryViewBackgroundColorProperty, value); }
        }
        // Indicates the text color of the desktop toolbar's primary view's entry.
        internal Color PrimaryToolbarViewDesktopEntryViewTextColor
        {
            get { return (Color)GetValue(PrimaryToolbarViewDesktopEntryViewTextColorProperty); }
            set { SetValue(PrimaryToolbarViewDesktopEntryViewTextColorProperty, value); }
        }
        // Indicates the focused color of the desktop toolbar's primary view's entry focused color.
        internal Color PrimaryToolbarViewDesktopEntryViewFocusedColor
        {
            get { return (Color)GetValue(PrimaryToolbarViewDesktopEntryViewFocusedColorProperty); }
            set { SetValue(PrimaryToolbarViewDesktopEntryViewFocusedColorProperty, value); }
        }
        // Indicates the unfocused color of the desktop toolbar's primary view's entry unfocused color.
        internal Color PrimaryToolbarViewDesktopEntryViewUnFocusedColor
        {
            get { return (Color)GetValue(PrimaryToolbarViewDesktopEntryViewUnFocusedColorProperty); }
            set { SetValue(PrimaryToolbarViewDesktopEntryViewUnFocusedColorProperty, value); }
        }
        // Indicates the stroke color of the desktop toolbar's primary view's entry.
        internal Color PrimaryToolbarViewEntryViewStrokeColor
        {
            get { return (Color)GetValue(PrimaryToolbarViewEntryViewStrokeColorProperty); }
            set { SetValue(PrimaryToolbarViewEntryViewStrokeColorProperty, value); }
        }

        // Indicates the separator color of the desktop toolbar's primary view.
        internal Color PrimaryToolbarViewDesktopSeparatorColor
        {
            get { return (Color)GetValue(PrimaryToolbarViewDesktopSeparatorColorProperty); }
            set { SetValue(PrimaryToolbarViewDesktopSeparatorColorProperty, value); }
        }
        // Indicates the separator color of the StampContextMenu.
        internal Color StampContextMenuSeparatorColor
        {
            get { return (Color)GetValue(StampContextMenuSeparatorColorProperty); }
            set { SetValue(StampContextMenuSeparatorColorProperty, value); }
        }
        #endregion
    }
}
