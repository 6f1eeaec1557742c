using System.Windows.Input;
using Microsoft.Maui.Media;
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.PdfViewer
{
    /// <content>The public surface of the viewer: its bindable properties, events and commands, the zoom, the document source and the set-up before a document loads.</content>
    public partial class SfPdfViewer
    {
        #region Fields

        /// <summary>The read-only view of the loader's annotations.</summary>
        private ReadOnlyObservableCollection<Annotation>? annotations;

        /// <summary>The read-only view of the loader's form fields.</summary>
        private ReadOnlyObservableCollection<FormField>? formFields;

        #endregion

        #region Constructor

        /// <summary>Initializes the bindable properties of the viewer.</summary>
        static SfPdfViewer()
        {
            IsOutlineViewVisibleProperty = BindableProperty.Create(nameof(IsOutlineViewVisible), typeof(bool), typeof(SfPdfViewer), false, propertyChanged: (b, o, n) => ((SfPdfViewer)b).OnIsOutlineViewVisibleChanged((bool)n));
            ShowToolbarsProperty = BindableProperty.Create(nameof(ShowToolbars), typeof(bool), typeof(SfPdfViewer), true, propertyChanged: (b, o, n) => ((SfPdfViewer)b).OnShowToolbarsChanged((bool)n));
            // Before a scroll view exists the coercion is skipped and the value passes through as
            // given. Limits set that early are handed to the scroll view later, by
            // OnZoomLimitChanged or elsewhere.
            MinZoomFactorProperty = BindableProperty.Create(nameof(MinZoomFactor), typeof(double), typeof(SfPdfViewer), 0.25, propertyChanged: OnZoomLimitChanged, coerceValue: (b, v) => ((SfPdfViewer)b).ScrollView?.GetCoercedMinZoom(v) ?? v);
            MaxZoomFactorProperty = BindableProperty.Create(nameof(MaxZoomFactor), typeof(double), typeof(SfPdfViewer), 4d, propertyChanged: OnZoomLimitChanged, coerceValue: (b, v) => ((SfPdfViewer)b).ScrollView?.GetCoercedMaxZoom(v) ?? v);
            // TwoWay lets a bound source receive zoom values set on the viewer's side, not only
            // push values in. The coercion runs through the scroll view, so the stored value can
            // differ from the one assigned.
            ZoomFactorProperty = BindableProperty.Create(nameof(ZoomFactor), typeof(double), typeof(SfPdfViewer), 1d, BindingMode.TwoWay, propertyChanged: OnZoomChanged, coerceValue: (b, v) => ((SfPdfViewer)b).ScrollView?.GetCoercedZoom(v) ?? v);
            // Each page change refreshes the desktop toolbar's page entry, when that toolbar
            // exists.
            PageNumberProperty = BindableProperty.Create(nameof(PageNumber), typeof(int), typeof(SfPdfViewer), 0, propertyChanged: (b, o, n) => ((SfPdfViewer)b).TopToolbarDesktop?.UpdatePageEntry());
            PageCountProperty = BindableProperty.Create(nameof(PageCount), typeof(int), typeof(SfPdfViewer), 0);
            DocumentSourceProperty = BindableProperty.Create(nameof(DocumentSource), typeof(object), typeof(SfPdfViewer), null, propertyChanged: (b, o, n) => ((SfPdfViewer)b).OnDocumentSourceChanged(n));
            AnnotationModeProperty = BindableProperty.Create(nameof(AnnotationMode), typeof(AnnotationMode), typeof(SfPdfViewer), AnnotationMode.None, propertyChanged: (b, o, n) => ((SfPdfViewer)b).OnAnnotationModeChanged((AnnotationMode)n));
            // Null until an offset is set; only the viewer sets it.
            VerticalOffsetProperty = BindableProperty.Create(nameof(VerticalOffset), typeof(double?), typeof(SfPdfViewer), null);
            HorizontalOffsetProperty = BindableProperty.Create(nameof(HorizontalOffset), typeof(double?), typeof(SfPdfViewer), null);
            ExtentHeightProperty = BindableProperty.Create(nameof(ExtentHeight), typeof(double), typeof(SfPdfViewer), 0d);
            ExtentWidthProperty = BindableProperty.Create(nameof(ExtentWidth), typeof(double), typeof(SfPdfViewer), 0d);
            ShowScrollHeadProperty = BindableProperty.Create(nameof(ShowScrollHead), typeof(bool), typeof(SfPdfViewer), true, propertyChanged: (b, o, n) => ((SfPdfViewer)b).UpdateScrollHead());
            EnableDocumentLinkNavigationProperty = BindableProperty.Create(nameof(EnableDocumentLinkNavigation), typeof(bool), typeof(SfPdfViewer), true, propertyChanged: (b, o, n) => ((SfPdfViewer)b).OnLinkNavigationChanged());
            EnableHyperlinkNavigationProperty = BindableProperty.Create(nameof(EnableHyperlinkNavigation), typeof(bool), typeof(SfPdfViewer), true, propertyChanged: (b, o, n) => ((SfPdfViewer)b).OnLinkNavigationChanged());
            // defaultValueCreator runs once per viewer, so each viewer gets its own settings
            // object. A plain default of a reference type would be one instance shared by every
            // viewer.
            TextSearchSettingsProperty = BindableProperty.Create(nameof(TextSearchSettings), typeof(TextSearchSettings), typeof(SfPdfViewer), null, defaultValueCreator: b => new TextSearchSettings());
            TextSelectionSettingsProperty = BindableProperty.Create(nameof(TextSelectionSettings), typeof(TextSelectionSettings), typeof(SfPdfViewer), null, defaultValueCreator: b => new TextSelectionSettings());
            EnableTextSelectionProperty = BindableProperty.Create(nameof(EnableTextSelection), typeof(bool), typeof(SfPdfViewer), true, propertyChanged: (b, o, n) => ((SfPdfViewer)b).OnEnableTextSelectionChanged((bool)n));
            PageLayoutModeProperty = BindableProperty.Create(nameof(PageLayoutMode), typeof(PageLayoutMode), typeof(SfPdfViewer), PageLayoutMode.Continuous, propertyChanged: OnPageLayoutModeChanged);
            ZoomModeProperty = BindableProperty.Create(nameof(ZoomMode), typeof(ZoomMode), typeof(SfPdfViewer), ZoomMode.Default, propertyChanged: OnZoomModeChanged);
            PrintSettingsProperty = BindableProperty.Create(nameof(PrintSettings), typeof(PrintSettings), typeof(SfPdfViewer), null, defaultValueCreator: b => new PrintSettings());
        }

        #endregion

        #region Events

        /// <summary>Occurs when a document is loaded.</summary>
        public event EventHandler<EventArgs>? DocumentLoaded;

        /// <summary>Occurs when a document fails to load.</summary>
        public event EventHandler<DocumentLoadFailedEventArgs>? DocumentLoadFailed;

        /// <summary>Occurs when the document is unloaded.</summary>
        public event EventHandler<EventArgs>? DocumentUnloaded;

        /// <summary>Occurs when the document needs a password.</summary>
        public event EventHandler<PasswordRequestedEventArgs>? PasswordRequested;

        /// <summary>Occurs when an annotation is added.</summary>
        public event EventHandler<AnnotationEventArgs>? AnnotationAdded;

        /// <summary>Occurs when an annotation is removed.</summary>
        public event EventHandler<AnnotationEventArgs>? AnnotationRemoved;

        /// <summary>Occurs when an annotation is edited.</summary>
        public event EventHandler<AnnotationEventArgs>? AnnotationEdited;

        /// <summary>Occurs when an annotation is selected.</summary>
        public event EventHandler<AnnotationEventArgs>? AnnotationSelected;

        /// <summary>Occurs when an annotation is deselected.</summary>
        public event EventHandler<AnnotationEventArgs>? AnnotationDeselected;

        /// <summary>Occurs when the text selection changes.</summary>
        public event EventHandler<TextSelectionChangedEventArgs>? TextSelectionChanged;

        /// <summary>Occurs when a hyperlink is clicked.</summary>
        public event EventHandler<HyperlinkClickedEventArgs>? HyperlinkClicked;

        /// <summary>Occurs when the value of a form field changes.</summary>
        public event EventHandler<FormFieldValueChangedEventArgs>? FormFieldValueChanged;

        /// <summary>Occurs when a form field gains or loses focus.</summary>
        public event EventHandler<FormFieldFocusChangedEvenArgs>? FormFieldFocusChanged;

        /// <summary>Occurs when a signature is created.</summary>
        public event EventHandler<SignatureCreatedEventArgs>? SignatureCreated;

        /// <summary>Occurs while a text search runs.</summary>
        public event EventHandler<TextSearchProgressEventArgs>? TextSearchProgress;

        /// <summary>Occurs when the document is tapped.</summary>
        public event EventHandler<GestureEventArgs>? Tapped;

        /// <summary>Occurs before the sticky note editor appears.</summary>
        public event EventHandler<AnnotationModalViewAppearingEventArgs>? StickyNoteModalViewAppearing;

        /// <summary>Occurs when the sticky note editor disappears.</summary>
        public event EventHandler<EventArgs>? StickyNoteModalViewDisappearing;

        /// <summary>Occurs before the free text editor appears.</summary>
        public event EventHandler<AnnotationModalViewAppearingEventArgs>? FreeTextModalViewAppearing;

        /// <summary>Occurs when the free text editor disappears.</summary>
        public event EventHandler<EventArgs>? FreeTextModalViewDisappearing;

        /// <summary>Occurs before the signature view appears.</summary>
        public event EventHandler<FormFieldModalViewAppearingEventArgs>? SignatureModalViewAppearing;

        /// <summary>Occurs when the signature view disappears.</summary>
        public event EventHandler<EventArgs>? SignatureModalViewDisappearing;

        /// <summary>Occurs before the custom stamp view appears.</summary>
        public event EventHandler<AnnotationModalViewAppearingEventArgs>? CustomStampModalViewAppearing;

        /// <summary>Occurs when the custom stamp view disappears.</summary>
        public event EventHandler<EventArgs>? CustomStampModalViewDisappearing;

        #endregion

        #region Properties

        /// <summary>Gets or sets a value indicating whether the outline (bookmark) view shows.</summary>
        public bool IsOutlineViewVisible { get => (bool)this.GetValue(IsOutlineViewVisibleProperty); set => this.SetValue(IsOutlineViewVisibleProperty, value); }

        /// <summary>Gets or sets a value indicating whether the built-in toolbars show.</summary>
        public bool ShowToolbars { get => (bool)this.GetValue(ShowToolbarsProperty); set => this.SetValue(ShowToolbarsProperty, value); }

        /// <summary>Gets or sets the smallest zoom factor.</summary>
        public double MinZoomFactor { get => (double)this.GetValue(MinZoomFactorProperty); set => this.SetValue(MinZoomFactorProperty, value); }

        /// <summary>Gets or sets the largest zoom factor.</summary>
        public double MaxZoomFactor { get => (double)this.GetValue(MaxZoomFactorProperty); set => this.SetValue(MaxZoomFactorProperty, value); }

        /// <summary>Gets or sets the zoom factor, kept within <see cref="MinZoomFactor"/> and <see cref="MaxZoomFactor"/> by the scroll view's coercion.</summary>
        public double ZoomFactor { get => (double)this.GetValue(ZoomFactorProperty); set => this.SetValue(ZoomFactorProperty, value); }

        /// <summary>Gets the number (from 1) of the current page; 0 when no document is loaded.</summary>
        public int PageNumber { get => (int)this.GetValue(PageNumberProperty); internal set => this.SetValue(PageNumberProperty, value); }

        /// <summary>Gets the number of pages of the loaded document.</summary>
        public int PageCount { get => (int)this.GetValue(PageCountProperty); internal set => this.SetValue(PageCountProperty, value); }

        /// <summary>Gets or sets the document to show: a stream or the bytes of a PDF; null unloads.</summary>
        public object? DocumentSource { get => this.GetValue(DocumentSourceProperty); set => this.SetValue(DocumentSourceProperty, value); }

        /// <summary>Gets or sets the annotation mode.</summary>
        public AnnotationMode AnnotationMode { get => (AnnotationMode)this.GetValue(AnnotationModeProperty); set => this.SetValue(AnnotationModeProperty, value); }

        /// <summary>Gets the vertical scroll offset.</summary>
        public double? VerticalOffset { get => (double?)this.GetValue(VerticalOffsetProperty); internal set => this.SetValue(VerticalOffsetProperty, value); }

        /// <summary>Gets the horizontal scroll offset.</summary>
        public double? HorizontalOffset { get => (double?)this.GetValue(HorizontalOffsetProperty); internal set => this.SetValue(HorizontalOffsetProperty, value); }

        /// <summary>Gets the height of the scrollable content.</summary>
        public double ExtentHeight { get => (double)this.GetValue(ExtentHeightProperty); internal set => this.SetValue(ExtentHeightProperty, value); }

        /// <summary>Gets the width of the scrollable content.</summary>
        public double ExtentWidth { get => (double)this.GetValue(ExtentWidthProperty); internal set => this.SetValue(ExtentWidthProperty, value); }

        /// <summary>Gets or sets a value indicating whether the scroll head shows.</summary>
        public bool ShowScrollHead { get => (bool)this.GetValue(ShowScrollHeadProperty); set => this.SetValue(ShowScrollHeadProperty, value); }

        /// <summary>Gets or sets a value indicating whether links to places in the document are followed.</summary>
        public bool EnableDocumentLinkNavigation { get => (bool)this.GetValue(EnableDocumentLinkNavigationProperty); set => this.SetValue(EnableDocumentLinkNavigationProperty, value); }

        /// <summary>Gets or sets a value indicating whether hyperlinks are followed.</summary>
        public bool EnableHyperlinkNavigation { get => (bool)this.GetValue(EnableHyperlinkNavigationProperty); set => this.SetValue(EnableHyperlinkNavigationProperty, value); }

        /// <summary>Gets or sets the settings of the text search.</summary>
        public TextSearchSettings TextSearchSettings { get => (TextSearchSettings)this.GetValue(TextSearchSettingsProperty); set => this.SetValue(TextSearchSettingsProperty, value); }

        /// <summary>Gets or sets the settings of the text selection.</summary>
        public TextSelectionSettings TextSelectionSettings { get => (TextSelectionSettings)this.GetValue(TextSelectionSettingsProperty); set => this.SetValue(TextSelectionSettingsProperty, value); }

        /// <summary>Gets or sets a value indicating whether text can be selected.</summary>
        public bool EnableTextSelection { get => (bool)this.GetValue(EnableTextSelectionProperty); set => this.SetValue(EnableTextSelectionProperty, value); }

        /// <summary>Gets or sets the page layout mode.</summary>
        public PageLayoutMode PageLayoutMode { get => (PageLayoutMode)this.GetValue(PageLayoutModeProperty); set => this.SetValue(PageLayoutModeProperty, value); }

        /// <summary>Gets or sets the zoom mode.</summary>
        public ZoomMode ZoomMode { get => (ZoomMode)this.GetValue(ZoomModeProperty); set => this.SetValue(ZoomModeProperty, value); }

        /// <summary>Gets or sets the print settings.</summary>
        public PrintSettings PrintSettings { get => (PrintSettings)this.GetValue(PrintSettingsProperty); set => this.SetValue(PrintSettingsProperty, value); }

        /// <summary>Gets the annotations of the document.</summary>
        public ReadOnlyObservableCollection<Annotation> Annotations => this.annotations ??= new ReadOnlyObservableCollection<Annotation>(this.annotationsLoader?.Annotations ?? new ObservableCollection<Annotation>());

        /// <summary>Gets the form fields of the document.</summary>
        public ReadOnlyObservableCollection<FormField> FormFields => this.formFields ??= new ReadOnlyObservableCollection<FormField>(this.annotationsLoader?.FormFields ?? new ObservableCollection<FormField>());

        /// <summary>Gets the command that goes to the page number its parameter holds.</summary>
        public ICommand GoToPageCommand { get; private set; } = null!;

        /// <summary>Gets the command that goes to the previous page.</summary>
        public ICommand GoToPreviousPageCommand { get; private set; } = null!;

        /// <summary>Gets the command that goes to the next page.</summary>
        public ICommand GoToNextPageCommand { get; private set; } = null!;

        /// <summary>Gets the command that goes to the first page.</summary>
        public ICommand GoToFirstPageCommand { get; private set; } = null!;

        /// <summary>Gets the command that goes to the last page.</summary>
        public ICommand GoToLastPageCommand { get; private set; } = null!;

        /// <summary>Gets the command that prints the document.</summary>
        public ICommand PrintDocumentCommand { get; private set; } = null!;

        /// <summary>Gets the command that scrolls to the offsets its parameter holds.</summary>
        public ICommand ScrollToOffsetCommand { get; private set; } = null!;

        /// <summary>Gets the command that loads the document its parameter holds.</summary>
        public ICommand LoadDocumentCommand { get; private set; } = null!;

        /// <summary>Gets the command that saves the document to the stream its parameter holds.</summary>
        public ICommand SaveDocumentCommand { get; private set; } = null!;

        /// <summary>Gets the command that searches the text its parameter holds.</summary>
        public ICommand SearchTextCommand { get; private set; } = null!;

        /// <summary>Gets the command that undoes the last change.</summary>
        public ICommand UndoCommand { get; private set; } = null!;

        /// <summary>Gets the command that redoes the last undone change.</summary>
        public ICommand RedoCommand { get; private set; } = null!;

        /// <summary>Gets the command that removes all annotations.</summary>
        public ICommand RemoveAllAnnotationsCommand { get; private set; } = null!;

        /// <summary>Gets or sets the last point touched on the viewer.</summary>
        internal Point LastTouchPoint { get; set; }

        /// <summary>Gets the scroll head of the continuous layout.</summary>
        internal ScrollHeadView? ScrollHead { get; private set; }

        /// <summary>Gets or sets the colour of the tooltips.</summary>
        internal Color ThemeTooltipBackground { get => (Color)this.GetValue(TooltipBackgroundProperty); set => this.SetValue(TooltipBackgroundProperty, value); }

        /// <summary>Gets or sets the text colour of the tooltips.</summary>
        internal Color ThemeTooltipTextColor { get => (Color)this.GetValue(TooltipTextColorProperty); set => this.SetValue(TooltipTextColorProperty, value); }

        /// <summary>Gets or sets the text size of the tooltips.</summary>
        internal double ThemeTooltipTextSize { get => (double)this.GetValue(TooltipTextSizeProperty); set => this.SetValue(TooltipTextSizeProperty, value); }

        /// <summary>Gets the selection colour of the mobile zoom mode toolbar: the page layout mode toolbar's.</summary>
        internal Color ZoomModeSelectionColor => this.PageLayoutModeSelectionColor;

        /// <summary>Gets or sets the theme colour DesktopToolbarIconIsHoveredColor.</summary>
        internal Color DesktopToolbarIconIsHoveredColor
        {
            get => (Color)this.GetValue(DesktopToolbarIconIsHoveredColorProperty);
            set => this.SetValue(DesktopToolbarIconIsHoveredColorProperty, value);
        }

        /// <summary>Gets or sets the theme colour DesktopToolbarIconIsPressedColor.</summary>
        internal Color DesktopToolbarIconIsPressedColor
        {
            get => (Color)this.GetValue(DesktopToolbarIconIsPressedColorProperty);
            set => this.SetValue(DesktopToolbarIconIsPressedColorProperty, value);
        }

        /// <summary>Gets or sets the theme colour DesktopToolbarStrokeSliderActiveFillColor.</summary>
        internal Color DesktopToolbarStrokeSliderActiveFillColor
        {
            get => (Color)this.GetValue(DesktopToolbarStrokeSliderActiveFillColorProperty);
            set => this.SetValue(DesktopToolbarStrokeSliderActiveFillColorProperty, value);
        }

        /// <summary>Gets or sets the theme colour DesktopToolbarStrokeSliderInActiveFillColor.</summary>
        internal Color DesktopToolbarStrokeSliderInActiveFillColor
        {
            get => (Color)this.GetValue(DesktopToolbarStrokeSliderInActiveFillColorProperty);
            set => this.SetValue(DesktopToolbarStrokeSliderInActiveFillColorProperty, value);
        }

        /// <summary>Gets or sets the theme colour DesktopToolbarStrokeSliderThumbOverlayStyleColor.</summary>
        internal Color DesktopToolbarStrokeSliderThumbOverlayStyleColor
        {
            get => (Color)this.GetValue(DesktopToolbarStrokeSliderThumbOverlayStyleColorProperty);
            set => this.SetValue(DesktopToolbarStrokeSliderThumbOverlayStyleColorProperty, value);
        }

        /// <summary>Gets or sets the theme colour DesktopToolbarStrokeSliderThumbStyleColor.</summary>
        internal Color DesktopToolbarStrokeSliderThumbStyleColor
        {
            get => (Color)this.GetValue(DesktopToolbarStrokeSliderThumbStyleColorProperty);
            set => this.SetValue(DesktopToolbarStrokeSliderThumbStyleColorProperty, value);
        }

        /// <summary>Gets or sets the theme colour MobileSearchBusyIndicatorColor.</summary>
        internal Color MobileSearchBusyIndicatorColor
        {
            get => (Color)this.GetValue(MobileSearchBusyIndicatorColorProperty);
            set => this.SetValue(MobileSearchBusyIndicatorColorProperty, value);
        }

        /// <summary>Gets or sets the theme colour MobileSeparatorColor.</summary>
        internal Color MobileSeparatorColor
        {
            get => (Color)this.GetValue(MobileSeparatorColorProperty);
            set => this.SetValue(MobileSeparatorColorProperty, value);
        }

        /// <summary>Gets or sets the theme colour MobileToolbarBackgroundColor.</summary>
        internal Color MobileToolbarBackgroundColor
        {
            get => (Color)this.GetValue(MobileToolbarBackgroundColorProperty);
            set => this.SetValue(MobileToolbarBackgroundColorProperty, value);
        }

        /// <summary>Gets or sets the theme colour MobileToolbarIconIsHoveredColor.</summary>
        internal Color MobileToolbarIconIsHoveredColor
        {
            get => (Color)this.GetValue(MobileToolbarIconIsHoveredColorProperty);
            set => this.SetValue(MobileToolbarIconIsHoveredColorProperty, value);
        }

        /// <summary>Gets or sets the theme colour MobileToolbarIconIsPressedColor.</summary>
        internal Color MobileToolbarIconIsPressedColor
        {
            get => (Color)this.GetValue(MobileToolbarIconIsPressedColorProperty);
            set => this.SetValue(MobileToolbarIconIsPressedColorProperty, value);
        }

        /// <summary>Gets or sets the theme colour MobileToolbarSliderActiveFillColor.</summary>
        internal Color MobileToolbarSliderActiveFillColor
        {
            get => (Color)this.GetValue(MobileToolbarSliderActiveFillColorProperty);
            set => this.SetValue(MobileToolbarSliderActiveFillColorProperty, value);
        }

        /// <summary>Gets or sets the theme colour MobileToolbarSliderInActiveFillColor.</summary>
        internal Color MobileToolbarSliderInActiveFillColor
        {
            get => (Color)this.GetValue(MobileToolbarSliderInActiveFillColorProperty);
            set => this.SetValue(MobileToolbarSliderInActiveFillColorProperty, value);
        }

        /// <summary>Gets or sets the theme colour MobileToolbarSliderThumbStyleColor.</summary>
        internal Color MobileToolbarSliderThumbStyleColor
        {
            get => (Color)this.GetValue(MobileToolbarSliderThumbStyleColorProperty);
            set => this.SetValue(MobileToolbarSliderThumbStyleColorProperty, value);
        }

        /// <summary>Gets or sets the theme colour MobileToolbarTextColor.</summary>
        internal Color MobileToolbarTextColor
        {
            get => (Color)this.GetValue(MobileToolbarTextColorProperty);
            set => this.SetValue(MobileToolbarTextColorProperty, value);
        }

        /// <summary>Gets or sets the theme colour PageLayoutModeSelectionColor.</summary>
        internal Color PageLayoutModeSelectionColor
        {
            get => (Color)this.GetValue(PageLayoutModeSelectionColorProperty);
            set => this.SetValue(PageLayoutModeSelectionColorProperty, value);
        }

        /// <summary>Gets or sets the theme colour PageSizeListViewBackgroundColor.</summary>
        internal Color PageSizeListViewBackgroundColor
        {
            get => (Color)this.GetValue(PageSizeListViewBackgroundColorProperty);
            set => this.SetValue(PageSizeListViewBackgroundColorProperty, value);
        }

        /// <summary>Gets or sets the theme colour PageSizeListViewHoverColor.</summary>
        internal Color PageSizeListViewHoverColor
        {
            get => (Color)this.GetValue(PageSizeListViewHoverColorProperty);
            set => this.SetValue(PageSizeListViewHoverColorProperty, value);
        }

        /// <summary>Gets or sets the theme colour PageSizeListViewPressedColor.</summary>
        internal Color PageSizeListViewPressedColor
        {
            get => (Color)this.GetValue(PageSizeListViewPressedColorProperty);
            set => this.SetValue(PageSizeListViewPressedColorProperty, value);
        }

        /// <summary>Gets or sets the theme colour PageSizeListViewTextColor.</summary>
        internal Color PageSizeListViewTextColor
        {
            get => (Color)this.GetValue(PageSizeListViewTextColorProperty);
            set => this.SetValue(PageSizeListViewTextColorProperty, value);
        }

        /// <summary>Gets or sets the theme colour ScrollableIndicatorColor.</summary>
        internal Color ScrollableIndicatorColor
        {
            get => (Color)this.GetValue(ScrollableIndicatorColorProperty);
            set => this.SetValue(ScrollableIndicatorColorProperty, value);
        }

        /// <summary>Gets or sets the theme colour ShapeAnnotationListViewBackgroundColor.</summary>
        internal Color ShapeAnnotationListViewBackgroundColor
        {
            get => (Color)this.GetValue(ShapeAnnotationListViewBackgroundColorProperty);
            set => this.SetValue(ShapeAnnotationListViewBackgroundColorProperty, value);
        }

        /// <summary>Gets or sets the theme colour ShapeAnnotationListViewHoverColor.</summary>
        internal Color ShapeAnnotationListViewHoverColor
        {
            get => (Color)this.GetValue(ShapeAnnotationListViewHoverColorProperty);
            set => this.SetValue(ShapeAnnotationListViewHoverColorProperty, value);
        }

        /// <summary>Gets or sets the theme colour ShapeAnnotationListViewPressedColor.</summary>
        internal Color ShapeAnnotationListViewPressedColor
        {
            get => (Color)this.GetValue(ShapeAnnotationListViewPressedColorProperty);
            set => this.SetValue(ShapeAnnotationListViewPressedColorProperty, value);
        }

        /// <summary>Gets or sets the theme colour ShapeAnnotationListViewTextColor.</summary>
        internal Color ShapeAnnotationListViewTextColor
        {
            get => (Color)this.GetValue(ShapeAnnotationListViewTextColorProperty);
            set => this.SetValue(ShapeAnnotationListViewTextColorProperty, value);
        }

        /// <summary>Gets or sets the theme colour StampContextMenuBackgroundColor.</summary>
        internal Color StampContextMenuBackgroundColor
        {
            get => (Color)this.GetValue(StampContextMenuBackgroundColorProperty);
            set => this.SetValue(StampContextMenuBackgroundColorProperty, value);
        }

        /// <summary>Gets or sets the theme colour StampContextMenuIsHoveredColor.</summary>
        internal Color StampContextMenuIsHoveredColor
        {
            get => (Color)this.GetValue(StampContextMenuIsHoveredColorProperty);
            set => this.SetValue(StampContextMenuIsHoveredColorProperty, value);
        }

        /// <summary>Gets or sets the theme colour StampContextMenuIsPressedColor.</summary>
        internal Color StampContextMenuIsPressedColor
        {
            get => (Color)this.GetValue(StampContextMenuIsPressedColorProperty);
            set => this.SetValue(StampContextMenuIsPressedColorProperty, value);
        }

        /// <summary>Gets or sets the theme colour StickyNoteIconListViewBackgroundColor.</summary>
        internal Color StickyNoteIconListViewBackgroundColor
        {
            get => (Color)this.GetValue(StickyNoteIconListViewBackgroundColorProperty);
            set => this.SetValue(StickyNoteIconListViewBackgroundColorProperty, value);
        }

        /// <summary>Gets or sets the theme colour StickyNoteIconListViewHoverColor.</summary>
        internal Color StickyNoteIconListViewHoverColor
        {
            get => (Color)this.GetValue(StickyNoteIconListViewHoverColorProperty);
            set => this.SetValue(StickyNoteIconListViewHoverColorProperty, value);
        }

        /// <summary>Gets or sets the theme colour StickyNoteIconListViewPressedColor.</summary>
        internal Color StickyNoteIconListViewPressedColor
        {
            get => (Color)this.GetValue(StickyNoteIconListViewPressedColorProperty);
            set => this.SetValue(StickyNoteIconListViewPressedColorProperty, value);
        }

        /// <summary>Gets or sets the theme colour StickyNoteIconListViewTextColor.</summary>
        internal Color StickyNoteIconListViewTextColor
        {
            get => (Color)this.GetValue(StickyNoteIconListViewTextColorProperty);
            set => this.SetValue(StickyNoteIconListViewTextColorProperty, value);
        }

        /// <summary>Gets or sets the theme colour TextMarkupAnnotationListViewBackgroundColor.</summary>
        internal Color TextMarkupAnnotationListViewBackgroundColor
        {
            get => (Color)this.GetValue(TextMarkupAnnotationListViewBackgroundColorProperty);
            set => this.SetValue(TextMarkupAnnotationListViewBackgroundColorProperty, value);
        }

        /// <summary>Gets or sets the theme colour TextMarkupAnnotationListViewHoverColor.</summary>
        internal Color TextMarkupAnnotationListViewHoverColor
        {
            get => (Color)this.GetValue(TextMarkupAnnotationListViewHoverColorProperty);
            set => this.SetValue(TextMarkupAnnotationListViewHoverColorProperty, value);
        }

        /// <summary>Gets or sets the theme colour TextMarkupAnnotationListViewPressedColor.</summary>
        internal Color TextMarkupAnnotationListViewPressedColor
        {
            get => (Color)this.GetValue(TextMarkupAnnotationListViewPressedColorProperty);
            set => this.SetValue(TextMarkupAnnotationListViewPressedColorProperty, value);
        }

        /// <summary>Gets or sets the theme colour TextMarkupAnnotationListViewTextColor.</summary>
        internal Color TextMarkupAnnotationListViewTextColor
        {
            get => (Color)this.GetValue(TextMarkupAnnotationListViewTextColorProperty);
            set => this.SetValue(TextMarkupAnnotationListViewTextColorProperty, value);
        }

        /// <summary>Gets or sets the theme colour ViewModeOptionBackgroundColor.</summary>
        internal Color ViewModeOptionBackgroundColor
        {
            get => (Color)this.GetValue(ViewModeOptionBackgroundColorProperty);
            set => this.SetValue(ViewModeOptionBackgroundColorProperty, value);
        }

        /// <summary>Gets or sets the theme colour ViewModeOptionHoverColor.</summary>
        internal Color ViewModeOptionHoverColor
        {
            get => (Color)this.GetValue(ViewModeOptionHoverColorProperty);
            set => this.SetValue(ViewModeOptionHoverColorProperty, value);
        }

        /// <summary>Gets or sets the theme colour ViewModeOptionPressedColor.</summary>
        internal Color ViewModeOptionPressedColor
        {
            get => (Color)this.GetValue(ViewModeOptionPressedColorProperty);
            set => this.SetValue(ViewModeOptionPressedColorProperty, value);
        }

        /// <summary>Gets or sets the theme colour ViewModeOptionTextColor.</summary>
        internal Color ViewModeOptionTextColor
        {
            get => (Color)this.GetValue(ViewModeOptionTextColorProperty);
            set => this.SetValue(ViewModeOptionTextColorProperty, value);
        }

        #endregion

        #region Methods

        /// <summary>Zooms the document to the factor; before a document is loaded the request waits for it.</summary>
        internal void ZoomTo(double zoomFactor)
        {
            // Before a document is loaded, only the latest requested factor is kept; each call
            // overwrites the last. ExecutePreloadRequests replays it after the load.
            if (!this.m_isDocumentLoaded)
            {
                this.m_zoomToRequest = zoomFactor;
                return;
            }

            // The continuous layout zooms the whole scroll view with no anchor point. The single
            // page layout zooms the current page around its present scroll position, so the
            // visible spot stays in place.
            if (this.PageLayoutMode == PageLayoutMode.Continuous)
            {
                this.ScrollView?.ZoomTo(zoomFactor, null);
            }
            else
            {
                SinglePageScrollView? page = this.GetCurrentSinglePageView(this.PageNumber);
                page?.ZoomTo(zoomFactor, new Point(page.ScrollX, page.ScrollY));
            }
        }

        /// <summary>Loads a document source: a stream or the bytes of a PDF, synchronously or as the backed-up request asked.</summary>
        internal void LoadDocument(object? documentSource, string? password, FlattenOptions? flattenOptions)
        {
            // m_isAsynchronousLoadRequest is a nullable flag. Comparing with true treats null, the
            // value ClearBackupLoadInputs leaves, as a synchronous load. The cancellation source
            // is read once here and handed to whichever async overload runs.
            bool isAsynchronous = this.m_isAsynchronousLoadRequest == true;
            CancellationTokenSource? cancellationTokenSource = this.m_cancellationTokenSource;
            // Only a Stream or a byte array is loaded. Any other non-null source falls through
            // both branches and nothing happens: no load, no DocumentLoadFailed.
            if (documentSource is Stream stream)
            {
                if (isAsynchronous)
                {
                    // The returned task is discarded, so this method returns before the load ends.
                    // Completion and failure reach callers only through the load's own events.
                    _ = this.LoadDocumentAsync(stream, password, flattenOptions, cancellationTokenSource);
                }
                else
                {
                    this.LoadDocument(stream, password, flattenOptions);
                }
            }
            else if (documentSource is byte[] bytes)
            {
                if (isAsynchronous)
                {
                    _ = this.LoadDocumentAsync(bytes, password, flattenOptions, cancellationTokenSource);
                }
                else
                {
                    this.LoadDocument(bytes, password, flattenOptions);
                }
            }
        }

        /// <summary>Readies the viewer to load a document: the loaded one unloaded, the document manager, the document view with its managers, the scroll view and the scroll head.</summary>
        internal void CheckReadyToLoad(string? password)
        {
            // Either sign of a loaded document (the flag, or a document still held by the manager)
            // leads to an unload first. That way the old document's state never carries into the
            // new load.
            if (this.m_isDocumentLoaded || this.m_documentManager?.LoadedDocument != null)
            {
                this.Unload();
            }

            this.m_password = password;
            this.CheckDocumentManagerReady();
            this.CheckViewportManagerReady();
            // The text info manager is created, and its handlers subscribed, only once. Repeated
            // loads therefore never add the same handler twice. It needs the document manager
            // readied just above.
            if (this.m_textInfoManager == null)
            {
                this.m_textInfoManager = new TextInfoManager { EnableTextSelection = this.EnableTextSelection, Settings = this.TextSelectionSettings };
                this.m_textInfoManager.AssignDocumentManager(this.m_documentManager);
                this.m_textInfoManager.SelectionChanged += this.OnSelectionChanged;
                this.m_textInfoManager.TextMarkupRequested += this.OnTextMarkupRequested;
            }

            // The document view is wired to its managers only when it is created. A later load
            // reuses the same view and managers.
            if (this.DocumentView == null)
            {
                this.DocumentView = new PdfDocumentView();
                this.DocumentView.AssignDocumentManager(this.m_documentManager);
                this.DocumentView.AssignViewportManager(this.m_viewportManager);
                this.DocumentView.AssignTextInfoManager(this.m_textInfoManager);
            }

            // Unlike the managers above, the annotations loader is handed to the document view on
            // every load. The null-forgiving operator relies on CheckAnnotationsLoaderReady having
            // set it.
            this.CheckAnnotationsLoaderReady();
            this.DocumentView.AssignAnnotationsLoader(this.annotationsLoader!);
            // Content is replaced only when it is not already the document view, so a reload does
            // not detach and re-attach the same view.
            if (this.ScrollView != null && this.ScrollView.Content != this.DocumentView)
            {
                this.ScrollView.Content = this.DocumentView;
            }

            this.ScrollView?.Activate();
            // The scroll head is readied after the scroll view holds its content, and it needs
            // both the scroll view and its grid.
            this.CheckScrollHeadReady();
        }

        /// <summary>Keeps the inputs of a load requested before the control is loaded; the load runs when it is.</summary>
        internal void BackupLoadInputs(object documentSource, string? password, FlattenOptions? flattenOptions, CancellationTokenSource? cancellationTokenSource = null, bool isCancellationTokenSupported = false)
        {
            // The password, flatten options, cancellation source and async flag are stored before
            // DocumentSource is set, because setting it raises OnDocumentSourceChanged. When the
            // control is already loaded, that handler starts the load at once and reads m_password
            // and flattenOptions. Swapping the order would load the new source with the previous
            // inputs.
            this.m_password = password;
            this.flattenOptions = flattenOptions;
            this.m_cancellationTokenSource = cancellationTokenSource;
            this.m_isAsynchronousLoadRequest = isCancellationTokenSupported;
            // A bindable property raises its changed callback only when the value differs, so
            // handing in the source already set starts no load here. The comparison is by
            // reference, so a new stream or array holding the same PDF does count as a change.
            if (this.DocumentSource != documentSource)
            {
                this.DocumentSource = documentSource;
            }
        }

        /// <summary>Forgets the inputs kept by <see cref="BackupLoadInputs"/>.</summary>
        internal void ClearBackupLoadInputs()
        {
            // Clearing sets the flatten options to None rather than null. It sets the async flag
            // to null, which LoadDocument treats as synchronous.
            this.m_password = null;
            this.flattenOptions = FlattenOptions.None;
            this.m_isAsynchronousLoadRequest = null;
        }

        /// <summary>Runs the zoom, zoom mode, page and scroll requests made before the document loaded.</summary>
        internal void ExecutePreloadRequests()
        {
            // The request is cleared before ZoomTo runs. If the document is still not loaded,
            // ZoomTo stores the factor again and that new request survives. Clearing it afterwards
            // would throw the re-stored request away.
            if (this.m_zoomToRequest.HasValue)
            {
                double zoom = this.m_zoomToRequest.Value;
                this.m_zoomToRequest = null;
                this.ZoomTo(zoom);
            }

            if (this.m_zoomModeRequest.HasValue)
            {
                // The zoom mode is applied after the zoom factor, so when both were requested the
                // zoom mode's setting is the last applied.
                this.ZoomMode = this.m_zoomModeRequest.Value;
                this.m_zoomModeRequest = null;
            }

            // A page request takes precedence: the scroll request runs only when no page was
            // requested.
            if (this.m_goToPageRequest.HasValue)
            {
                this.GoToPage(this.m_goToPageRequest.Value);
            }
            else if (this.m_scrollToRequest.HasValue)
            {
                this.ScrollToOffset(this.m_scrollToRequest.Value.X, this.m_scrollToRequest.Value.Y);
            }
        }

        /// <summary>Keeps an annotation added before a document view exists; the loader adds it with its page.</summary>
        internal void BackupAnnotation(Annotation annotation)
        {
            this.BackupAnnotations.Add(annotation);
        }

        /// <summary>Adds a text markup of the type over the selected text, in the colour and opacity of its settings.</summary>
        internal void AddTextMarkupAnnotation(TextMarkupAnnotationType annotationType)
        {
            // With no text info manager or no selected lines, nothing is added.
            if (this.m_textInfoManager == null || this.m_textInfoManager.SelectedTextLineBoundsInPixels.Count == 0)
            {
                return;
            }

            // The bounds are copied into a new list, so later selection changes do not alter the
            // lines the annotation is built from.
            List<Rect> lines = new List<Rect>(this.m_textInfoManager.SelectedTextLineBoundsInPixels);
            // The bounds start at the first line and grow by union with every line. For example,
            // lines (10,10,50,12) and (10,24,30,12) give bounds (10,10,50,26).
            Rect bounds = lines[0];
            foreach (Rect line in lines)
            {
                bounds = bounds.Union(line);
            }

            // The settings are found by reflection: AnnotationSettings must have a property named
            // exactly like each TextMarkupAnnotationType value, of type
            // TextMarkupAnnotationSettings. If a value and a property are renamed apart,
            // GetProperty returns null and the null-forgiving operator turns that into a
            // NullReferenceException at run time, not a build error.
            TextMarkupAnnotationSettings settings = (TextMarkupAnnotationSettings)this.AnnotationSettings.GetType().GetProperty(annotationType.ToString())!.GetValue(this.AnnotationSettings)!;
            // The page comes from the current selection, not from PageNumber.
            this.AddTextMarkupAnnotation(lines, bounds, this.m_textInfoManager.CurrentSelectionPageNumber, annotationType, settings.Color, settings.Opacity);
        }

        /// <summary>Creates the signature overlay once, with its handlers.</summary>
        internal void CheckSignatureViewOverlayReady()
        {
            // Created once, so the three handlers are subscribed only once however often this
            // runs.
            if (this.signatureViewOverlay == null)
            {
                this.signatureViewOverlay = new SignatureViewOverlay();
                this.signatureViewOverlay.CloseRequested += this.SignatureViewOverlay_CloseRequested;
                this.signatureViewOverlay.SignatureCreated += this.SignatureViewOverlay_SignatureCreated;
                this.signatureViewOverlay.IntegratedSignatureViewAppearning += this.SignatureViewOverlay_SignatureDialogModalViewAppearning!;
            }
        }

        /// <summary>Creates the desktop annotation toolbar row once, hidden.</summary>
        internal void InitializeAnnotationToolbarViewDesktop()
        {
            // Nothing is built when the row already exists, or while the primary toolbar or the
            // toolbar grid is missing. A call made too early must be repeated once they exist.
            if (this.SecondaryToolbarGridViewDesktop != null || this.AnnotationsToolbarViewDesktop != null || this.PrimaryToolbarGridViewDesktop == null || this.ToolbarGridView == null)
            {
                return;
            }

            // The row goes in row 1 of the toolbar grid, above siblings at ZIndex 0, and starts
            // hidden.
            this.SecondaryToolbarGridViewDesktop = new Grid { ZIndex = 1, IsVisible = false };
            this.AnnotationsToolbarViewDesktop = new AnnotationsToolbarViewDesktop(this, "AnnotationsToolbar") { IsAddedInView = true };
            this.Toolbars.Add(this.AnnotationsToolbarViewDesktop);
            if (this.AnnotationsToolbarViewDesktop.ScrollableToolbar != null)
            {
                this.AnnotationsToolbarViewDesktop.ScrollableToolbar.VerticalOptions = LayoutOptions.End;
                this.AnnotationsToolbarViewDesktop.ScrollableToolbar.IsVisible = false;
                this.SecondaryToolbarGridViewDesktop.Children.Add(this.AnnotationsToolbarViewDesktop.ScrollableToolbar);
            }

            // The line is 1 unit high, along the bottom edge, in the border colour as it is at
            // creation.
            this.SecondaryToolbarGridViewDesktop.Children.Add(new BoxView { HeightRequest = 1, Color = this.ToolbarBorderColor, VerticalOptions = LayoutOptions.End, ZIndex = 1 });
            Grid.SetRow(this.SecondaryToolbarGridViewDesktop, 1);
            this.ToolbarGridView.Children.Add(this.SecondaryToolbarGridViewDesktop);
        }

        /// <summary>Disables the items of the desktop annotation toolbar (the selected annotation is locked).</summary>
        internal void DisableAnnotationsEditToolbarDesktop()
        {
            // With a null toolbar or item list, the lifted comparison `i < null` is false and the
            // loop does not run.
            for (int i = 0; i < this.AnnotationsToolbarViewDesktop?.Items?.Count; i++)
            {
                // Items with no View are skipped. This method only disables; nothing here enables
                // the items again.
                if (this.AnnotationsToolbarViewDesktop.Items[i]?.View is View view)
                {
                    view.IsEnabled = false;
                }
            }
        }

        /// <summary>Lets go of the mobile stamp dialogs.</summary>
        internal void DisposeMobileSpecificComponents()
        {
            this.StampViewDialogMobile?.DisposeItem();
            this.StampViewDialogMobile = null;
            this.CustomStampViewDialogMobile = null;
        }

        /// <summary>Takes a custom stamp made in the desktop dialog: its image into the custom stamp list, the stamp mode on.</summary>
        private async void OnCustomStampCreated(object? sender, CustomStampEventArgs e)
        {
            // As an async void handler, an exception here is not returned to the event's raiser.
            if (e.StampView == null)
            {
                return;
            }

            // If the capture gives nothing, no stamp is added and the dialog stays as it is.
            IScreenshotResult? screen = await e.StampView.CaptureAsync();
            if (screen == null)
            {
                return;
            }

            // The stream stays open: the stamp holds it as its image.
            Stream stream = await screen.OpenReadAsync();
            // The height is fixed and the width follows the captured view.
            this.CreatedCustomStamp = new StandardStamps
            {
                BorderBackground = e.StampView.BackgroundColor,
                LabelText = e.CustomStampLabel?.Text,
                LabelTextColor = e.CustomStampLabel?.TextColor,
                BorderColor = e.CustomStampLabel?.TextColor,
                BorderHeight = 36,
                BorderWidth = e.StampView.Width,
                StampImageStream = stream,
            };
            // The stamp joins the custom list only when the list view and its data exist.
            this.CustomStampListView?.StampsData?.CustomStampItems?.Add(this.CreatedCustomStamp);
            if (this.CustomStampListView != null)
            {
                this.CustomStampListView.CustomStamp = true;
            }

            // The disappearing event is raised before the dialog is hidden, and the stamp mode
            // comes on last.
            this.OnCustomStampModalViewDisappearing(EventArgs.Empty);
            if (this.CustomStampViewDialog != null)
            {
                this.CustomStampViewDialog.IsVisible = false;
            }

            this.AnnotationMode = AnnotationMode.Stamp;
        }

        /// <summary>Turns panning off while an annotation is dragged and on again after.</summary>
        private void AnnotationsLoader_PanModeChangeRequested(object? sender, PanModeChangeRequestedEventArgs e)
        {
            // EnablePan false stops scrolling while an annotation is dragged; true restores it.
            this.DisableOrEnableScrollOrientation(e.EnablePan);
        }

        /// <summary>Adds the markup picked in the text selection's context menu.</summary>
        private void OnTextMarkupRequested(object? sender, TextMarkupRequestedEventArgs e)
        {
            // The menu reports the localized text of the picked item, so each markup type's
            // localized name is compared with it. StrikeOut's resource key is "Strikeout", which
            // differs from the enum name. Text that matches no type adds nothing.
            foreach (TextMarkupAnnotationType type in Enum.GetValues<TextMarkupAnnotationType>())
            {
                string name = type == TextMarkupAnnotationType.StrikeOut ? "Strikeout" : type.ToString();
                if (e.TextMarkupType == SfPdfViewerResources.GetLocalizedString(name))
                {
                    this.AddTextMarkupAnnotation(type);
                }
            }
        }

        /// <summary>Creates the scroll head and the page count label on the scroll view's grid once; the head follows the scroll.</summary>
        private void CheckScrollHeadReady()
        {
            // The head is created only once. That also means the handlers below are added only
            // once, since they are never removed.
            if (this.ScrollHead != null || this.ScrollView == null || this.ScrollViewGridDesktop == null)
            {
                return;
            }

            // The head is built for the continuous layout only. UpdateScrollHead hides it in other
            // layouts.
            this.ScrollHead = new ScrollHeadView(PageLayoutMode.Continuous, this) { AttachedScrollView = this.ScrollView, AttachedPdfViewerPageView = this };
            this.ScrollHead.BindPageNumber(this);
            this.PageCountLabelView = new PageCountLabelView { IsVisible = false };
            this.ScrollViewGridDesktop.Children.Add(this.ScrollHead);
            this.ScrollViewGridDesktop.Children.Add(this.PageCountLabelView);
            this.ScrollView.ScrollChanged += (sender, e) => this.UpdateScrollHead();
            this.DocumentLoaded += (sender, e) =>
            {
                // The page count label is refreshed on every load, not only on the first.
                this.PageCountLabelView?.SetPageCountLabelText(this.PageCount);
                this.UpdateScrollHead();
            };
            this.DocumentUnloaded += (sender, e) => this.UpdateScrollHead();
        }

        /// <summary>Shows the scroll head when a document is loaded in the continuous layout and <see cref="ShowScrollHead"/> is on, at the scroll's proportion.</summary>
        private void UpdateScrollHead()
        {
            if (this.ScrollHead != null && this.ScrollView != null)
            {
                // The head shows only when all three conditions hold. Its position is updated even
                // while hidden, so it is in place when it shows.
                this.ScrollHead.CanShow(this.ShowScrollHead && this.m_isDocumentLoaded && this.PageLayoutMode == PageLayoutMode.Continuous);
                this.ScrollHead.TranslateYTo(this.ScrollView.ScrollYProportion);
            }
        }

        /// <summary>Loads the new source when the control is loaded, or unloads when it is null.</summary>
        private void OnDocumentSourceChanged(object? documentSource)
        {
            // A null source unloads at once, even before the control is loaded. A non-null source
            // loads only once the control is loaded, with the inputs kept by BackupLoadInputs.
            if (documentSource == null)
            {
                this.UnloadDocument();
            }
            else if (this.m_isControlLoaded)
            {
                this.LoadDocument(documentSource, this.m_password, this.flattenOptions);
            }
        }

        /// <summary>Shows or hides the outline view.</summary>
        private void OnIsOutlineViewVisibleChanged(bool isVisible)
        {
            if (isVisible)
            {
                this.ShowOutlineView();
            }
            else if (this.OutlineView != null)
            {
                // Hiding removes the outline from the grid and puts the document view back into
                // the accessibility tree.
                this.ScrollViewGridDesktop?.Remove(this.OutlineView);
                if (this.DocumentView != null)
                {
                    AutomationProperties.SetIsInAccessibleTree(this.DocumentView, true);
                }
            }
        }

        /// <summary>Shows or hides the toolbars of the layout.</summary>
        private void OnShowToolbarsChanged(bool showToolbars)
        {
            if (showToolbars)
            {
                this.ShowToolbar();
            }
            else
            {
                this.HideToolbar();
            }
        }

        /// <summary>Hands the link navigation settings to the annotations loader.</summary>
        private void OnLinkNavigationChanged()
        {
            // Without an annotations loader, nothing is handed over here.
            if (this.annotationsLoader != null)
            {
                this.annotationsLoader.EnableDocumentLinkNavigation = this.EnableDocumentLinkNavigation;
                this.annotationsLoader.EnableHyperlinkNavigation = this.EnableHyperlinkNavigation;
            }
        }

        /// <summary>Hands the text selection setting to the text info manager; off clears the selection.</summary>
        private void OnEnableTextSelectionChanged(bool enable)
        {
            // Without a text info manager, nothing is handed over here. Turning selection off also
            // clears any current selection.
            if (this.m_textInfoManager != null)
            {
                this.m_textInfoManager.EnableTextSelection = enable;
                if (!enable)
                {
                    this.m_textInfoManager.ClearSelectionInfo();
                }
            }
        }

        /// <summary>Hands new zoom limits to the scroll view and keeps the zoom factor within them.</summary>
        private static void OnZoomLimitChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The new limits go to the scroll view before CoerceValue, so the zoom coercion, which
            // asks the scroll view, sees them. CoerceValue re-runs the coercion on the current
            // ZoomFactor. For example, with a zoom of 3 and MaxZoomFactor lowered to 2, a clamping
            // coercion moves the zoom to 2. Without a scroll view the coercion returns the value
            // unchanged.
            SfPdfViewer viewer = (SfPdfViewer)bindable;
            if (viewer.ScrollView != null)
            {
                viewer.ScrollView.MinZoomFactor = viewer.MinZoomFactor;
                viewer.ScrollView.MaxZoomFactor = viewer.MaxZoomFactor;
            }

            viewer.CoerceValue(ZoomFactorProperty);
        }

        /// <summary>Applies a changed theme colour to the parts that show it.</summary>
        private static void OnThemeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SfPdfViewer viewer = (SfPdfViewer)bindable;
            // The control background and toast colours are re-read from their theme values on
            // every theme colour change.
            viewer.BackgroundColor = viewer.ControlBackgroundColor;
            if (viewer.toast != null)
            {
                viewer.toast.BackgroundColor = viewer.ToastBackgroundColor;
            }

            if (viewer.toastText != null)
            {
                viewer.toastText.TextColor = viewer.ToastTextColor;
            }
        }

        #endregion
    }
}
