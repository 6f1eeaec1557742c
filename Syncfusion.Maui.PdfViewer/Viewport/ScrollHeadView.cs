/*
 * A draggable thumb that shows the current page number and moves along one edge of the viewer. In
 * single-page mode it slides horizontally along the bottom, and its X offset is turned into a page
 * number. In continuous mode it sits at the top-right and drags vertically, setting the scroll
 * view's Y proportion. Touches go from OnTouch to HandleScroll, which records the press point and
 * then, on each move, calls either SetTranslationXAndUpdatePages (with GetPageNumber) or
 * GetYProportion. A tap opens a page navigation dialog that is created once and reused. The label
 * text is bound to the viewer's PageNumber.
 */
using System;
using System.ComponentModel;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Devices;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.PdfViewer
{
    internal class ScrollHeadView : ContentView, ITouchListener, IThemeElement, ITapGestureListener
    {
        /// <summary>
        /// These six bindable properties start with the defaults given here. OnControlThemeChanged
        /// then points each of them at a theme resource key, and InitializeComponent copies their
        /// values into the border and label when it builds them.
        /// </summary>
        private static readonly BindableProperty ScrollHeadBackgroundColorProperty = BindableProperty.Create(nameof(ScrollHeadBackgroundColor), typeof(Color), typeof(ScrollHeadView), Color.FromArgb("#F3EDF7"), BindingMode.OneWay);
        private static readonly BindableProperty ScrollHeadBorderColorProperty = BindableProperty.Create(nameof(ScrollHeadBorderColor), typeof(Color), typeof(ScrollHeadView), Color.FromRgba(0, 0, 0, 0.24), BindingMode.OneWay);
        private static readonly BindableProperty ScrollHeadBorderThicknessProperty = BindableProperty.Create(nameof(ScrollHeadBorderThickness), typeof(double), typeof(ScrollHeadView), 2d, BindingMode.OneWay);
        private static readonly BindableProperty ScrollHeadFontSizeProperty = BindableProperty.Create(nameof(ScrollHeadFontSize), typeof(double), typeof(ScrollHeadView), 14d, BindingMode.OneWay);
        private static readonly BindableProperty ScrollHeadTextColorProperty = BindableProperty.Create(nameof(ScrollHeadTextColor), typeof(Color), typeof(ScrollHeadView), Color.FromRgba(0, 0, 0, 0.87), BindingMode.OneWay);
        private static readonly BindableProperty ScrollHeadCornerRadiusProperty = BindableProperty.Create(nameof(ScrollHeadCornerRadius), typeof(double), typeof(ScrollHeadView), 20d, BindingMode.OneWay);
        Label? m_contentLabel;
        /// <summary>
        /// Set on Pressed. Each Moved event measures its delta from this fixed start point, not
        /// from the previous move.
        /// </summary>
        private Point m_startScrollHeadTouchPoint = Point.Zero;

        internal SfInteractiveScrollViewExt? AttachedScrollView { get; set; }
        internal SinglePageViewContainer? AttachedView { get; set; }

        internal PageNavigationDialog? PageNavigationDialog { get; set; }

        internal SfPdfViewer? AttachedPdfViewerPageView { get; set; }

        /// <summary>
        /// Fixed at construction. It decides the thumb's shape, size, anchoring and drag axis
        /// everywhere below.
        /// </summary>
        private PageLayoutMode m_pageLayoutMode;
        SfPdfViewer pdfviewer;
        private Border contentBorder;

        internal Color ScrollHeadBackgroundColor
        {
            get { return (Color)GetValue(ScrollHeadBackgroundColorProperty); }
            set { SetValue(ScrollHeadBackgroundColorProperty, value); }
        }
        internal Color ScrollHeadBorderColor
        {
            get { return (Color)GetValue(ScrollHeadBorderColorProperty); }
            set { SetValue(ScrollHeadBorderColorProperty, value); }
        }
        internal double ScrollHeadBorderThickness
        {
            get { return (double)GetValue(ScrollHeadBorderThicknessProperty); }
            set { SetValue(ScrollHeadBorderThicknessProperty, value); }
        }
        internal double ScrollHeadFontSize
        {
            get { return (double)GetValue(ScrollHeadFontSizeProperty); }
            set { SetValue(ScrollHeadFontSizeProperty, value); }
        }

        internal Color ScrollHeadTextColor
        {
            get { return (Color)GetValue(ScrollHeadTextColorProperty); }
            set { SetValue(ScrollHeadTextColorProperty, value); }
        }
        internal double ScrollHeadCornerRadius
        {
            get { return (double)GetValue(ScrollHeadCornerRadiusProperty); }
            set { SetValue(ScrollHeadCornerRadiusProperty, value); }
        }

        /// <summary>
        /// ApplyDynamicStyles runs before InitializeComponent so the theme values are already in
        /// the properties when they are copied. The layout mode is stored before
        /// InitializeComponent because that method branches on it. CanShow(false) starts the thumb
        /// hidden; no scroll view is attached yet, so only IsVisible changes.
        /// </summary>
        internal ScrollHeadView(PageLayoutMode pageLayoutMode, SfPdfViewer pdfviewer)
        {
            contentBorder = new Border();
            ApplyDynamicStyles();
            m_pageLayoutMode = pageLayoutMode;
            InitializeComponent();
            this.AddTouchListener(this);
            CanShow(false);
            this.AddGestureListener(this);
            this.pdfviewer = pdfviewer;
        }

        /// <summary>
        /// Single mode gives a 56x60 view with top corners rounded and an 18 top margin. Continuous
        /// mode gives 60x56 with left corners rounded (CornerRadius order is top-left, top-right,
        /// bottom-left, bottom-right) and an 18 left margin. The border is sized from WidthRequest
        /// and HeightRequest after those are set, so 60x56 yields a 40x36 border. The FlowDirection
        /// assignment comes after the PropertyChanged subscription, so if it changes the value,
        /// OnPropertyChanged runs as well.
        /// </summary>
        private void InitializeComponent()
        {
            contentBorder.Stroke = ScrollHeadBorderColor;
            contentBorder.Background = ScrollHeadBackgroundColor;
            Padding = new Thickness(0);
            contentBorder.Shadow = new Shadow()
            {
                Offset = new Point(5, 5),
                Brush = Color.FromRgba(0, 0, 0, 100),
                Radius = 5,
            };
            contentBorder.StrokeThickness = ScrollHeadBorderThickness;
            if (m_pageLayoutMode == PageLayoutMode.Single)
            {
                contentBorder.StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(ScrollHeadCornerRadius, ScrollHeadCornerRadius, 0, 0) };
                HeightRequest = 60;
                WidthRequest = 56;
                contentBorder.Margin = new Thickness(0, 18, 0, 0);
            }
            else
            {
                contentBorder.StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(ScrollHeadCornerRadius, 0, ScrollHeadCornerRadius, 0) };
                HeightRequest = 56;
                WidthRequest = 60;
                contentBorder.Margin = new Thickness(18, 0, 0, 0);
            }

            m_contentLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                FontAutoScalingEnabled = false,
                VerticalOptions = LayoutOptions.Center,
                TextColor = ScrollHeadTextColor,
                FontSize = ScrollHeadFontSize,

            };
            contentBorder.VerticalOptions = LayoutOptions.Center;
            contentBorder.HorizontalOptions = LayoutOptions.Center;
            contentBorder.WidthRequest = WidthRequest - 20;
            contentBorder.HeightRequest = HeightRequest - 20;
            contentBorder.Content = m_contentLabel;

            Content = contentBorder;

            PropertyChanged += OnPropertyChanged;

            if (m_pageLayoutMode == PageLayoutMode.Single)
            {
                HorizontalOptions = LayoutOptions.Start;
                VerticalOptions = LayoutOptions.End;
                FlowDirection = FlowDirection.LeftToRight;
            }
            else
            {
                HorizontalOptions = LayoutOptions.End;
                VerticalOptions = LayoutOptions.Start;
            }

        }
        /// <summary>
        /// Only FlowDirection changes matter here. In continuous mode the rounded side is mirrored:
        /// LeftToRight rounds the left corners and RightToLeft rounds the right ones. Single mode
        /// keeps its top rounding, but it re-places X because right-to-left layout uses negative
        /// offsets.
        /// </summary>
        void OnPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "FlowDirection")
            {
                if (m_pageLayoutMode == PageLayoutMode.Continuous)
                {

                    if (FlowDirection == FlowDirection.LeftToRight)
                    {
                        contentBorder.StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(ScrollHeadCornerRadius, 0, ScrollHeadCornerRadius, 0) };
                    }
                    else if (FlowDirection == FlowDirection.RightToLeft)
                    {
                        contentBorder.StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(0, ScrollHeadCornerRadius, 0, ScrollHeadCornerRadius) };
                    }
                }
                else
                {
                    contentBorder.StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(ScrollHeadCornerRadius, ScrollHeadCornerRadius, 0, 0) };
                    ChangeScrollHeadX();
                }
            }
        }

        /// <summary>
        /// Divides the translation by the track length (parent height minus thumb height) to get a
        /// proportion. The result is capped at the proportion where the viewport shows the end of
        /// the content. Example: parent 800 and thumb 56 give a track of 744, so translation 372
        /// gives 0.5. With extent 4000 and viewport 800 the cap is 0.8, so 0.5 stays. Returns 0
        /// when the thumb is unparented or the extent is unknown.
        /// </summary>
        internal double GetYProportion(double translationY)
        {
            if (Parent is View parentView && AttachedScrollView is not null && AttachedScrollView.ExtentSize is not null)
            {
                var proportion = translationY / (parentView.Bounds.Height - Bounds.Height);
                var maxProportion = (AttachedScrollView.ExtentSize.Value.Height - (AttachedScrollView).Height) / AttachedScrollView.ExtentSize.Value.Height;
                proportion = proportion > maxProportion ? maxProportion : proportion;
                return proportion;
            }
            else
                return 0;
        }
        /// <summary>
        /// Needs the viewer three parents up and an attached container. divideValue is one page's
        /// share of the viewer width. A move is accepted only while the candidate offset stays
        /// within the width minus one share. When accepted, the page number is recomputed over the
        /// track (viewer width minus thumb width), raised to at least 1, and pushed to both the
        /// viewer and the container.
        /// </summary>
        private void SetTranslationXAndUpdatePages(double translatedX)
        {
            if (Parent?.Parent?.Parent is SfPdfViewer parentView && AttachedView is not null)
            {
                int pageCount = parentView.PageCount;
                double divideValue = parentView.Bounds.Width / pageCount;
                bool condition = false;
                if (FlowDirection == FlowDirection.LeftToRight)
                {
                    double removeValue = Math.Abs(TranslationX + translatedX);
                    if (removeValue < (parentView.Bounds.Width - divideValue) && removeValue > parentView.Bounds.Left)
                    {
                        // If the candidate left edge is at least one thumb width from the right
                        // bound, it is used as is. Otherwise it is pulled back by the overlap so
                        // the thumb ends flush with the right edge.
                        if (Math.Abs(removeValue - parentView.Bounds.Right) >= Width)
                        {
                            TranslationX = Math.Abs(TranslationX + translatedX);
                        }
                        else
                        {
                            double gap = Width - Math.Abs(removeValue - parentView.Bounds.Right);
                            TranslationX = Math.Abs((TranslationX + translatedX) - gap);
                        }
                        condition = true;
                    }
                }
                else if (FlowDirection == FlowDirection.RightToLeft)
                {
                    // In right-to-left layout offsets run from 0 down to the negative of the width
                    // minus one share, so the delta is added without taking its absolute value.
                    double removeValue = (TranslationX + translatedX);
                    double maxValue = parentView.Bounds.Width - divideValue;
                    if (removeValue > -maxValue && removeValue < 0)
                    {
                        TranslationX += translatedX;
                        condition = true;
                    }
                }
                if (condition == true)
                {
                    int pageNumber = GetPageNumber(TranslationX, parentView.Bounds.Width - Width, pageCount);
                    pageNumber = pageNumber > 0 ? pageNumber : 1;
                    parentView.PageNumber = pageNumber;
                    AttachedView.UpdatePageForScrollHeadMove(pageNumber);
                    condition = false;
                }
            }
        }

        /// <summary>
        /// Measures the distance from the start edge (0 for left-to-right, the track end for
        /// right-to-left), divides it by the per-page slice, and rounds up. Example: track 944 with
        /// 10 pages gives a slice of 94.4. An offset of 200 gives 2.12, so page 3. In
        /// right-to-left, offset -200 gives |200-944| = 744, so 7.88, so page 8. An offset at the
        /// start gives 0, which the caller raises to 1.
        /// </summary>
        private int GetPageNumber(double translationX, double totalWidth, int pageCount)
        {
            double pageWidth = totalWidth / pageCount;
            double start = FlowDirection == FlowDirection.LeftToRight ? 0 : totalWidth;
            double pageNumberDouble = Math.Abs(Math.Abs(translationX) - Math.Abs(start)) / pageWidth;
            int pageNumber = (int)Math.Ceiling(pageNumberDouble);
            return pageNumber;
        }

        /// <summary>
        /// The inverse of GetPageNumber: page n sits (n-1) slices along the track. In right-to-left
        /// it is shifted by the whole track so the offset becomes negative. Example: width 1000,
        /// thumb 56 and 5 pages give a slice of 188.8. Page 3 goes to 377.6, or 377.6-944 = -566.4
        /// in right-to-left.
        /// </summary>
        internal void ChangeScrollHeadX()
        {
            if (Parent is View parentView && AttachedView is not null)
            {
                int pageCount = AttachedView.PageCount;
                double dividedWidth = (parentView.Bounds.Width - Width) / pageCount;
                TranslationX = dividedWidth * (AttachedView.CurrentPageNumber - 1);
                if (FlowDirection == FlowDirection.RightToLeft)
                    TranslationX -= parentView.Bounds.Width - Width;
            }
        }
        internal void CanShow(bool value)
        {
            if (value)
                Show();
            else
                Hide();
        }
        /// <summary>
        /// While the thumb is visible, the scroll view's own vertical scrollbar is turned off so
        /// that only one position indicator shows.
        /// </summary>
        private void Show()
        {
            IsVisible = true;
            if (AttachedScrollView is not null)
                AttachedScrollView.VerticalScrollBarVisibility = ScrollBarVisibility.Never;
        }

        private void Hide()
        {
            IsVisible = false;
            // Restores the default scrollbar once the thumb is gone.
            if (AttachedScrollView is not null)
                AttachedScrollView.VerticalScrollBarVisibility = ScrollBarVisibility.Default;
        }

        /// <summary>
        /// The inverse of GetYProportion: the proportion times the track length, clamped to the
        /// range 0 to track. Example: 0.25 of a 744 track gives 186.
        /// </summary>
        internal void TranslateYTo(double yProportion)
        {
            if (Parent is View parentView)
            {
                var translateYValue = Math.Clamp((parentView.Bounds.Height - Bounds.Height) * yProportion, 0, parentView.Bounds.Height - Bounds.Height);
                TranslationY = translateYValue;
            }
        }
        internal void TranslateXTo(double xProportion)
        {
            if (Parent is View parentView)
            {
                // Same as the vertical case but along the width. The clamp keeps the result
                // non-negative, so it produces only left-to-right offsets.
                var translateXValue = Math.Clamp((parentView.Bounds.Width - Bounds.Width) * xProportion, 0, parentView.Bounds.Width - Bounds.Width);
                TranslationX = translateXValue;
            }
        }

        /// <summary>
        /// The label exists only after InitializeComponent, so it must have run first. Each call
        /// attaches another text-change handler to the label.
        /// </summary>
        internal void BindPageNumber(SfPdfViewer pdfViewer)
        {
            var pageCountBinding = BindingHelper.CreateBinding<SfPdfViewer, int>
               (nameof(SfPdfViewer.PageNumber), (context) => context.PageNumber, source: pdfViewer);
            if (m_contentLabel != null)
            {
                m_contentLabel.SetBinding(Label.TextProperty, pageCountBinding);
                m_contentLabel.PropertyChanged += M_contentLabel_PropertyChanged;
            }
        }

        private void M_contentLabel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Text")
            {
                // Refreshes the accessibility description on every text change, so screen readers
                // announce "Page" followed by the current number.
                m_contentLabel?.SetAccessibility("Page " + m_contentLabel.Text, "");
            }

        }

        public void ApplyDynamicStyles()
        {
            this.InitializeThemeResources("SfPdfViewerTheme");
        }

        public void OnControlThemeChanged(string oldTheme, string newTheme)
        {
            // Dynamic resources keep each property tied to its resource key, so it follows later
            // changes to the resource dictionary.
            this.SetDynamicResource(ScrollHeadBackgroundColorProperty, nameof(SfPdfViewerThemeResources.SfPdfViewerNormalScrollHeadBackgroundColor));
            this.SetDynamicResource(ScrollHeadBorderColorProperty, nameof(SfPdfViewerThemeResources.SfPdfViewerNormalScrollHeadBorderColor));
            this.SetDynamicResource(ScrollHeadBorderThicknessProperty, nameof(SfPdfViewerThemeResources.SfPdfViewerNormalScrollHeadBorderThickness));
            this.SetDynamicResource(ScrollHeadFontSizeProperty, nameof(SfPdfViewerThemeResources.SfPdfViewerNormalScrollHeadFontSize));
            this.SetDynamicResource(ScrollHeadTextColorProperty, nameof(SfPdfViewerThemeResources.SfPdfViewerNormalScrollHeadTextColor));
            this.SetDynamicResource(ScrollHeadCornerRadiusProperty, nameof(SfPdfViewerThemeResources.SfPdfViewerNormalScrollHeadCornerRadius));
        }

        public void OnCommonThemeChanged(string oldTheme, string newTheme)
        {
        }

        #region ITouchListener

        public void OnTouch(PointerEventArgs e)
        {
            HandleScroll(e);
        }

        #endregion

        #region Scroll handling

        void HandleScroll(PointerEventArgs e)
        {
            // Does nothing unless a scroll view or a single-page container is attached.
            if (AttachedScrollView is null && AttachedView is null)
                return;
            switch (e.Action)
            {
                case PointerActions.Pressed:
                    {
                        m_startScrollHeadTouchPoint = e.TouchPoint;
                        // Hides the page count label when a drag starts.
                        AttachedPdfViewerPageView?.HidePageCountLabelView();
                        break;
                    }
                case PointerActions.Moved:
                    {
                        if (m_pageLayoutMode == PageLayoutMode.Single)
                        {
                            double touchDelta = e.TouchPoint.X - m_startScrollHeadTouchPoint.X;
                            // The thumb moves left only while past page 1 and right only while
                            // before the last page. If AttachedView is null, both comparisons are
                            // false and nothing moves.
                            if ((touchDelta < 0 && AttachedView?.CurrentPageNumber > 1) || (touchDelta > 0 && AttachedView?.CurrentPageNumber < AttachedView?.PageCount))
                            {
                                double value = touchDelta;
                                SetTranslationXAndUpdatePages(value);
                            }
                        }
                        else
                        {
                            var touchDelta = e.TouchPoint.Y - m_startScrollHeadTouchPoint.Y;
                            // Deltas of 1 unit or less are ignored, which filters out jitter. The
                            // new proportion comes from the current Y offset plus the drag
                            // distance from the press point.
                            if (Math.Abs(touchDelta) > 1 && AttachedScrollView != null)
                                AttachedScrollView.ScrollYProportion = GetYProportion(TranslationY + touchDelta);
                            // The page count label is refreshed and shown on every move, including
                            // moves that are ignored.
                            AttachedPdfViewerPageView?.UpdatePageNumberLabel();
                            AttachedPdfViewerPageView?.ShowPageCountLabelView();
                        }
                    }
                    break;
                case PointerActions.Released:
                case PointerActions.Cancelled:
                    {
                        // Lets the container settle the page once the finger lifts or the touch is
                        // cancelled.
                        if (AttachedView is not null)
                            AttachedView.OnScrollHeadReleased();
                        AttachedPdfViewerPageView?.HidePageCountLabelView();
                        break;
                    }
            }
        }

        #endregion

        #region ITapGestureListener
        /// <summary>
        /// The dialog and its three handlers are created on the first tap only, so later taps reuse
        /// it without adding duplicate subscriptions. Its prompt and "1 - N" range are rebuilt on
        /// each tap from the current page count.
        /// </summary>
        public void OnTap(TapEventArgs e)
        {
            AttachedPdfViewerPageView?.HidePageCountLabelView();
            if (AttachedPdfViewerPageView is not null && AttachedPdfViewerPageView.EnablePageNavigationDialog)
            {
                if (PageNavigationDialog == null)
                {
                    PageNavigationDialog = new PageNavigationDialog();
                    PageNavigationDialog!.PageNavigationSubmitted += PageNavigationDialog_PageNavigationSubmitted;
                    PageNavigationDialog!.CloseRequested += PageNavigationDialog_CloseRequested;
                    PageNavigationDialog!.SizeChanged += PageNavigationDialog_SizeChanged;
                }
                PageNavigationDialog?.SetContent(SfPdfViewerResources.GetLocalizedString("GoToPage"), $"1 - {pdfviewer.PageCount}");
                pdfviewer.ShowDialog(PageNavigationDialog!);
            }
        }
        private void PageNavigationDialog_SizeChanged(object? sender, EventArgs e)
        {
            if (PageNavigationDialog != null && PageNavigationDialog.PageEntry != null && PageNavigationDialog.Dialog != null)
            {
                var mode = Microsoft.Maui.Devices.DeviceDisplay.MainDisplayInfo.Orientation;
                // In portrait, or on any tablet, the content is centered and lifted by half the
                // height left over after the keyboard and dialog. Example: height 800, keyboard
                // 300 and dialog 200 give a bottom margin of 150. Landscape phones top-align the
                // content with no margin.
                if (mode == DisplayOrientation.Portrait || Microsoft.Maui.Devices.DeviceInfo.Idiom == DeviceIdiom.Tablet)
                {
                    var spaceAvailable = (int)((PageNavigationDialog.Height - PageNavigationDialog.PageEntry.KeyboardHeight - PageNavigationDialog.Dialog.HeightRequest) / 2);
                    PageNavigationDialog.MainContent.VerticalOptions = LayoutOptions.Center;
                    PageNavigationDialog.MainContent.Margin = new Thickness(0, 0, 0, spaceAvailable);
                }
                else
                {
                    PageNavigationDialog.MainContent.VerticalOptions = LayoutOptions.Start;
                    PageNavigationDialog.MainContent.Margin = new Thickness(0);
                }
            }
        }

        private void PageNavigationDialog_PageNavigationSubmitted(object? sender, EventArgs e)
        {
            // Accepts page numbers from 1 to PageCount inclusive. Zero, negative values, or
            // anything above the count show the localized error dialog instead.
            if (PageNavigationDialog != null && PageNavigationDialog.SubmittedPageNumber > 0 && PageNavigationDialog.SubmittedPageNumber <= pdfviewer.PageCount)
            {
                pdfviewer.GoToPage(PageNavigationDialog.SubmittedPageNumber);
            }
            else
            {
                pdfviewer.ShowPageNagivationErrorDialog(SfPdfViewerResources.GetLocalizedString("Error"), SfPdfViewerResources.GetLocalizedString("InvalidPageNumber"));
            }
        }

        private void PageNavigationDialog_CloseRequested(object? sender, EventArgs e)
        {
            pdfviewer.CloseDialog(PageNavigationDialog!);
        }
        #endregion
    }

    internal class SemiTransparentBackgroundView : ContentView
    {
        internal SemiTransparentBackgroundView()
        {
            // Its only behaviour is a fixed semi-transparent fill colour.
            BackgroundColor = Color.FromRgba(72, 70, 73, 80);
        }
    }
}
