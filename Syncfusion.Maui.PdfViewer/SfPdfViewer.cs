using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Core.Localization;
using Syncfusion.Maui.Core.Annotations;
using Syncfusion.Maui.Themes;
using Syncfusion.Maui.ListView;
using Syncfusion.Pdf.Parsing;
using Syncfusion.Pdf.Graphics;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading;
using Syncfusion.Maui.Toolbar;
using Microsoft.Maui.Controls;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Devices;
using Syncfusion.Pdf.Security;
using Microsoft.Maui.Graphics;

using FontFamily = Microsoft.Maui.Graphics.Font;

using System.Security.Cryptography;

namespace Syncfusion.Maui.PdfViewer;

/// <summary>
/// Represents a cross-platform control for interactively viewing PDF documents with built-in toolbar and annotation support.
///  </summary>
/// <example>
/// <code>
///  <![CDATA[
/// [MainPage.xaml]
/// <pdfViewer:SfPdfViewer />
///
/// [MainPage.cs]
/// public MainPage()
/// {
///     InitializeComponent();
///     this.pdfViewer.DocumentSource = new FileStream("PDF_Succinctly.pdf", FileMode.Open, FileAccess.ReadWrite);
/// }
/// ]]>
/// </code>
/// </example>
public partial class SfPdfViewer : SfView, ITouchListener, IThemeElement
{
    #region Fields

    private bool m_isDocumentLoaded;

    private double? m_zoomToRequest = null;

    private Point? m_scrollToRequest = null;

    private ZoomMode? m_zoomModeRequest = null;

    private int? m_goToPageRequest = null;

    private string? m_password = null;

    private FlattenOptions? flattenOptions = FlattenOptions.None;

    private StickyNoteAnnotation? focusedStickyNote;

    private CancellationTokenSource? m_cancellationTokenSource = null;

    private bool? m_isAsynchronousLoadRequest = null;

    private bool m_isControlLoaded;

    private ViewportManager m_viewportManager;

    private PdfDocumentManager m_documentManager;

    private TextSearchManager m_textSearchManager;

    private TextInfoManager m_textInfoManager;

    private AnnotationsLoader? annotationsLoader;

    private bool isAnnotationLoaderInitialized = false;

    List<InkAnnotation> BackUpAnnotations = [];

    ChangeTracker changeTracker;

    private PasswordRequestedEventArgs m_passwordRequestedEventArgs;

    private KeyboardGestureManager? m_keyboardGestureManager;

    private double? m_density = null;

    private ObservableCollection<OutlineElement>? documentOutline;

    private InkEraserView? eraserPointer;

    private DisplayOrientation previousDeviceOrientation;

    bool eraserPressed = false;

    bool modificationMade = false;

    internal const string PrimaryBackgroundColor = "#F3EDF7";

    internal const string PrimaryForegroundColor = "#1C1B1F";

    private static readonly BindableProperty ControlBackgroundColorProperty = BindableProperty.Create(nameof(ControlBackgroundColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty ToolbarDesktopBackgroundColorProperty = BindableProperty.Create(nameof(ToolbarDesktopBackgroundColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty ToolbarDesktopTextColorProperty = BindableProperty.Create(nameof(ToolbarDesktopTextColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty ToolbarBorderColorProperty = BindableProperty.Create(nameof(ToolbarBorderColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty PrimaryToolbarViewDesktopEntryViewBackgroundColorProperty = BindableProperty.Create(nameof(PrimaryToolbarViewDesktopEntryViewBackgroundColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty PrimaryToolbarViewDesktopEntryViewTextColorProperty = BindableProperty.Create(nameof(PrimaryToolbarViewDesktopEntryViewTextColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty PrimaryToolbarViewDesktopEntryViewFocusedColorProperty = BindableProperty.Create(nameof(PrimaryToolbarViewDesktopEntryViewFocusedColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty PrimaryToolbarViewDesktopEntryViewUnFocusedColorProperty = BindableProperty.Create(nameof(PrimaryToolbarViewDesktopEntryViewUnFocusedColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty PrimaryToolbarViewDesktopSeparatorColorProperty = BindableProperty.Create(nameof(PrimaryToolbarViewDesktopSeparatorColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty StampContextMenuSeparatorColorProperty = BindableProperty.Create(nameof(StampContextMenuSeparatorColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty PrimaryToolbarViewEntryViewStrokeColorProperty = BindableProperty.Create(nameof(PrimaryToolbarViewEntryViewStrokeColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty ViewModeOptionBackgroundColorProperty = BindableProperty.Create(nameof(ViewModeOptionBackgroundColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty ViewModeOptionTextColorProperty = BindableProperty.Create(nameof(ViewModeOptionTextColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty ViewModeOptionHoverColorProperty = BindableProperty.Create(nameof(ViewModeOptionHoverColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty ViewModeOptionPressedColorProperty = BindableProperty.Create(nameof(ViewModeOptionPressedColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty TextMarkupAnnotationListViewBackgroundColorProperty = BindableProperty.Create(nameof(TextMarkupAnnotationListViewBackgroundColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty TextMarkupAnnotationListViewTextColorProperty = BindableProperty.Create(nameof(TextMarkupAnnotationListViewTextColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty TextMarkupAnnotationListViewHoverColorProperty = BindableProperty.Create(nameof(TextMarkupAnnotationListViewHoverColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty TextMarkupAnnotationListViewPressedColorProperty = BindableProperty.Create(nameof(TextMarkupAnnotationListViewPressedColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty ShapeAnnotationListViewBackgroundColorProperty = BindableProperty.Create(nameof(ShapeAnnotationListViewBackgroundColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty ShapeAnnotationListViewTextColorProperty = BindableProperty.Create(nameof(ShapeAnnotationListViewTextColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty ShapeAnnotationListViewHoverColorProperty = BindableProperty.Create(nameof(ShapeAnnotationListViewHoverColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty ShapeAnnotationListViewPressedColorProperty = BindableProperty.Create(nameof(ShapeAnnotationListViewPressedColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty DesktopToolbarStrokeSliderActiveFillColorProperty = BindableProperty.Create(nameof(DesktopToolbarStrokeSliderActiveFillColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty DesktopToolbarStrokeSliderInActiveFillColorProperty = BindableProperty.Create(nameof(DesktopToolbarStrokeSliderInActiveFillColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty DesktopToolbarStrokeSliderThumbStyleColorProperty = BindableProperty.Create(nameof(DesktopToolbarStrokeSliderThumbStyleColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty DesktopToolbarStrokeSliderThumbOverlayStyleColorProperty = BindableProperty.Create(nameof(DesktopToolbarStrokeSliderThumbOverlayStyleColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty DesktopToolbarIconIsPressedColorProperty = BindableProperty.Create(nameof(DesktopToolbarIconIsPressedColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty DesktopToolbarIconIsHoveredColorProperty = BindableProperty.Create(nameof(DesktopToolbarIconIsHoveredColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty StampContextMenuBackgroundColorProperty = BindableProperty.Create(nameof(StampContextMenuBackgroundColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty StampContextMenuIsPressedColorProperty = BindableProperty.Create(nameof(StampContextMenuIsPressedColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty StampContextMenuIsHoveredColorProperty = BindableProperty.Create(nameof(StampContextMenuIsHoveredColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty PageSizeListViewBackgroundColorProperty = BindableProperty.Create(nameof(PageSizeListViewBackgroundColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty PageSizeListViewTextColorProperty = BindableProperty.Create(nameof(PageSizeListViewTextColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty PageSizeListViewHoverColorProperty = BindableProperty.Create(nameof(PageSizeListViewHoverColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty PageSizeListViewPressedColorProperty = BindableProperty.Create(nameof(PageSizeListViewPressedColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty StickyNoteIconListViewBackgroundColorProperty = BindableProperty.Create(nameof(StickyNoteIconListViewBackgroundColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty StickyNoteIconListViewTextColorProperty = BindableProperty.Create(nameof(StickyNoteIconListViewTextColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty StickyNoteIconListViewHoverColorProperty = BindableProperty.Create(nameof(StickyNoteIconListViewHoverColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty StickyNoteIconListViewPressedColorProperty = BindableProperty.Create(nameof(StickyNoteIconListViewPressedColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty MobileToolbarIconIsPressedColorProperty = BindableProperty.Create(nameof(MobileToolbarIconIsPressedColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty MobileToolbarIconIsHoveredColorProperty = BindableProperty.Create(nameof(MobileToolbarIconIsHoveredColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty MobileToolbarBackgroundColorProperty = BindableProperty.Create(nameof(MobileToolbarBackgroundColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty MobileSearchBusyIndicatorColorProperty = BindableProperty.Create(nameof(MobileSearchBusyIndicatorColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty MobileSeparatorColorProperty = BindableProperty.Create(nameof(MobileSeparatorColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty ToastBackgroundColorProperty = BindableProperty.Create(nameof(ToastBackgroundColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty ToastTextColorProperty = BindableProperty.Create(nameof(ToastTextColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty MobileToolbarTextColorProperty = BindableProperty.Create(nameof(MobileToolbarTextColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty MobileToolbarSliderActiveFillColorProperty = BindableProperty.Create(nameof(MobileToolbarSliderActiveFillColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty MobileToolbarSliderInActiveFillColorProperty = BindableProperty.Create(nameof(MobileToolbarSliderInActiveFillColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty MobileToolbarSliderThumbStyleColorProperty = BindableProperty.Create(nameof(MobileToolbarSliderThumbStyleColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty PageLayoutModeSelectionColorProperty = BindableProperty.Create(nameof(PageLayoutModeSelectionColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private static readonly BindableProperty ScrollableIndicatorColorProperty = BindableProperty.Create(nameof(ScrollableIndicatorColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    internal static readonly BindableProperty TooltipBackgroundProperty = BindableProperty.Create(nameof(ThemeTooltipBackground), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);
    
    internal static readonly BindableProperty TooltipTextColorProperty = BindableProperty.Create(nameof(ThemeTooltipTextColor), typeof(Color), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    internal static readonly BindableProperty TooltipTextSizeProperty = BindableProperty.Create(nameof(ThemeTooltipTextSize), typeof(double), typeof(SfPdfViewer), propertyChanged: OnThemeChanged);

    private bool m_newDocumentLoad;

    private PageLayoutMode m_pageLayoutModeRequest = PageLayoutMode.Continuous;

    internal Syncfusion.Maui.Core.TooltipHelper tooltipHelper = null;

    /// <summary>
    /// Identifies the <see cref="IsOutlineViewVisible"/> dependency property.
    /// </summary>
    public static readonly Microsoft.Maui.Controls.BindableProperty IsOutlineViewVisibleProperty;

    /// <summary>
    /// Identifies the <see cref="ShowToolbars"/> dependency property.
    /// </summary>
    public static readonly Microsoft.Maui.Controls.BindableProperty ShowToolbarsProperty;

    /// <summary>
    /// Identifies the <see cref="MinZoomFactor"/> dependency property.
    /// </summary>
    public static readonly Microsoft.Maui.Controls.BindableProperty MinZoomFactorProperty;

    /// <summary>
    /// Identifies the <see cref="MaxZoomFactor"/> dependency property.
    /// </summary>
    public static readonly Microsoft.Maui.Controls.BindableProperty MaxZoomFactorProperty;

    /// <summary>
    /// Identifies the <see cref="ZoomFactor"/> dependency property.
    /// </summary>
    public static readonly Microsoft.Maui.Controls.BindableProperty ZoomFactorProperty;

    /// <summary>
    /// Identifies the <see cref="PageNumber"/> dependency property.
    /// </summary>
    public static readonly Microsoft.Maui.Controls.BindableProperty PageNumberProperty;

    /// <summary>
    /// Identifies the <see cref="PageCount"/> dependency property.
    /// </summary>
    public static readonly Microsoft.Maui.Controls.BindableProperty PageCountProperty;

    /// <summary>
    /// Identifies the <see cref="DocumentSource"/> dependency property.
    /// </summary>
    public static readonly Microsoft.Maui.Controls.BindableProperty DocumentSourceProperty;

    /// <summary>
    /// Identifies the <see cref="AnnotationMode"/> dependency property.
    /// </summary>
    public static readonly Microsoft.Maui.Controls.BindableProperty AnnotationModeProperty;

    /// <summary>
    /// Identifies the <see cref="VerticalOffset"/> dependency property.
    /// </summary>
    public static readonly Microsoft.Maui.Controls.BindableProperty VerticalOffsetProperty;

    /// <summary>
    /// Identifies the <see cref="HorizontalOffset"/> dependency property.
    /// </summary>
    public static readonly Microsoft.Maui.Controls.BindableProperty HorizontalOffsetProperty;

    /// <summary>
    /// Identifies the <see cref="ExtentHeight"/> dependency property.
    /// </summary>
    public static readonly Microsoft.Maui.Controls.BindableProperty ExtentHeightProperty;

    /// <summary>
    /// Identifies the <see cref="ExtentWidth"/> dependency property.
    /// </summary>
    public static readonly Microsoft.Maui.Controls.BindableProperty ExtentWidthProperty;

    /// <summary>
    /// Identifies the <see cref="ShowScrollHead"/> dependency property.
    /// </summary>
    public static readonly Microsoft.Maui.Controls.BindableProperty ShowScrollHeadProperty;

    /// <summary>
    /// Identifies the <see cref="EnableDocumentLinkNavigation"/> dependency property.
    /// </summary>
    public static readonly Microsoft.Maui.Controls.BindableProperty EnableDocumentLinkNavigationProperty;

    /// <summary>
    /// Identifies the <see cref="EnableHyperlinkNavigation"/> dependency property.
    /// </summary>
    public static readonly Microsoft.Maui.Controls.BindableProperty EnableHyperlinkNavigationProperty;

    /// <summary>
    /// Identifies the <see cref="TextSearchSettings"/> dependency property.
    /// </summary>
    public static readonly Microsoft.Maui.Controls.BindableProperty TextSearchSettingsProperty;

    /// <summary>
    /// Identifies the <see cref="TextSelectionSettings"/> dependency property.
    /// </summary>
    public static readonly Microsoft.Maui.Controls.BindableProperty TextSelectionSettingsProperty;

    /// <summary>
    /// Identifies the <see cref="EnableTextSelection"/> dependency property.
    /// </summary>
    public static readonly Microsoft.Maui.Controls.BindableProperty EnableTextSelectionProperty;

    /// <summary>
    /// Identifies the <see cref="PageLayoutMode"/> dependency property.
    /// </summary>
    public static readonly Microsoft.Maui.Controls.BindableProperty PageLayoutModeProperty;

    /// <summary>
    /// Identifies the <see cref="ZoomMode"/> dependency property.
    /// </summary>
    public static readonly Microsoft.Maui.Controls.BindableProperty ZoomModeProperty;

    private static readonly Microsoft.Maui.Controls.BindableProperty PrintSettingsProperty;
    #endregion

    #region Internal Properties

    internal SfInteractiveScrollViewExt ScrollView { get; set; }

    /// <summary>
    /// Gets or sets an indicator to enable or disable visibility of the busy indicator.
    /// </summary>
    internal BusyIndicator? LoadingIndicator { get; set; }

    /// <summary>
    /// Gets or sets the visual representation of the PDF pages.
    /// </summary>
    internal PdfDocumentView DocumentView { get; set; }

    /// <summary>
    /// Gets or sets the outline view.
    /// </summary>
    internal OutlineView OutlineView { get; set; }

    internal Microsoft.Maui.Controls.Grid ToolbarGridView { get; set; }

    internal SinglePageViewContainer? SinglePageViewContainer { get; set; }

    internal StandardStamps? CreatedCustomStamp { get; set; }

    internal bool IsZoomModeChanging { get; set; }

    /// <summary>
    /// Specifies whether single page scroll view is initializing or not.
    /// </summary>
    internal bool IsSinglePageScrollViewInitializing { get; set; } = false;

    /// <summary>
    /// Specifies the toolbar options collection.
    /// </summary>
    public ToolbarCollection Toolbars { get; } = new ToolbarCollection();

    /// <summary>
    /// Gets or sets a value indicating whether the page navigation dialog should be displayed.
    /// </summary>
    public bool EnablePageNavigationDialog { get; set; } = true;

    /// <summary>
    /// Gets the annotation settings for all the annotation types in the  <see cref="SfPdfViewer"/> control.
    /// </summary>
    public AnnotationSettings AnnotationSettings { get; private set; } = new AnnotationSettings();

    #region Mobile specific properties

    /// <summary>
    /// Specifies the grid parent container of scroll indicator end.
    /// </summary>
    internal Microsoft.Maui.Controls.Grid? ScrollableIndicatorEnd { get; set; }

    /// <summary>
    /// Specifies the grid parent container of scroll indicator start.
    /// </summary>
    internal Microsoft.Maui.Controls.Grid? ScrollableIndicatorStart { get; set; }

    /// <summary>
    /// Specifies the top toolbar for mobile.
    /// </summary>
    internal TopToolbarView? TopToolbarMobile { get; set; }

    /// <summary>
    /// Specifies the bottom toolbar for mobile.
    /// </summary>
    internal BottomToolbarView? BottomToolbarViewMobile { get; set; }

    /// <summary>
    /// Specifies the scroll view to support bottom toolbar & navigation view friendly.
    /// </summary>
    internal ScrollableViewContainer? ScrollViewGridMobile { get; set; }

    /// <summary>
    /// Specifies the top toolbar view.
    /// </summary>
    internal Microsoft.Maui.Controls.Grid? TopToolbarGridViewMobile { get; set; }

    /// <summary>
    /// Specifies the bottom toolbar view.
    /// </summary>
    internal Microsoft.Maui.Controls.Grid? BottomToolbarGridViewMobile { get; set; }

    /// <summary>
    /// Specifies the layout view for overflow options.
    /// </summary>
    internal Microsoft.Maui.Controls.Border? MoreOptionToolbarLayoutViewMobile { get; set; }

    /// <summary>
    /// Specifies the layout view for overflow options.
    /// </summary>
    internal Microsoft.Maui.Controls.Border? StampMoreOptionLayoutViewDesktop { get; set; }

    /// <summary>
    /// Specifies the secondary toolbar for shape annotations.
    /// </summary>
    internal ShapeAnnotationsToolbarView? ShapeAnnotationsToolbarViewMobile { get; set; }

    /// <summary>
    /// Specifies the secondary toolbar for sticky note.
    /// </summary>
    internal StickyNoteIconsToolbarView? StickyNoteIconsViewMobile { get; set; }

    /// <summary>
    /// Specifies the secondary toolbar for free text.
    /// </summary>
    internal SecondaryAnnotationToolbarView? FreeTextEditToolbarViewMobile { get; set; }

    /// <summary>
    /// Specifies the secondary toolbar for ink.
    /// </summary>
    internal SecondaryAnnotationToolbarView? InkEditToolbarViewMobile { get; set; }

    /// <summary>
    /// Specifies the secondary toolbar for eraser.
    /// </summary>
    internal SecondaryAnnotationToolbarView? EraserEditToolbarViewMobile { get; set; }

    /// <summary>
    /// Specifies the secondary toolbar for line.
    /// </summary>
    internal SecondaryAnnotationToolbarView? LineEditToolbarViewMobile { get; set; }

    /// <summary>
    /// Specifies the secondary toolbar for arrow.
    /// </summary>
    internal SecondaryAnnotationToolbarView? ArrowEditToolbarViewMobile { get; set; }

    /// <summary>
    /// Specifies the secondary toolbar for rectangle.
    /// </summary>
    internal SecondaryAnnotationToolbarView? RectangleEditToolbarViewMobile { get; set; }

    /// <summary>
    /// Specifies the secondary toolbar for circle.
    /// </summary>
    internal SecondaryAnnotationToolbarView? CircleEditToolbarViewMobile { get; set; }
    
    /// <summary>
    /// Specifies the secondary toolbar for polygon.
    /// </summary>
    internal SecondaryAnnotationToolbarView? PolygonEditToolbarViewMobile { get; set; }
    
    /// <summary>
    /// Specifies the secondary toolbar for polyline.
    /// </summary>
    internal SecondaryAnnotationToolbarView? PolylineEditToolbarViewMobile { get; set; }

    /// <summary>
    /// Specifies the secondary toolbar for highlight.
    /// </summary>
    internal SecondaryAnnotationToolbarView? HighlightEditToolbarViewMobile { get; set; }

    /// <summary>
    /// Specifies the secondary toolbar for strike out.
    /// </summary>
    internal SecondaryAnnotationToolbarView? StrikeOutEditToolbarViewMobile { get; set; }

    /// <summary>
    /// Specifies the secondary toolbar for underline.
    /// </summary>
    internal SecondaryAnnotationToolbarView? UnderlineEditToolbarViewMobile { get; set; }

    /// <summary>
    /// Specifies the secondary toolbar for squiggly.
    /// </summary>
    internal SecondaryAnnotationToolbarView? SquigglyEditToolbarViewMobile { get; set; }

    /// <summary>
    /// Specifies the secondary toolbar for sticky note.
    /// </summary>
    internal SecondaryAnnotationToolbarView? StickyNoteEditToolbarViewMobile { get; set; }

    /// <summary>
    /// Specifies the secondary toolbar for stamp.
    /// </summary>
    internal SecondaryAnnotationToolbarView? StampEditToolbarViewMobile { get; set; }

    /// <summary>
    /// Specifies the secondary toolbar for text markup.
    /// </summary>
    internal TextMarkupToolbarView? TextMarkupToolbarViewMobile { get; set; }

    /// <summary>
    /// Specifies the "more" options toolbar.
    /// </summary>
    internal Toolbar? MoreOptionToolbarViewMobile { get; set; }

    /// <summary>
    /// Specifies the "Find and replace" options toolbar.
    /// </summary>
    internal MoreOptionToolbarLayout? MatchCaseToolbarLayoutMobile { get; set; }

    /// <summary>
    /// Specifies the stamp view dialog.
    /// </summary>
    internal StampViewDialog? StampViewDialogMobile { get; set; }

    /// <summary>
    /// Specifies the "custom stamp" dialog.
    /// </summary>
    internal CustomStampDialog? CustomStampViewDialog { get; set; }

    /// <summary>
    /// Specifies the "custom stamp" dialog for mobile.
    /// </summary>
    internal CustomStampDialogMobile? CustomStampViewDialogMobile { get; set; }

    /// <summary>
    /// Specifies the search tool bar.
    /// </summary>
    internal Toolbar? SearchToolbarViewMobile { get; set; }

    /// <summary>
    /// Specifies the slider tool bar.
    /// </summary>
    internal SliderToolbarView? SliderToolbarViewMobile { get; set; }

    /// <summary>
    /// Specifies the color tool bar.
    /// </summary>
    internal ColorToolbarView? ColorToolbarViewMobile { get; set; }

    /// <summary>
    /// Specifies the page count label view.
    /// </summary>
    internal PageCountLabelView PageCountLabelView { get; set; }

    /// <summary>
    /// Specifies the page settings tool bar.
    /// </summary>
    internal PageSettingsLayoutView? PageSettingsLayoutViewMobile { get; set; }

    /// <summary>
    /// Specifies the view mode tool bar.
    /// </summary>
    internal ZoomModeView? ZoomModeViewMobile { get; set; }

    /// <summary>
    /// Specifies the page layout mode view on a dialog.
    /// </summary>
    internal PageLayoutModeToolbar?
        PageSettingsLayoutMobile
    {
        get;
        set;
    }

    /// <summary>
    /// Specifies the zoom mode view on a dialog.
    /// </summary>
    internal ZoomToolbar?
        ZoomModeToolbarMobile
    {
        get; set;
    }

    #endregion

    #region Desktop specific properties
    /// <summary>
    /// Specifies the top toolbar view for desktop.
    /// </summary>
    internal Microsoft.Maui.Controls.Grid PrimaryToolbarGridViewDesktop { get; set; }

    /// <summary>
    /// Specifies the primary toolbar for desktop.
    /// </summary>
    internal PrimaryToolbarViewDesktop TopToolbarDesktop { get; set; }

    /// <summary>
    /// Specifies the top toolbar view for desktop.
    /// </summary>
    internal Microsoft.Maui.Controls.Grid SecondaryToolbarGridViewDesktop { get; set; }

    /// <summary>
    /// Specifies the top toolbar for desktop.
    /// </summary>
    internal AnnotationsToolbarViewDesktop AnnotationsToolbarViewDesktop { get; set; }

    /// <summary>
    /// Specifies the scroll view to support bottom toolbar & navigation view friendly.
    /// </summary>
    internal ScrollableViewContainer? ScrollViewGridDesktop { get; set; }

    /// <summary>
    /// Specifies the layout view for overflow options.
    /// </summary>
    internal Microsoft.Maui.Controls.Border? MoreOptionToolbarLayoutViewDesktop { get; set; }

    /// <summary>
    /// Specifies the secondary toolbar for shape annotations.
    /// </summary>
    internal AnnotationsToolbarViewDesktop? ShapeAnnotationsToolbarViewDesktop { get; set; }

    /// <summary>
    /// Specifies the secondary toolbar for free text.
    /// </summary>
    internal AnnotationsToolbarViewDesktop? FreeTextSecondaryAnnotationToolbarViewDesktop { get; set; }

    /// <summary>
    /// Specifies the secondary toolbar for ink.
    /// </summary>
    internal AnnotationsToolbarViewDesktop? InkSecondaryAnnotationToolbarViewDesktop { get; set; }

    /// <summary>
    /// Specifies the secondary toolbar for eraser.
    /// </summary>
    internal AnnotationsToolbarViewDesktop? EraserSecondaryAnnotationToolbarViewDesktop { get; set; }

    /// <summary>
    /// Specifies the secondary toolbar for line.
    /// </summary>
    internal AnnotationsToolbarViewDesktop? LineSecondaryAnnotationToolbarViewDesktop { get; set; }

    /// <summary>
    /// Specifies the secondary toolbar for arrow.
    /// </summary>
    internal AnnotationsToolbarViewDesktop? ArrowSecondaryAnnotationToolbarViewDesktop { get; set; }

    /// <summary>
    /// Specifies the secondary toolbar for rectangle.
    /// </summary>
    internal AnnotationsToolbarViewDesktop? RectangleSecondaryAnnotationToolbarViewDesktop { get; set; }

    /// <summary>
    /// Specifies the secondary toolbar for circle.
    /// </summary>
    internal AnnotationsToolbarViewDesktop? CircleSecondaryAnnotationToolbarViewDesktop { get; set; }

    /// <summary>
    /// Specifies the secondary toolbar for polygon.
    /// </summary>
    internal AnnotationsToolbarViewDesktop? PolygonSecondaryAnnotationToolbarViewDesktop { get; set; }

    /// <summary>
    /// Specifies the secondary toolbar for polyline.
    /// </summary>
    internal AnnotationsToolbarViewDesktop? PolylineSecondaryAnnotationToolbarViewDesktop { get; set; }

    /// <summary>
    /// Specifies the secondary toolbar for highlight.
    /// </summary>
    internal AnnotationsToolbarViewDesktop? HighlightAnnotationToolbarViewDesktop { get; set; }

    /// <summary>
    /// Specifies the secondary toolbar for stikeout.
    /// </summary>
    internal AnnotationsToolbarViewDesktop? StrikeOutAnnotationToolbarViewDesktop { get; set; }

    /// <summary>
    /// Specifies the secondary toolbar for underline.
    /// </summary>
    internal AnnotationsToolbarViewDesktop? UnderlineAnnotationToolbarViewDesktop { get; set; }

    /// <summary>
    /// Specifies the secondary toolbar for squiggly.
    /// </summary>
    internal AnnotationsToolbarViewDesktop? SquigglyAnnotationToolbarViewDesktop { get; set; }

    /// <summary>
    /// Specifies the secondary toolbar for sticky note.
    /// </summary>
    internal AnnotationsToolbarViewDesktop? StickyNoteSecondaryAnnotationToolbarViewDesktop { get; set; }

    /// <summary>
    /// Specifies the secondary toolbar for stamp.
    /// </summary>
    internal AnnotationsToolbarViewDesktop? StampAnnotationToolbarViewDesktop { get; set; }

    /// <summary>
    /// Specifies the secondary toolbar for text markup.
    /// </summary>
    internal AnnotationsToolbarViewDesktop? TextMarkupToolbarViewDesktop { get; set; }

    /// <summary>
    /// Specifies the "more" options toolbar for desktop.
    /// </summary>
    internal Toolbar? MoreOptionToolbarViewDesktop { get; set; }

    /// <summary>
    /// Specifies the standard stamp list view for desktop.
    /// </summary>
    internal StampListView? StandardStampListView { get; set; }

    /// <summary>
    /// Specifies the custom stamp list view for desktop.
    /// </summary>
    internal CustomStampListView? CustomStampListView { get; set; }

    /// <summary>
    /// Specifies the stamp view context menu.
    /// </summary>
    internal StampContextMenu? StampContextMenu { get; set; }

    /// <summary>
    /// Specifies the shape annotation list view for desktop.
    /// </summary>
    internal ShapeAnnotationListView? ShapeAnnotationListView { get; set; }

    /// <summary>
    /// Specifies the shape annotation list view layout for desktop.
    /// </summary>
    internal Microsoft.Maui.Controls.Border? ShapeAnnotationListViewLayout { get; set; }

    /// <summary>
    /// Specifies the search dialog
    /// </summary>
    internal SearchDialog? SearchDialog { get; set; }

    /// <summary>
    /// Specifies the color palette
    /// </summary>
    internal ColorPalette? ColorPalette { get; set; }
    
    /// <summary>
    /// Specifies the opacity palette
    /// </summary>
    internal OpacityPalette? OpacityPalette { get; set; }

    /// <summary>
    /// Specifies the color palette for freeText border and fill colors.
    /// </summary>
    internal FreeTextColorPalette? FreeTextColorPalette { get; set; }
    
    /// <summary>
    /// Specifies the thickness palette
    /// </summary>
    internal ThicknessPalette? ThicknessPalette { get; set; }

    /// <summary>
    /// Specifies the StrokeAndFill color palette
    /// </summary>
    internal StrokeAndFillColorPalette? StrokeAndFillColorPalette { get; set; }

    /// <summary>
    /// Specifies the file operation list view.
    /// </summary>
    internal FileOperationListView? FileOperationListView { get; set; }

    /// <summary>
    /// Specifies the view mode option view.
    /// </summary>
    internal ViewModeOptions? ViewModeOptionsDesktop { get; set; }

    /// <summary>
    /// Specifies the layout view for view mode options view.
    /// </summary>
    internal Microsoft.Maui.Controls.Border? ViewModeOptionsLayout { get; set; }

    /// <summary>
    /// Specifies the page sizes view view.
    /// </summary>
    internal PageSizeListView? PageSizeListView { get; set; }

    /// <summary>
    /// Specifies the layout view for page sizes view.
    /// </summary>
    internal Microsoft.Maui.Controls.Border? PageSizeListViewLayout { get; set; }

    /// <summary>
    /// Specifies the sticky notes icons view.
    /// </summary>
    internal Microsoft.Maui.Controls.Border? StickyNoteIconListViewLayout { get; set; }

    /// <summary>
    /// Specifies the sticky notes icons view.
    /// </summary>
    internal StickyNoteIconListView StickyNoteIconListView { get; set; }

    /// <summary>
    /// Specifies the text markup view.
    /// </summary>
    internal TextMarkupAnnotationListView TextMarkupAnnotationListView { get; set; }

    /// <summary>
    /// Specifies the layout view for text markup view.
    /// </summary>
    internal Microsoft.Maui.Controls.Border? TextMarkupListViewLayout { get; set; }

    /// <summary>
    /// Specifies the font size list view.
    /// </summary>
    internal FontSizeListView? FontSizeListView { get; set; }

    /// <summary>
    /// Specifies the layout view for font size list view.
    /// </summary>
    internal Microsoft.Maui.Controls.Border? FontSizeListViewLayout { get; set; }

    /// <summary>
    /// Specifies the sticky note dialog.
    /// </summary>
    internal StickyNoteDialog? StickyNoteDialog { get; set; }

    private FreeTextAnnotation freeText;

    #endregion

    #endregion

    #region Private Properties

    private Border? toast;

    private Label? toastText;

    internal SfToolbar? previousToolbar = null;

    private PrintService printService;

    private SignatureViewOverlay? signatureViewOverlay;
    #region Dialog

    private PasswordDialog? passwordDialog;

    private PageNavigationErrorDialog? messageDialog;

    private PageNavigationErrorDialog? pageNavigationErrorMessage;

    private HyperlinkDialog? hyperlinkDialog;

    private ListBoxFormFieldListDialog? listBoxFormFieldListDialog;

    private ComboBoxFormFieldListDialog? comboBoxFormFieldListDialog;

    private FreeTextDialog? freeTextDialog;

    #endregion

    /// <summary>
    /// Gets or sets a value indicating whether the dialog is created.
    /// </summary>
    internal bool IsDialogCreated { get; set; } = false;

    /// <summary>
    /// Gets or sets the backup annotations for cancel operation of annotations in the annotation list view.
    /// </summary>
    internal List<Annotation> BackupAnnotations { get; set; } = new List<Annotation>();

    /// <summary>
    /// Gets or sets secondary annotation toolbar view data.
    /// </summary>
    internal SecondaryAnnotationToolbarViewModel SecondaryAnnotationToolbarViewModel { get; set; } = new SecondaryAnnotationToolbarViewModel();

    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="SfPdfViewer" /> class.
    /// </summary>
    [RequiresUnreferencedCode("The SfPdfViewer Constructor is not trim compatible")]
    public SfPdfViewer()
    {
        InitializeComponent();
        this.previousDeviceOrientation = DeviceDisplay.MainDisplayInfo.Orientation;
        LicenseHelper.ValidateLicense(this, false, Syncfusion.Licensing.Platform.Maui);
        #region Set resource accessor assembly
        LocalizationResourceAccessor.InitializeDefaultResource("Syncfusion.Maui.PdfViewer.Resources.SfPdfViewer");
        #endregion
        this.AddTouchListener(this);
        if (this.ScrollViewGridDesktop != null)
            this.ScrollViewGridDesktop.SizeChanged += ScrollViewGridDesktop_SizeChanged;
        this.HandlerChanged += SfPdfViewer_HandlerChanged;
        this.annotationsLoader = new AnnotationsLoader();
    }

    private void ScrollViewGridDesktop_SizeChanged(object? sender, EventArgs e)
    {
        if(sender != null)
        {
            ScrollableViewContainer scrollViewGridDesktop = (ScrollableViewContainer)sender;

            if(this.SinglePageViewContainer != null)
            {
                this.SinglePageViewContainer.PdfViewerSizeAllocated(scrollViewGridDesktop.Width, scrollViewGridDesktop.Height);
            }
        }
    }

    private void SfPdfViewer_HandlerChanged(object? sender, EventArgs e)
    {
        if (this.Handler == null)
        {
            // Use the centralized dispatcher utility for consistent UI thread handling
            DispatcherUtils.Dispatch(this, CleanupResources);
        }
    }

    private void CleanupResources()
    {
        CleanupAnnotationsLoader();
        CleanupManagers();
        CleanupViews();
        CleanupScrollView();
        CleanupToolbars();
        CleanupMobileSpecificComponents();
        CleanupDesktopComponents();
        CleanupListViews();
        CleanupSignatureOverlay();
        CleanupStampAndOutlineComponents();
        CleanupChildrenAndVariables();
    }

    private void CleanupAnnotationsLoader()
    {
        if (this.annotationsLoader != null)
        {
            UnsubscribeAnnotationsLoaderEvents();
            this.annotationsLoader.Dispose();
            this.annotationsLoader = null;
            this.isAnnotationLoaderInitialized = false;
        }
    }

    private void UnsubscribeAnnotationsLoaderEvents()
    {
        if (this.annotationsLoader != null)
        {
            this.annotationsLoader.PanModeChangeRequested -= AnnotationsLoader_PanModeChangeRequested;
            this.annotationsLoader.AnnotationSelected -= AnnotationsLoader_AnnotationSelected;
            this.annotationsLoader.AnnotationAdded -= AnnotationsLoader_AnnotationAdded;
            this.annotationsLoader.AnnotationPropertyChanged -= AnnotationsLoader_AnnotationPropertyChanged;
            this.annotationsLoader.FormFieldPropertyChanged -= AnnotationsLoader_FormFieldPropertyChanged;
            this.annotationsLoader.InkErased -= AnnotationsLoader_InkErased;
            this.annotationsLoader.AnnotationPropertyChanging -= AnnotationsLoader_AnnotationPropertyChanging;
            this.annotationsLoader.FormFieldFocusChanged -= AnnotationsLoader_FormFieldFocusChanged;
            this.annotationsLoader.AnnotationDeselected -= AnnotationsLoader_AnnotationDeselected;
            this.annotationsLoader.PageTapped -= AnnotationsLoader_PageTapped;
            this.annotationsLoader.PageTappedToAddSignature -= AnnotationsLoader_PageTappedToAddSignature;
            this.annotationsLoader.InkSessionEnded -= AnnotationsLoader_InkSessionEnded;
            
            if (this.m_documentManager != null)
            {
                this.annotationsLoader.LinkTapped -= AnnotationsLoader_LinkTapped;
                this.annotationsLoader.FormFieldTapped -= AnnotationsLoader_FormFieldTapped;
                this.annotationsLoader.StickyNoteDoubleTapped -= AnnotationsLoader_StickyNoteDoubleTapped;
                this.annotationsLoader.StickyNoteSelected -= AnnotationsLoader_StickyNoteSelected;
                this.annotationsLoader.StickyNotePointerEntered -= AnnotationsLoader_StickyNotePointerEntered;
                this.annotationsLoader.StickyNotePointerExited -= AnnotationsLoader_StickyNotePointerExited;
                this.annotationsLoader.AnnotationContainerTapped -= AnnotationsLoader_AnnotationContainerTapped;
            }
        }
    }

    private void CleanupManagers()
    {
        this.m_viewportManager = null;
        this.m_documentManager?.Dispose();
        this.m_documentManager = null;

        if (this.m_textInfoManager != null)
        {
            this.m_textInfoManager.Unload();
            this.m_textInfoManager = null;
        }

        this.m_keyboardGestureManager = null;
    }

    private void CleanupViews()
    {
        // Dispose child view
        DocumentView?.Dispose();
        DocumentView = null;

        this.SinglePageViewContainer?.Dispose();
        this.SinglePageViewContainer = null;

        // Remove the loading indicator
        if (LoadingIndicator != null)
        {
            this.Children.Remove(LoadingIndicator);
            LoadingIndicator = null;
        }
    }

    private void CleanupScrollView()
    {
        if (this.ScrollView != null)
        {
            // Unsubscribe from all scroll view events
            this.ScrollView.Loaded -= OnScrollViewLoaded;
            this.ScrollView.SizeChanged -= OnScrollViewSizeChanged;
            if (this.ScrollView.PresentedContent != null)
            {
                this.ScrollView.PresentedContent.Tapped -= OnScrollViewTapped;
            }
            this.ScrollView.ZoomChangingCompleted -= OnZoomChangingCompleted;
            this.ScrollView.PropertyChanged -= OnScrollViewPropertyChanged;
            if(this.ScrollView.m_panZoomListener != null)
                this.ScrollView.m_panZoomListener.OnTouch -= M_panZoomListener_OnTouch;
            this.ScrollView?.Unload();
            this.ScrollView?.Dispose();
        }
    }

    private void CleanupMobileSpecificComponents()
    {
#if !WINDOWS
        // Clean up mobile-specific components
        DisposeMobileSpecificComponents();
#endif
    }

    private void CleanupToolbars()
    {
        DisposeMobileToolbars();
        DisposeDesktopToolbars();
        CleanupToolbarGrids();
        ResetMobileToolbarVariables();
        
        // Clear toolbar collection
        if (this.Toolbars != null)
        {
            for (int i = 0; i < this.Toolbars.Count; i++)
            {
                this.Toolbars[i] = null;
            }
        }
    }

    private void DisposeMobileToolbars()
    {
        // Dispose mobile toolbars
        this.TopToolbarMobile?.DisposeItem();
        this.BottomToolbarViewMobile?.DisposeItem();
        this.HighlightEditToolbarViewMobile?.DisposeItem();
        this.UnderlineEditToolbarViewMobile?.DisposeItem();
        this.StrikeOutEditToolbarViewMobile?.DisposeItem();
        this.SquigglyEditToolbarViewMobile?.DisposeItem();
        this.ShapeAnnotationsToolbarViewMobile?.DisposeItem();
        this.StickyNoteIconsViewMobile?.DisposeItem();
        this.TextMarkupToolbarViewMobile?.DisposeItem();
        this.LineEditToolbarViewMobile?.DisposeItem();
        this.ArrowEditToolbarViewMobile?.DisposeItem();
        this.RectangleEditToolbarViewMobile?.DisposeItem();
        this.CircleEditToolbarViewMobile?.DisposeItem();
        this.PolygonEditToolbarViewMobile?.DisposeItem();
        this.PolylineEditToolbarViewMobile?.DisposeItem();
        this.FreeTextEditToolbarViewMobile?.DisposeItem();
        this.InkEditToolbarViewMobile?.DisposeItem();
        this.EraserEditToolbarViewMobile?.DisposeItem();
        this.StickyNoteEditToolbarViewMobile?.DisposeItem();
        this.StampViewDialogMobile?.DisposeItem();
        this.StampEditToolbarViewMobile?.DisposeItem();
    }
    #endregion
}
