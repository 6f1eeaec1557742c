using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Microsoft.Maui.Controls.Shapes;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.ListView;
using Syncfusion.Maui.ListView.Helpers;
using Syncfusion.Maui.TabView;
using Syncfusion.Maui.Themes;
using Syncfusion.Pdf.Interactive;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// OutlineView is a view class for the Outline.
    /// </summary>
    internal class OutlineView : SfView, IThemeElement
    {
        /// <summary>
        /// Tracks the currently selected custom bookmark index.
        /// </summary>
        private int selectedCutomBookmarkIndex = -1;

        #region Local Properties

        /// <summary>
        /// Current List of Outline Elements.
        /// </summary>
        private ObservableCollection<BookmarkPaneBindingContext>? currentListElements;

        /// <summary>
        /// Current list of Custom Bookmarks.
        /// </summary>
        private ObservableCollection<CustomBookmarkBindingContext>? currentCustomBookmarBindingList;
        /// <summary>
        /// The collection given by AssignCustomBookmarkCollection. selectedCutomBookmarkIndex is
        /// taken from this collection but is also used on the binding list, so both must keep the
        /// same order.
        /// </summary>
        private ObservableCollection<Bookmark>? customBookmarksElements;

        /// <summary>
        /// Overlay Container Object.
        /// </summary>
        private Grid? overlayContainer;

        /// <summary>
        /// Container to Show sfListView.
        /// </summary>
        private Grid? outlineContainer;

        /// <summary>
        /// TabView container.
        /// </summary>
        private Grid? tabViewContainer;

        /// <summary>
        /// Label to display no bookmarks.
        /// </summary>
        private Label? noBookmarksLabel;

        /// <summary>
        /// Label to display no custom bookmarks.
        /// </summary>
        private Label? noCustomBookmarksLabel;

        /// <summary>
        /// Outline List view.
        /// </summary>
        private SfListView? listView;

        /// <summary>
        /// Custom bookmark list view.
        /// </summary>
        private SfListView? customBookmarkListView;

        /// <summary>
        /// TabView.
        /// </summary>
        private SfTabView? tabView;

        /// <summary>
        /// TabView items Items.
        /// </summary>
        private TabItemCollection? tabItems;

        /// <summary>
        /// Custom Bookmark Button.
        /// </summary>
        private Button? addCustomBookmarkButton;

        /// <summary>
        /// Custom Bookmark Menu.
        /// </summary>
        private Border? editMenu;

        /// <summary>
        /// Current Rename Text Box.
        /// </summary>
        private CustomBookmarkEditEntry? currentRenameEntry;

        /// <summary>
        /// Converter that rotates icons based on the flow direction.
        /// </summary>
        private FlowDirectionToRotationConverter? flowDirectionToRotationConverter;

        /// <summary>
        /// Converter that provides the expand or collapse icon of an outline element.
        /// </summary>
        private OutlineElementExpandIconConverter? outlineElementExpandIconConverter;

        /// <summary>
        /// Converter that provides the margin of an outline element.
        /// </summary>
        private OutlineElementMarginConverter? outlineElementMarginConverter;

        /// <summary>
        /// Converter that provides the padding of an outline element.
        /// </summary>
        private OutlineElementPaddingConverter? outlineElementPaddingConverter;

        /// <summary>
        /// Converter that holds the enabled state of the add bookmark button.
        /// </summary>
        private OutlineElementCustomBookmarkIconConverter? outlineElementCustomBookmarkIconConverter;

        /// <summary>
        /// Visual container of the custom bookmark list view.
        /// </summary>
        private VisualContainer? customBookmarkListViewVisualContainer;

        /// <summary>
        /// Disabled state visual of the add bookmark button.
        /// </summary>
        private Border? floatingButtonDisableState;

        /// <summary>
        /// Style applied to the outline list view items.
        /// </summary>
        private Style? listViewItemStyle;

        /// <summary>
        /// List view of the edit menu options.
        /// </summary>
        private SfListView? editListItem;

        /// <summary>
        /// Current Page Number.
        /// </summary>
        private int currentPageNumber { get; set; }

        /// <summary>
        /// Represents the vertical scroll position of a custom bookmark list view.
        /// </summary>
        private int customBookmarkListViewScrollY { get; set; }

        #endregion

        #region Binding Properties

        /// <summary>
        /// Gets or sets the hover background color of the outline list items.
        /// </summary>
        internal Color OutlineHoverColor
        {
            // The controls read these wrapped values when they are built; a value that changes
            // afterwards does not restyle a control that was already built.
            get { return (Color)GetValue(OutlineHoverColorProperty); }
            set { SetValue(OutlineHoverColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font Size of the outline title in the bookmarks panel..
        /// </summary>
        internal double OutlineTitleLabelFontSize
        {
            get { return (double)GetValue(OutlineTitleLabelFontSizeProperty); }
            set { SetValue(OutlineTitleLabelFontSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font color of the outline title in the bookmarks panel.
        /// </summary>
        internal Color OutlineTitleLabelTextColor
        {
            get { return (Color)GetValue(OutlineTitleLabelTextColorProperty); }
            set { SetValue(OutlineTitleLabelTextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the color of the tab view container in the bookmarks panel.
        /// </summary>
        internal Color OutlineTabViewContainerBackground
        {
            get { return (Color)GetValue(OutlineTabViewContainerBackgroundProperty); }
            set { SetValue(OutlineTabViewContainerBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background color of the outline container in the bookmarks panel.
        /// </summary>
        internal Color OutlineContainerBackgroundColor
        {
            get { return (Color)GetValue(OutlineContainerBackgroundColorProperty); }
            set { SetValue(OutlineContainerBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background color of the outline separator in the bookmarks panel.
        /// </summary>
        internal Color OutlineSeparatorBackgroundColor
        {
            get { return (Color)GetValue(OutlineSeparatorBackgroundColorProperty); }
            set { SetValue(OutlineSeparatorBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font Size of the outline title in the bookmarks panel.
        /// </summary>
        internal double OutlineTitleFontSize
        {
            get { return (double)GetValue(OutlineTitleFontSizeProperty); }
            set { SetValue(OutlineTitleFontSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font Size of the outline title text color in the bookmarks panel.
        /// </summary>
        internal Color OutlineTitleTextColor
        {
            get { return (Color)GetValue(OutlineTitleTextColorProperty); }
            set { SetValue(OutlineTitleTextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font size of the outline expander in the bookmarks panel.
        /// </summary>
        internal double OutlineExpanderFontSize
        {
            get { return (double)GetValue(OutlineExpanderFontSizeProperty); }
            set { SetValue(OutlineExpanderFontSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font color of the outline expander in the bookmarks panel.
        /// </summary>
        internal Color OutlineExpanderIconForegroundColor
        {
            get { return (Color)GetValue(OutlineExpanderIconForegroundColorProperty); }
            set { SetValue(OutlineExpanderIconForegroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the hover font color of the outline expander in the bookmarks panel.
        /// </summary>
        internal Color OutlineExpanderHoverIconForegroundColor
        {
            get { return (Color)GetValue(OutlineExpanderHoverIconForegroundColorProperty); }
            set { SetValue(OutlineExpanderHoverIconForegroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the pressed font color of the outline expander in the bookmarks panel.
        /// </summary>
        internal Color OutlineExpanderPressedIconForegroundColor
        {
            get { return (Color)GetValue(OutlineExpanderPressedIconForegroundColorProperty); }
            set { SetValue(OutlineExpanderPressedIconForegroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the corner radius of the outline expander in the bookmarks panel.
        /// </summary>
        internal double OutlineExpanderCornerRadius
        {
            get { return (double)GetValue(OutlineExpanderCornerRadiusProperty); }
            set { SetValue(OutlineExpanderCornerRadiusProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background color of the outline expander in the bookmarks panel.
        /// </summary>
        internal Color OutlineExpanderBackgroundColor
        {
            get { return (Color)GetValue(OutlineExpanderBackgroundColorProperty); }
            set { SetValue(OutlineExpanderBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the hover background color of the outline expander in the bookmarks panel.
        /// </summary>
        internal Color OutlineExpanderHoverBackgroundColor
        {
            get { return (Color)GetValue(OutlineExpanderHoverBackgroundColorProperty); }
            set { SetValue(OutlineExpanderHoverBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the pressed background color of the outline expander in the bookmarks panel.
        /// </summary>
        internal Color OutlineExpanderPressedBackgroundColor
        {
            get { return (Color)GetValue(OutlineExpanderPressedBackgroundColorProperty); }
            set { SetValue(OutlineExpanderPressedBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the icon border color of the outline expander in the bookmarks panel.
        /// </summary>
        internal Color OutlineExpanderIconBorderColor
        {
            get { return (Color)GetValue(OutlineExpanderIconBorderColorProperty); }
            set { SetValue(OutlineExpanderIconBorderColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the hover icon border color of the outline expander in the bookmarks panel.
        /// </summary>
        internal Color OutlineExpanderHoverIconBorderColor
        {
            get { return (Color)GetValue(OutlineExpanderHoverIconBorderColorProperty); }
            set { SetValue(OutlineExpanderHoverIconBorderColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the pressed icon border color of the outline expander in the bookmarks panel.
        /// </summary>
        internal Color OutlineExpanderPressedIconBorderColor
        {
            get { return (Color)GetValue(OutlineExpanderPressedIconBorderColorProperty); }
            set { SetValue(OutlineExpanderPressedIconBorderColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the icon border thickness of the outline expander in the bookmarks panel.
        /// </summary>
        internal double OutlineExpanderIconBorderThickness
        {
            get { return (double)GetValue(OutlineExpanderIconBorderThicknessProperty); }
            set { SetValue(OutlineExpanderIconBorderThicknessProperty, value); }
        }

        /// <summary>
        /// Gets or sets the hover icon border thickness of the outline expander in the bookmarks panel.
        /// </summary>
        internal double OutlineExpanderHoverIconBorderThickness
        {
            get { return (double)GetValue(OutlineExpanderHoverIconBorderThicknessProperty); }
            set { SetValue(OutlineExpanderHoverIconBorderThicknessProperty, value); }
        }

        /// <summary>
        /// Gets or sets the pressed icon border thickness of the outline expander in the bookmarks panel.
        /// </summary>
        internal double OutlineExpanderPressedIconBorderThickness
        {
            get { return (double)GetValue(OutlineExpanderPressedIconBorderThicknessProperty); }
            set { SetValue(OutlineExpanderPressedIconBorderThicknessProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background color of the outline close button in the bookmarks panel.
        /// </summary>
        internal Color OutlineCloseButtonBackgroundColor
        {
            get { return (Color)GetValue(OutlineCloseButtonBackgroundColorProperty); }
            set { SetValue(OutlineCloseButtonBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the hover background color of the outline close button in the bookmarks panel.
        /// </summary>
        internal Color OutlineCloseButtonHoverBackgroundColor
        {
            get { return (Color)GetValue(OutlineCloseButtonHoverBackgroundColorProperty); }
            set { SetValue(OutlineCloseButtonHoverBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the pressed background color of the outline close button in the bookmarks panel.
        /// </summary>
        internal Color OutlineCloseButtonPressedBackgroundColor
        {
            get { return (Color)GetValue(OutlineCloseButtonPressedBackgroundColorProperty); }
            set { SetValue(OutlineCloseButtonPressedBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font size of the outline close button in the bookmarks panel.
        /// </summary>
        internal double OutlineCloseButtonFontSize
        {
            get { return (double)GetValue(OutlineCloseButtonFontSizeProperty); }
            set { SetValue(OutlineCloseButtonFontSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the icon border color of the outline close button in the bookmarks panel.
        /// </summary>
        internal Color OutlineCloseButtonIconBorderColor
        {
            get { return (Color)GetValue(OutlineCloseButtonIconBorderColorProperty); }
            set { SetValue(OutlineCloseButtonIconBorderColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the hover icon border color of the outline close button in the bookmarks panel.
        /// </summary>
        internal Color OutlineCloseButtonHoverIconBorderColor
        {
            get { return (Color)GetValue(OutlineCloseButtonHoverIconBorderColorProperty); }
            set { SetValue(OutlineCloseButtonHoverIconBorderColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the pressed icon border color of the outline close button in the bookmarks panel.
        /// </summary>
        internal Color OutlineCloseButtonPressedIconBorderColor
        {
            get { return (Color)GetValue(OutlineCloseButtonPressedIconBorderColorProperty); }
            set { SetValue(OutlineCloseButtonPressedIconBorderColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the icon border thickness of, the outline close button in the bookmarks panel.
        /// </summary>
        internal double OutlineCloseButtonIconBorderThickness
        {
            get { return (double)GetValue(OutlineCloseButtonIconBorderThicknessProperty); }
            set { SetValue(OutlineCloseButtonIconBorderThicknessProperty, value); }
        }

        /// <summary>
        /// Gets or sets the hover icon border thickness of the outline close button in the bookmarks panel.
        /// </summary>
        internal double OutlineCloseButtonHoverIconBorderThickness
        {
            get { return (double)GetValue(OutlineCloseButtonHoverIconBorderThicknessProperty); }
            set { SetValue(OutlineCloseButtonHoverIconBorderThicknessProperty, value); }
        }

        /// <summary>
        /// Gets or sets the pressed icon border thickness of the outline close button in the bookmarks panel.
        /// </summary>
        internal double OutlineCloseButtonPressedIconBorderThickness
        {
            get { return (double)GetValue(OutlineCloseButtonPressedIconBorderThicknessProperty); }
            set { SetValue(OutlineCloseButtonPressedIconBorderThicknessProperty, value); }
        }

        /// <summary>
        /// Gets or sets the icon font color of the outline close button in the bookmarks panel.
        /// </summary>
        internal Color OutlineCloseButtonIconForegroundColor
        {
            get { return (Color)GetValue(OutlineCloseButtonIconForegroundColorProperty); }
            set { SetValue(OutlineCloseButtonIconForegroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the hover icon font color of the outline close button in the bookmarks panel.
        /// </summary>
        internal Color OutlineCloseButtonHoverIconForegroundColor
        {
            get { return (Color)GetValue(OutlineCloseButtonHoverIconForegroundColorProperty); }
            set { SetValue(OutlineCloseButtonHoverIconForegroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the pressed icon font color of the outline close button in the bookmarks panel.
        /// </summary>
        internal Color OutlineCloseButtonPressedIconForegroundColor
        {
            get { return (Color)GetValue(OutlineCloseButtonPressedIconForegroundColorProperty); }
            set { SetValue(OutlineCloseButtonPressedIconForegroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the font color of the more icon in the bookmark panel.
        /// </summary>
        internal Color BookmarkMoreIconNormalForegroundColor
        {
            get { return (Color)GetValue(BookmarkMoreIconNormalForegroundColorProperty); }
            set { SetValue(BookmarkMoreIconNormalForegroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the hover font color of the more icon in the bookmark panel.
        /// </summary>
        internal Color BookmarkMoreIconHoverForegroundColor
        {
            get { return (Color)GetValue(BookmarkMoreIconHoverForegroundColorProperty); }
            set { SetValue(BookmarkMoreIconHoverForegroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the pressed font color of the more icon in the bookmark panel.
        /// </summary>
        internal Color BookmarkMoreIconPressedForegroundColor
        {
            get { return (Color)GetValue(BookmarkMoreIconPressedForegroundColorProperty); }
            set { SetValue(BookmarkMoreIconPressedForegroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background color of the more icon in the bookmark panel.
        /// </summary>
        internal Color BookmarkMoreIconNormalBackgroundColor
        {
            get { return (Color)GetValue(BookmarkMoreIconNormalBackgroundColorProperty); }
            set { SetValue(BookmarkMoreIconNormalBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the hover background color of the more icon in the bookmark panel.
        /// </summary>
        internal Color BookmarkMoreIconHoverBackgroundColor
        {
            get { return (Color)GetValue(BookmarkMoreIconHoverBackgroundColorProperty); }
            set { SetValue(BookmarkMoreIconHoverBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the pressed background color of the more icon in the bookmark panel.
        /// </summary>
        internal Color BookmarkMoreIconPressedBackgroundColor
        {
            get { return (Color)GetValue(BookmarkMoreIconPressedBackgroundColorProperty); }
            set { SetValue(BookmarkMoreIconPressedBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background color of the menu item in the bookmark panel.
        /// </summary>
        internal Color BookmarkEditMenuItemBackgroundColor
        {
            get { return (Color)GetValue(BookmarkEditMenuItemBackgroundColorProperty); }
            set { SetValue(BookmarkEditMenuItemBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the icon color of the menu item in the bookmark panel.
        /// </summary>
        internal Color BookmarkEditMenuItemIconColor
        {
            get { return (Color)GetValue(BookmarkEditMenuItemIconColorProperty); }
            set { SetValue(BookmarkEditMenuItemIconColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background color of the menu item in the outline view.
        /// </summary>
        internal Color OutlineEditMenuItemHoverBackgroundColor
        {
            get { return (Color)GetValue(OutlineEditMenuItemHoverBackgroundColorProperty); }
            set { SetValue(OutlineEditMenuItemHoverBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text color of the label in the bookmarks popup when there are no bookmarks available.
        /// </summary>
        internal Color OutlineNoBookMarkTextColor
        {
            get { return (Color)GetValue(OutlineNoBookMarkTextColorProperty); }
            set { SetValue(OutlineNoBookMarkTextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background color of the 'Add bookmark' button in the bookmark panel.
        /// </summary>
        internal Color BookmarkButtonBackgroundColor
        {
            get { return (Color)GetValue(BookmarkButtonBackgroundColorProperty); }
            set { SetValue(BookmarkButtonBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the foreground color of the 'Add bookmark' button in the bookmark panel.
        /// </summary>
        internal Color BookmarkButtonForegroundColor
        {
            get { return (Color)GetValue(BookmarkButtonForegroundColorProperty); }
            set { SetValue(BookmarkButtonForegroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background color of the disabled container for the 'Add bookmark' button in the bookmark panel.
        /// </summary>
        internal Color BookmarkButtonDisableBackgroundColor
        {
            get { return (Color)GetValue(BookmarkButtonDisableBackgroundColorProperty); }
            set { SetValue(BookmarkButtonDisableBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the icon color on the disabled container for the 'Add bookmark' button in the bookmark panel.
        /// </summary>
        internal Color BookmarkButtonDisableForegroundColor
        {
            get { return (Color)GetValue(BookmarkButtonDisableForegroundColorProperty); }
            set { SetValue(BookmarkButtonDisableForegroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text color of the popup item in the bookmarks panel.
        /// </summary>
        internal Color BookmarkEditMenuItemTextColor
        {
            get { return (Color)GetValue(BookmarkEditMenuItemTextColorProperty); }
            set { SetValue(BookmarkEditMenuItemTextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text color of the label in the Outline pane when there are no headers available.
        /// </summary>
        internal Color OutlineNoOutlineNormalTextColor
        {
            get { return (Color)GetValue(OutlineNoOutLineNormalTextColorProperty); }
            set { SetValue(OutlineNoOutLineNormalTextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background color of the Close button inside the edit options in the bookmark panel.
        /// </summary>
        internal Color BookmarkRenameCloseIconNormalBackgroundColor
        {
            get { return (Color)GetValue(BookmarkRenameCloseIconNormalBackgroundColorProperty); }
            set { SetValue(BookmarkRenameCloseIconNormalBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the hover background color of the Close button inside the edit options in the bookmark panel.
        /// </summary>
        internal Color BookmarkRenameCloseIconHoverBackgroundColor
        {
            get { return (Color)GetValue(BookmarkRenameCloseIconHoverBackgroundColorProperty); }
            set { SetValue(BookmarkRenameCloseIconHoverBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the pressed background color of the Close button inside the edit options in the bookmark panel.
        /// </summary>
        internal Color BookmarkRenameCloseIconPressedBackgroundColor
        {
            get { return (Color)GetValue(BookmarkRenameCloseIconPressedBackgroundColorProperty); }
            set { SetValue(BookmarkRenameCloseIconPressedBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the icon color of the Close button inside the edit options in the bookmark panel.
        /// </summary>
        internal Color BookmarkRenameCloseIconNormalForegroundColor
        {
            get { return (Color)GetValue(BookmarkRenameCloseIconNormalForegroundColorProperty); }
            set { SetValue(BookmarkRenameCloseIconNormalForegroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the hover icon color of the Close button inside the edit options in the bookmark panel.
        /// </summary>
        internal Color BookmarkRenameCloseIconHoverForegroundColor
        {
            get { return (Color)GetValue(BookmarkRenameCloseIconHoverForegroundColorProperty); }
            set { SetValue(BookmarkRenameCloseIconHoverForegroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the pressed icon color of the Close button inside the edit options in the bookmark panel.
        /// </summary>
        internal Color BookmarkRenameCloseIconPressedForegroundColor
        {
            get { return (Color)GetValue(BookmarkRenameCloseIconPressedForegroundColorProperty); }
            set { SetValue(BookmarkRenameCloseIconPressedForegroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the stroke color of the rename text box; each custom bookmark row reads it
        /// when the row is built.
        /// </summary>
        internal Color BookmarkTextInputFocusedStrokeColor
        {
            get { return (Color)GetValue(BookmarkTextInputFocusedStrokeColorProperty); }
            set { SetValue(BookmarkTextInputFocusedStrokeColorProperty, value); }
        }

        #endregion

        #region Outline

        /// <summary>
        /// List View item selected event.
        /// </summary>
        internal event EventHandler<EventArgs>? OutlineListViewItemTapped;

        #endregion

        #region Custom Bookmark Events

        /// <summary>
        /// Event raised when a custom bookmark list view tapped.
        /// </summary>
        internal event EventHandler<EventArgs>? CustomBookmarkItemTapped;

        /// <summary>
        /// Event raised when a add custom bookmark button is pressed.
        /// </summary>
        internal event EventHandler<EventArgs>? AddCustomBookmarkPressed;

        /// <summary>
        /// Event raised when a custom bookmark is removed inside the outline view.
        /// </summary>
        internal event EventHandler<OutlineEventArgs>? CustomBookmarkRemoved;

        #endregion

        #region Fields

        /// <summary>
        /// The more options button of the currently selected custom bookmark.
        /// </summary>
        private MaterialIconButton? selectedMoreMenu = null;

        /// <summary>
        /// The fallback is used when the resource lookup gives null; the text becomes the tooltip
        /// of the add button.
        /// </summary>
        private string customBookmarkText = SfPdfViewerResources.GetLocalizedString("AddBookmark") ?? "Add bookmark";

        #endregion

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="OutlineView"/> class.
        /// </summary>
        internal OutlineView()
        {
            // Theme resources are set up first so the bindable properties hold their theme values
            // when InitializeComponent copies them into new controls.
            ApplyDynamicStyles();
            this.flowDirectionToRotationConverter = new FlowDirectionToRotationConverter();
            this.outlineElementExpandIconConverter = new OutlineElementExpandIconConverter();
            this.outlineElementMarginConverter = new OutlineElementMarginConverter();
            this.outlineElementPaddingConverter = new OutlineElementPaddingConverter();
            // The add button and its disabled twin use this instance as the source of their
            // visibility, so it must exist before InitializeComponent runs.
            this.outlineElementCustomBookmarkIconConverter = new OutlineElementCustomBookmarkIconConverter();
            this.InitializeComponent();
        }
        #endregion
        #region Initialization methods

        /// <summary>
        /// Method to initialize this <see cref="OutlineView"/> class.
        /// </summary>
        private void InitializeComponent()
        {
            this.PropertyChanged += this.OutlineView_PropertyChanged;
            this.overlayContainer = this.CreateOverlayContainer();
            this.listView = this.CreateOutlineListView();
            this.customBookmarkListView = this.CreateCustomBookmarkListView();
            this.tabViewContainer = this.CreateTabViewContainer(this.listView, this.customBookmarkListView);
            this.addCustomBookmarkButton = this.CreateCustomBookmarkButton();
            this.outlineContainer = this.CreateListViewContainer(this.tabViewContainer);
            var editMenuTapGesture = new TapGestureRecognizer();
            editMenuTapGesture.Tapped += TapGestureRecognizer_Tapped;
            this.outlineContainer.GestureRecognizers.Add(editMenuTapGesture);
            this.editMenu = this.CreateEditMenu();
            this.floatingButtonDisableState = this.CreateFloatingButtonDisableState();
            if (DeviceInfo.Current.Idiom == DeviceIdiom.Desktop || DeviceInfo.Current.Idiom == DeviceIdiom.Tablet)
            {
                Grid.SetColumn(this.outlineContainer, 1);
                this.overlayContainer.Children.Add(this.outlineContainer);
                this.Children.Add(this.overlayContainer);
            }
            else
                this.Children.Add(this.outlineContainer);
            if (this.floatingButtonDisableState != null)
                this.Children.Add(this.floatingButtonDisableState);
            if (this.addCustomBookmarkButton != null)
                this.Children.Add(this.addCustomBookmarkButton);
        }

        /// <summary>
        /// Creates a disabled state visual for the bookmark floating action button.
        /// </summary>
        /// <returns>A <see cref="Border"/> containing the disabled button's icon and styling.</returns>
        private Border CreateFloatingButtonDisableState()
        {
            // A new converter per call; through it this border shows exactly when the add button
            // is hidden.
            var inverseBooleanConverter = new InverseBooleanConverter();
            // Same 56 by 56 size and end alignment as the add button, and OnSizeAllocated gives
            // both the same margin, so this border takes the button's place.
            var button = new Border
            {
                BackgroundColor = this.BookmarkButtonDisableBackgroundColor,
                HeightRequest = 56,
                WidthRequest = 56,
                HorizontalOptions = LayoutOptions.End,
                Stroke = Colors.Transparent,
                Content = new Label
                {
                    Text = "\uE729",
                    FontFamily = "MauiMaterialAssets",
                    FontSize = 24,
                    TextColor = this.BookmarkButtonDisableForegroundColor,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                },
                StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle
                {
                    CornerRadius = 16
                }
            };
            // Bound to the inverse of IsEnabled, so exactly one of this border and the add button
            // is visible at a time.
            button.SetBinding(IsVisibleProperty, BindingHelper.CreateBinding<OutlineElementCustomBookmarkIconConverter, bool>("IsEnabled", outlineElementCustomBookmarkIconConverter => outlineElementCustomBookmarkIconConverter.IsEnabled, converter: inverseBooleanConverter, source: this.outlineElementCustomBookmarkIconConverter));
            return button;
        }

        /// <summary>
        /// Event triggered when the user taps the screen when the edit menu is open.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">Provides data for the tapped event.</param>
        private void TapGestureRecognizer_Tapped(object? sender, TappedEventArgs e)
        {
            // Any tap on the panel closes the edit menu first, whether or not it is open.
            RemoveEditMenu();
            if (this.selectedMoreMenu != null)
            {
                // The more button was given the pressed color when its menu opened; restore it and
                // forget it.
                this.selectedMoreMenu.NormalBackgroundColor = this.BookmarkMoreIconNormalBackgroundColor;
                this.selectedMoreMenu = null;
            }
            // currentRenameEntry is set only when an entry loses focus. The text is committed only
            // while the row is still in edit mode, and it goes to the bookmark at
            // selectedCutomBookmarkIndex.
            if (this.currentRenameEntry != null && this.currentRenameEntry.BindingContext is CustomBookmarkBindingContext { IsAllowEdit: true })
            {
                this.UpdateRenameText(this.currentRenameEntry.Text);
            }
        }

        /// <summary>
        /// Creates the edit menu UI used for editing bookmark, including list view and styling.
        /// </summary>
        /// <returns>A <see cref="Border"/> element containing the edit menu list view.</returns>
        private Border CreateEditMenu()
        {
            // EditOption_Clicked places the menu using this width and height, so changing them
            // moves the menu too.
            var border = new Border
            {
                WidthRequest = 133,
                HeightRequest = 96,
                Stroke = Colors.Transparent,
                BackgroundColor = this.BookmarkEditMenuItemBackgroundColor
            };
            // EditListItem_ItemTapped matches these items by localized name, so the keys here and
            // there must be the same.
            var items = new ObservableCollection<ContextMenuItem>
            {
                new ContextMenuItem(SfPdfViewerResources.GetLocalizedString("Rename"),"\uE756"),
                new ContextMenuItem(SfPdfViewerResources.GetLocalizedString("Delete"),"\uE70F")
            };
            border.StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle { CornerRadius = 5 };
            border.Shadow = new Shadow
            {
                Brush = new SolidColorBrush(Color.FromArgb("#000000")),
                Offset = new Point(1, 3),
                Radius = 5,
                Opacity = 0.3f,
            };

            // Kept in a field so DisposeItem can unhook ItemTapped and drop the template.
            editListItem = new SfListView()
            {
                AutoFitMode = AutoFitMode.Height,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                SelectionBackground = Colors.Transparent,
                ItemsSource = items
            };
            editListItem.ItemTapped += EditListItem_ItemTapped;
            // The template runs once per row, so every row gets its own labels and its own style.
            editListItem.ItemTemplate = new DataTemplate(() =>
            {
                var viewCell = new ViewCell();
                var optionMenu = new HorizontalStackLayout { Spacing = 12, HeightRequest = 40 };
                var iconLabel = new Label
                {
                    FontFamily = "MauiMaterialAssets",
                    FontSize = 18,
                    FontAutoScalingEnabled = false,
                    TextColor = this.BookmarkEditMenuItemIconColor,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    Padding = new Thickness(14, 11, 0, 11),
                };
                iconLabel.SetBinding(Label.TextProperty, BindingHelper.CreateBinding(nameof(ContextMenuItem.Icon), (ContextMenuItem item) => item.Icon));
                optionMenu.Children.Add(iconLabel);
                var nameLabel = new Label
                {
                    FontSize = 14,
                    FontAutoScalingEnabled = false,
                    TextColor = this.BookmarkEditMenuItemTextColor,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    Padding = new Thickness(0, 10, 0, 10),
                };
                nameLabel.SetBinding(Label.TextProperty, BindingHelper.CreateBinding(nameof(ContextMenuItem.Name), (ContextMenuItem item) => item.Name));
                optionMenu.Children.Add(nameLabel);
                // Gives the row a transparent normal state and a hover background.
                EditMenuItemStyle(optionMenu);
                viewCell.View = optionMenu;
                return viewCell;
            });
            border.Content = editListItem;
            return border;
        }

        /// <summary>
        /// Applies visual state styling for edit menu items, including hover/pointer-over behavior.
        /// </summary>
        /// <param name="horizontalStackLayout">HorizontalStackLayout</param>
        private void EditMenuItemStyle(HorizontalStackLayout horizontalStackLayout)
        {
            // Builds a CommonStates group with Normal and PointerOver states and applies it to the
            // given row.
            var visualStateGroup = new VisualStateGroupList();
            var group = new VisualStateGroup
            {
                Name = "CommonStates",
            };
            var normalState = new VisualState { Name = "Normal" };
            var normalSetter = new Setter { Property = HorizontalStackLayout.BackgroundColorProperty, Value = Colors.Transparent };
            normalState.Setters.Add(normalSetter);

            var pointerOverState = new VisualState { Name = "PointerOver" };
            // The hover color is read when the row is built; a later change does not reach rows
            // already built.
            var pointerOverSetter = new Setter { Property = HorizontalStackLayout.BackgroundColorProperty, Value = OutlineEditMenuItemHoverBackgroundColor };
            pointerOverState.Setters.Add(pointerOverSetter);
            group.States.Add(normalState);
            group.States.Add(pointerOverState);
            visualStateGroup.Add(group);
            var visualStateSetter = new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = visualStateGroup };

            var implicitStyle = new Style(typeof(HorizontalStackLayout));
            implicitStyle.Setters.Add(visualStateSetter);
            // The dictionary makes the style implicit for HorizontalStackLayouts under this view;
            // the row below also gets it directly.
            Resources = new ResourceDictionary { implicitStyle };
            horizontalStackLayout.Style = implicitStyle;
        }

        /// <summary>
        /// Handles the tap event for the edit menu list item.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">Indicates the tapped item in edit options</param>
        private void EditListItem_ItemTapped(object? sender, Syncfusion.Maui.ListView.ItemTappedEventArgs e)
        {
            // Processes the selected edit menu option based on its name.
            if (e.DataItem is ContextMenuItem item)
            {
                // Matched by localized display name, so these keys must match the ones used to
                // build the items in CreateEditMenu.
                if (item.Name == SfPdfViewerResources.GetLocalizedString("Rename"))
                {
                    RenameCustomBookmarkItem();
                }
                else if (item.Name == SfPdfViewerResources.GetLocalizedString("Delete"))
                {
                    DeleteCustomBookmarkItem();
                }
            }
            // The menu closes after any tap, even one that matches neither item.
            this.RemoveEditMenu();
        }

        /// <summary>
        /// Renames the selected custom bookmark item.
        /// </summary>
        private void RenameCustomBookmarkItem()
        {
            // Puts only the selected row into edit mode. The index comes from
            // customBookmarksElements but is used on the binding list, which relies on both lists
            // having the same order.
            if (this.currentCustomBookmarBindingList == null)
                return;
            // An index out of range, such as -1 after a delete, puts no row into edit mode; the
            // loop below still clears all other rows, so at most one row is ever in edit mode.
            if (selectedCutomBookmarkIndex > -1 && currentCustomBookmarBindingList.Count() > selectedCutomBookmarkIndex)
                this.currentCustomBookmarBindingList[selectedCutomBookmarkIndex].IsAllowEdit = true;
            for (int i = 0; i < this.currentCustomBookmarBindingList.Count; i++)
            {
                if (i != selectedCutomBookmarkIndex)
                {
                    this.currentCustomBookmarBindingList[i].IsAllowEdit = false;
                }
            }
        }

        /// <summary>
        /// Updates the text of the selected custom bookmark.
        /// </summary>
        /// <param name="editedText">The new text for the bookmark.</param>
        private void UpdateRenameText(string editedText)
        {
            // If the index is out of range the rename is skipped, but the tracked entry is still
            // dropped and edit mode is still closed.
            if (this.customBookmarksElements != null && selectedCutomBookmarkIndex > -1 && selectedCutomBookmarkIndex < this.customBookmarksElements.Count)
            {
                // Only the exact empty string becomes "Untitled"; whitespace-only text is kept as
                // given.
                if (editedText == "")
                {
                    this.customBookmarksElements[selectedCutomBookmarkIndex].Name = "Untitled";
                }
                else
                {
                    this.customBookmarksElements[selectedCutomBookmarkIndex].Name = editedText;
                }
            }
            // Cleared before closing so a later outside tap does not commit the same text again.
            this.currentRenameEntry = null;
            this.CloseRenameEntry();
        }
        /// <summary>
        /// Expects selectedCutomBookmarkIndex to be a valid index into customBookmarksElements;
        /// AssignSelectedCustomIndex sets it when a row's more button is clicked.
        /// </summary>
        private void DeleteCustomBookmarkItem()
        {
            if (this.customBookmarksElements != null)
            {
                // The name is read before removal because the event below reports it.
                var bookmarkName = this.customBookmarksElements[selectedCutomBookmarkIndex].Name;
                // RemoveAt raises CollectionChanged at once, so the binding list, the empty-state
                // label and the add button state are updated before the next line runs.
                this.customBookmarksElements.RemoveAt(selectedCutomBookmarkIndex);
                // Reset so a later rename or close cannot reach the bookmark that has moved into
                // this index.
                selectedCutomBookmarkIndex = -1;
                var customBookmarkEventArgs = new OutlineEventArgs(string.Empty, bookmarkName);
                this.CustomBookmarkRemoved?.Invoke(this, customBookmarkEventArgs);
                this.selectedMoreMenu = null;
            }
        }

        /// <summary>
        /// Triggers when this Custombookmarks collection changed.
        /// </summary>
        /// <param name="sender">Represents the object that raised the event.</param>
        /// <param name="e"> Provides data for the System.Collections.Specialized.NotifyCollectionChangedEventArgs.</param>
        private void CustomBookmarksElements_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            // Runs for every change to the collection, whether made by this view or by its owner.
            if (this.customBookmarksElements != null)
            {
                // With no bookmarks left, the tab shows the empty label, the binding list is
                // emptied and the selection is dropped.
                if (this.customBookmarksElements.Count == 0)
                {
                    this.CreateAndAddNoBookmarkLabel();
                    this.currentCustomBookmarBindingList?.Clear();
                    selectedCutomBookmarkIndex = -1;
                }
                else
                {
                    // Brings the binding list in line with one add or one removal.
                    this.CheckCustomBookmarkList();
                }
            }
            // After any change the menu closes, and the add button is checked again because the
            // current page may have gained or lost its bookmark.
            this.RemoveEditMenu();
            this.UpdateButtonState();
        }

        /// <summary>
        /// Updates the current page number.
        /// </summary>
        /// <param name="pageNumber">The current page number.</param>
        internal void UpdateOutlineViewPageNumber(int pageNumber)
        {
            // Compared with each Bookmark.PageNumber in UpdateButtonState, so the caller must use
            // the same numbering as those page numbers.
            this.currentPageNumber = pageNumber;
            this.UpdateButtonState();
        }

        /// <summary>
        /// Updates the button state.
        /// </summary>
        private void UpdateButtonState()
        {
            // The button is disabled when any bookmark is on the current page. For example, with
            // bookmarks on pages 2 and 5 and page 5 showing, IsEnabled becomes false and the
            // disabled border shows. A null collection or converter leaves the state as it is.
            if (outlineElementCustomBookmarkIconConverter != null && this.customBookmarksElements != null)
                outlineElementCustomBookmarkIconConverter.IsEnabled = !this.customBookmarksElements.Any(bookmark => bookmark.PageNumber == this.currentPageNumber);
        }

        /// <summary>
        /// Creates the custom bookmark button with styling and behavior.
        /// </summary>
        /// <returns>A Button instance representing the custom bookmark button.</returns>
        private Button CreateCustomBookmarkButton()
        {
            // The floating add button. Its visibility follows IsEnabled, and OnSizeAllocated
            // positions it.
            var button = new Button
            {
                Text = "\uE729",
                FontFamily = "MauiMaterialAssets",
                HeightRequest = 56,
                WidthRequest = 56,
                BackgroundColor = this.BookmarkButtonBackgroundColor,
                TextColor = this.BookmarkButtonForegroundColor,
                FontSize = 24,
                FontAutoScalingEnabled = false,
                HorizontalOptions = LayoutOptions.End,
                CornerRadius = 16,
                Shadow = new Shadow
                {
                    Offset = new Point(-1, 0),
                    Brush = Microsoft.Maui.Graphics.Color.FromRgba("#000000"),
                    Radius = 8,
                    Opacity = 0.3f,
                }
            };
            Microsoft.Maui.Controls.ToolTipProperties.SetText(button, customBookmarkText);
            // Visible only while IsEnabled is true; the disabled border takes its place otherwise.
            button.SetBinding(IsVisibleProperty, BindingHelper.CreateBinding<OutlineElementCustomBookmarkIconConverter, bool>("IsEnabled", outlineElementCustomBookmarkIconConverter => outlineElementCustomBookmarkIconConverter.IsEnabled, source: this.outlineElementCustomBookmarkIconConverter));
            SfPdfViewerExtensions.SetAccessibility(button, "Add Custom Bookmark", "");
            // Automation and UI tests find the button by this id, so it should stay stable.
            button.AutomationId = "CustomBookmarksAddButton";
            button.Clicked += this.CustomBookmarkButton_Clicked;
            return button;
        }

        /// <summary>
        /// Updates the positions of layout containers anchored in the viewer based on the new size.
        /// </summary>
        /// <param name="width">New width of the layout.</param>
        /// <param name="height">New height of this layout.</param>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // The top margin puts the 56-high button near the bottom. For example, a height of 800
            // gives a top of 680, so the button ends at 736, 64 above the bottom, and 25 in from
            // the end edge.
            if (this.addCustomBookmarkButton != null)
                this.addCustomBookmarkButton.Margin = new Thickness(0, height - 120, 25, 0);
            // Same margin as the add button so the disabled border covers exactly the same place.
            if (this.floatingButtonDisableState != null)
                this.floatingButtonDisableState.Margin = new Thickness(0, height - 120, 25, 0);
        }

        /// <summary>
        /// Called when the parent of this element is changed
        /// </summary>
        protected override void OnParentChanged()
        {
            base.OnParentChanged();
            // Parent becomes null when Close removes this view; the menu and the rename box are
            // closed so they do not show when the panel is opened again.
            if (this.Parent == null)
            {
                this.RemoveEditMenu();
                this.CloseRenameEntry();
            }
        }


        /// <summary>
        /// Event triggered when the user clicks the custom bookmark button.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">Event argument passed on to event handler.</param>
        private void CustomBookmarkButton_Clicked(object? sender, EventArgs e)
        {
            // The list is synced and the menu and rename box are closed before
            // AddCustomBookmarkPressed is raised; the original sender is passed on.
            this.CheckCustomBookmarkList();
            this.RemoveEditMenu();
            this.CloseRenameEntry();
            this.AddCustomBookmarkPressed?.Invoke(sender, e);
            // Switches to the custom bookmarks tab, which is index 1 in tabItems.
            if (this.tabView != null && this.tabView.SelectedIndex != 1)
                this.tabView.SelectedIndex = 1;
        }

        /// <summary>
        /// Ensures the custom bookmark list is synchronized with the underlying data source and updates the UI if necessary.
        /// </summary>
        private void CheckCustomBookmarkList()
        {
            // Handles one change since the last sync. An add is taken to be the last element; for
            // example, with 3 bookmarks and 2 rows, the bookmark at index 2 is wrapped. So
            // additions must be appended.
            if (this.customBookmarksElements != null && currentCustomBookmarBindingList != null)
            {
                if (this.customBookmarksElements.Count > currentCustomBookmarBindingList.Count)
                {
                    var bookmark = new CustomBookmarkBindingContext(this.customBookmarksElements.Last());
                    currentCustomBookmarBindingList.Add(bookmark);
                }
                else if (this.customBookmarksElements.Count == 0)
                {
                    this.currentCustomBookmarBindingList.Clear();
                }
                else
                {
                    // Otherwise the first row whose bookmark is no longer in the collection is
                    // removed; only one such row per call.
                    var bookmarkToRemove = this.currentCustomBookmarBindingList
                .FirstOrDefault(bookmark => bookmark.Bookmark != null && !this.customBookmarksElements.Contains(bookmark.Bookmark));
                    if (bookmarkToRemove != null)
                    {
                        this.currentCustomBookmarBindingList.Remove(bookmarkToRemove);
                    }
                }
            }
            // If tab 1 shows the empty label, the list view is put back. The source is reassigned
            // when it is unset or when the mirror was emptied.
            if (this.tabItems != null && this.tabItems[1].Content != customBookmarkListView && customBookmarkListView != null)
            {
                if (this.customBookmarkListView.ItemsSource == null || (this.customBookmarksElements != null && this.customBookmarksElements.Count == 0))
                    this.customBookmarkListView.ItemsSource = this.currentCustomBookmarBindingList;
                // The swap is dispatched and runs after the current handler.
                // CreateAndAddNoBookmarkLabel dispatches too, so the order of the two dispatches
                // decides which content tab 1 ends with.
                this.Dispatcher.Dispatch(() =>
                {
                    this.tabItems[1].Content = this.customBookmarkListView;
                });
            }
        }

        /// <summary>
        /// Assigns a collection of custom bookmarks to the current instance.
        /// </summary>
        /// <param name="customBookmarks">The collection of custom bookmarks to assign.</param>
        internal void AssignCustomBookmarkCollection(ObservableCollection<Bookmark> customBookmarks)
        {
            // PopulateCustomBookmarks must run after this to build the binding list; until it
            // does, CheckCustomBookmarkList finds no list to sync.
            this.customBookmarksElements = customBookmarks;
            this.customBookmarksElements.CollectionChanged += this.CustomBookmarksElements_CollectionChanged;
        }

        /// <summary>
        /// Creates and configures a TabView container displaying outline and custom bookmark ListViews.
        /// </summary>
        /// <param name="listView">The ListView control for outline bookmarks.</param>
        /// <param name="customBookmarkListView">The ListView control for custom bookmarks.</param>
        /// <returns>A Grid layout containing the configured TabView.</returns>
        private Grid CreateTabViewContainer(SfListView listView, SfListView customBookmarkListView)
        {
            var grid = new Grid
            {
                Background = this.OutlineTabViewContainerBackground,
                RowSpacing = 0,
            };
            this.tabView = new SfTabView()
            {
                EnableSwiping = false,
                HeaderHorizontalTextAlignment = TextAlignment.Center,
                IndicatorWidthMode = IndicatorWidthMode.Stretch,
            };
            // Index 0 is the outline and index 1 is the custom bookmarks; other methods use
            // tabItems[0] and tabItems[1], so this order must stay.
            this.tabItems = new TabItemCollection()
            {
                new SfTabItem()
                {
                    Header = "\uE793",
                    FontFamily = "MauiMaterialAssets",
                    FontSize = 20,
                    Content = listView,
                    AutomationId = "Outlines"
                },
                new SfTabItem()
                {
                    Header = "\uE794",
                    FontFamily = "MauiMaterialAssets",
                    FontSize = 20,
                    Content = customBookmarkListView,
                    AutomationId = "CustomBookmarks"
                }
            };
            this.tabView.Items = this.tabItems;
            // Only switching back to tab 0 closes the menu and the rename box.
            this.tabView.SelectionChanged += this.TabView_SelectionChanged;
            grid.Children.Add(this.tabView);
            return grid;
        }

        /// <summary>
        /// Event handler for when the selected tab changes in the SfTabView.
        /// </summary>
        /// <param name="sender">The object that raised this event.</param>
        /// <param name="e">Contains information about the newly selected tab index.</param>
        private void TabView_SelectionChanged(object? sender, TabSelectionChangedEventArgs e)
        {
            // Moving to the outline tab closes the edit menu and the rename box, which belong to
            // tab 1; moving to tab 1 leaves them as they are.
            if (e.NewIndex == 0)
            {
                this.RemoveEditMenu();
                this.CloseRenameEntry();
            }
        }

        /// <summary>
        /// Handles changes to the bindable properties such as FlowDirection,
        /// updating the expand icon converter and refreshing the ListView accordingly.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">Details about the property that changed.</param>
        private void OutlineView_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // IsRTL is not bindable, so it is set here and the rows are refreshed so the expander
            // glyph binding runs again.
            if (e.PropertyName == "FlowDirection")
            {
                if (listView != null && this.outlineElementExpandIconConverter != null)
                {
                    this.outlineElementExpandIconConverter.IsRTL = (this.FlowDirection == FlowDirection.RightToLeft);
                    this.listView.RefreshItem(-1, -1, true);
                }
            }
        }

        /// <summary>
        /// Event triggered when the user taps an item in the outline list view.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">Event argument passed on to event handler.</param>
        private void SfListView_ItemTapped(object? sender, Syncfusion.Maui.ListView.ItemTappedEventArgs e)
        {
            // The panel closes first; the event's sender is the tapped data item, not the list
            // view.
            this.Close();
            this.OutlineListViewItemTapped?.Invoke(e.DataItem, EventArgs.Empty);
        }

        /// <summary>
        /// Event triggered when the user taps an item in custom bookmarks list view.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">Event argument passed on to event handler.</param>
        private void CustomBookmarkListView_ItemTapped(object? sender, Syncfusion.Maui.ListView.ItemTappedEventArgs e)
        {
            // The panel closes first; the event's sender is the tapped custom bookmark row
            // context, not the list view.
            this.Close();
            this.CustomBookmarkItemTapped?.Invoke(e.DataItem, EventArgs.Empty);
        }

        /// <summary>
        /// Converts the hierarchical bookmark structure into a flat list for display.
        /// </summary>
        /// <param name="bookmarkBase">The collection of parent bookmarks.</param>
        internal void PopulateInitialBookmarks(PdfBookmarkBase bookmarkBase)
        {
            // Only top-level bookmarks are added; children are inserted into the same flat list
            // when their parent is expanded.
            if (this.listView != null)
            {
                // A new collection on every call, so any expanded rows from before are gone.
                currentListElements = new ObservableCollection<BookmarkPaneBindingContext>();
                if (bookmarkBase.Count > 0)
                {
                    for (int i = 0; i < bookmarkBase.Count; i++)
                    {
                        PdfBookmark bookmarkParent = bookmarkBase[i];
                        BookmarkPaneBindingContext bookmarkPaneBindingContext = new BookmarkPaneBindingContext(bookmarkParent);
                        this.currentListElements?.Add(bookmarkPaneBindingContext);
                    }
                    // With no bookmarks the ItemsSource is left as it was, and tab 0 shows a label
                    // instead of the list.
                    this.listView.ItemsSource = this.currentListElements;
                }
                else
                {
                    // The label is built once and reused; Unload puts the list view back in its
                    // place.
                    if (this.noBookmarksLabel == null)
                    {
                        this.noBookmarksLabel = new Label();
                        noBookmarksLabel.FontAttributes = FontAttributes.Bold;
                        noBookmarksLabel.Text = SfPdfViewerResources.GetLocalizedString("NoOutline");
                        noBookmarksLabel.FontSize = 16;
                        noBookmarksLabel.FontAutoScalingEnabled = false;
                        noBookmarksLabel.TextColor = this.OutlineNoOutlineNormalTextColor;
                        noBookmarksLabel.VerticalOptions = LayoutOptions.Center;
                        noBookmarksLabel.HorizontalOptions = LayoutOptions.Center;
                        noBookmarksLabel.VerticalTextAlignment = TextAlignment.Center;
                    }
                    if (this.tabItems != null)
                        this.tabItems[0].Content = this.noBookmarksLabel;
                }
            }
        }

        /// <summary>
        /// Populates the list of custom bookmarks and updates the UI.
        /// </summary>
        internal void PopulateCustomBookmarks()
        {
            if (this.customBookmarkListView != null)
            {
                // Does nothing until AssignCustomBookmarkCollection has given a collection. The
                // binding list is rebuilt in the collection's order, which index-based code relies
                // on.
                if (this.customBookmarksElements != null)
                {
                    currentCustomBookmarBindingList = new ObservableCollection<CustomBookmarkBindingContext>();
                    if (this.customBookmarksElements.Count > 0)
                    {
                        for (int i = 0; i < this.customBookmarksElements.Count; i++)
                        {
                            Bookmark bookmarkElement = this.customBookmarksElements[i];
                            CustomBookmarkBindingContext customBookmarkBindingContext = new CustomBookmarkBindingContext(bookmarkElement);
                            this.currentCustomBookmarBindingList?.Add(customBookmarkBindingContext);
                        }
                        this.customBookmarkListView.ItemsSource = this.currentCustomBookmarBindingList;
                    }
                    else
                    {
                        // With no bookmarks the ItemsSource is left as it was and tab 1 shows the
                        // empty label.
                        this.CreateAndAddNoBookmarkLabel();
                    }
                }
            }
        }

        /// <summary>
        /// Creates a label indicating no bookmarks and adds it to the tab view.
        /// </summary>
        private void CreateAndAddNoBookmarkLabel()
        {
            // Skips the work when tab 1 already shows the label; the label is built once and
            // reused.
            if (this.tabItems != null && this.tabItems[1].Content != noCustomBookmarksLabel)
            {
                if (this.noCustomBookmarksLabel == null)
                {
                    this.noCustomBookmarksLabel = new Label();
                    this.noCustomBookmarksLabel.FontAttributes = FontAttributes.Bold;
                    this.noCustomBookmarksLabel.Text = SfPdfViewerResources.GetLocalizedString("NoBookmarks");
                    this.noCustomBookmarksLabel.FontSize = 16;
                    this.noCustomBookmarksLabel.FontAutoScalingEnabled = false;
                    this.noCustomBookmarksLabel.TextColor = this.OutlineNoBookMarkTextColor;
                    this.noCustomBookmarksLabel.VerticalOptions = LayoutOptions.Center;
                    this.noCustomBookmarksLabel.HorizontalOptions = LayoutOptions.Center;
                    this.noCustomBookmarksLabel.VerticalTextAlignment = TextAlignment.Center;
                }
                // Dispatched, so tab 1 changes after the current handler returns.
                this.Dispatcher.Dispatch(() =>
                {
                    if (this.tabItems != null)
                        this.tabItems[1].Content = this.noCustomBookmarksLabel;
                });
            }
        }

        /// <summary>
        /// Creates and configures the back button for the UI.
        /// </summary>
        /// <returns>A configured Button instance acting as the back button.</returns>
        private Button CreateBackButton()
        {
            // Its glyph, margins and automation id depend on the device: a close button on desktop
            // and tablet, a back button on phones.
            var backButton = new MaterialIconButton
            {
                FontSize = this.OutlineCloseButtonFontSize,
                FontAttributes = FontAttributes.Bold,
                NormalTextColor = this.OutlineCloseButtonIconForegroundColor,
                HoverTextColor = this.OutlineCloseButtonHoverIconForegroundColor,
                PressedTextColor = this.OutlineCloseButtonPressedIconForegroundColor,
                NormalBorderColor = this.OutlineCloseButtonIconBorderColor,
                HoverBorderColor = this.OutlineCloseButtonHoverIconBorderColor,
                PressedBorderColor = this.OutlineCloseButtonPressedIconBorderColor,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                NormalBackgroundColor = this.OutlineCloseButtonBackgroundColor,
                HoverBackgroundColor = this.OutlineCloseButtonHoverBackgroundColor,
                PressedBackgroundColor = this.OutlineCloseButtonPressedBackgroundColor,
                NormalBorderThickness = this.OutlineCloseButtonIconBorderThickness,
                HoverBorderThickness = this.OutlineCloseButtonHoverIconBorderThickness,
                PressedBorderThickness = this.OutlineCloseButtonPressedIconBorderThickness,
            };
            // Turned half round in right-to-left layouts; it has its own converter instance.
            backButton.SetBinding(VisualElement.RotationProperty, BindingHelper.CreateBinding(nameof(FlowDirection), (OutlineView item) => item.FlowDirection, converter: new FlowDirectionToRotationConverter(), source: this));
            backButton.Clicked += this.CloseButton_Clicked;
            // Desktop and tablet put the button at the end of the title bar; phones put it at the
            // start, which matches the column order in CreateTitleBar.
            if (DeviceInfo.Current.Idiom == DeviceIdiom.Desktop || DeviceInfo.Current.Idiom == DeviceIdiom.Tablet)
            {
                backButton.Margin = new Thickness(0, 8, 8, 8);
                backButton.Text = "\uE70B";
                backButton.FontSize = 18;
                backButton.FontAutoScalingEnabled = false;
                SfPdfViewerExtensions.SetAccessibility(backButton, "Close", "");
                backButton.HorizontalOptions = LayoutOptions.Center;
                backButton.AutomationId = "OutlinesCloseButton";
            }
            else
            {
                backButton.Margin = new Thickness(8, 8, 0, 8);
                backButton.Text = "\uE72D";
                backButton.FontSize = 18;
                backButton.FontAutoScalingEnabled = false;
                SfPdfViewerExtensions.SetAccessibility(backButton, "Back", "");
                backButton.VerticalOptions = LayoutOptions.Center;
                backButton.HorizontalOptions = LayoutOptions.Center;
                backButton.AutomationId = "OutlinesBackButton";
            }
            return backButton;
        }

        /// <summary>
        /// Creates the title label for the result.
        /// </summary>
        /// <returns>Return the label.</returns>
        private Label CreateTitleLabel()
        {
            var titleLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                Text = SfPdfViewerResources.GetLocalizedString("Outline"),
                WidthRequest = ToolbarConstants.OutlineLabelWidthRequest,
                FontSize = this.OutlineTitleFontSize,
                FontAutoScalingEnabled = false,
                TextColor = this.OutlineTitleTextColor,
                Background = Colors.Transparent,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
            };
            return titleLabel;
        }

        /// <summary>
        /// Creates the title bar with back button and a divider line.
        /// </summary>
        /// <returns>A grid containing the title bar components.</returns>
        private Grid CreateTitleBar()
        {
            // Two rows: a 56-high row holding the title and the button, then a 1-high divider.
            // Their column order depends on the device.
            var backButton = this.CreateBackButton();
            var titleLabel = this.CreateTitleLabel();
            SfPdfViewerExtensions.SetAccessibility(titleLabel, "", "");
            var dividerLine = new Line
            {
                HeightRequest = 1,
                BackgroundColor = this.OutlineSeparatorBackgroundColor,
                Fill = new SolidColorBrush(Colors.Transparent),
            };
            var titleStackLayout = new Grid
            {
                Background = Colors.Transparent
            };
            dividerLine.SetValue(Grid.ColumnProperty, 0);
            // The divider spans both columns so it runs the full width under the title and the
            // button.
            dividerLine.SetValue(Grid.ColumnSpanProperty, 2);
            dividerLine.SetValue(Grid.RowProperty, 1);
            backButton.SetValue(Grid.RowProperty, 0);
            titleLabel.SetValue(Grid.RowProperty, 0);
            // The button column is 48 wide and the title takes the rest; only their order changes
            // with the device.
            if (DeviceInfo.Current.Idiom == DeviceIdiom.Desktop || DeviceInfo.Current.Idiom == DeviceIdiom.Tablet)
            {
                titleStackLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                titleStackLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = 48 });
                backButton.SetValue(Grid.ColumnProperty, 1);
                titleLabel.SetValue(Grid.ColumnProperty, 0);
                titleLabel.Margin = new Thickness(16, 16, 0, 16);
            }
            else
            {
                titleStackLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = 48 });
                titleStackLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                backButton.SetValue(Grid.ColumnProperty, 0);
                titleLabel.SetValue(Grid.ColumnProperty, 1);
                titleLabel.Margin = new Thickness(8, 16, 0, 16);
            }
            // 56 + 1 = 57, which matches the first row height in CreateListViewContainer.
            titleStackLayout.RowDefinitions.Add(new RowDefinition { Height = 56 });
            titleStackLayout.RowDefinitions.Add(new RowDefinition { Height = 1 });
            titleStackLayout.Children.Add(backButton);
            titleStackLayout.Children.Add(titleLabel);
            titleStackLayout.Children.Add(dividerLine);
            return titleStackLayout;
        }

        /// <summary>
        /// Creates the custom bookmark and outline list view
        /// used to display bookmark items within the bookmark panel.
        /// </summary>
        /// <returns>Return the list view.</returns>
        private SfListView CreateOutlineListView()
        {
            // The item style is built once per view and reused.
            if (this.listViewItemStyle == null)
            {
                var visualStateGroup = new VisualStateGroupList();
                var group = new VisualStateGroup();
                var normalState = new VisualState();
                normalState.Name = "Normal";
                normalState.Setters.Add(new Setter { Property = SfView.BackgroundProperty, Value = Colors.Transparent });
                group.States.Add(normalState);
                var pointerOverState = new VisualState();
                pointerOverState.Name = "PointerOver";
                pointerOverState.Setters.Add(new Setter { Property = SfView.BackgroundProperty, Value = this.OutlineHoverColor });
                group.States.Add(pointerOverState);
                visualStateGroup.Add(group);
                this.listViewItemStyle = new Style(typeof(ListViewItem));
                this.listViewItemStyle.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = visualStateGroup });
                // Added without a key, so it is the implicit style for ListViewItems under this
                // view.
                this.Resources?.Add(this.listViewItemStyle);
            }
            var listView = new SfListView()
            {
                AutoFitMode = AutoFitMode.Height,
                Margin = new Thickness(0, 10, 0, 0)
            };
            listView.ItemTapped += this.SfListView_ItemTapped;
            // Each row is built by GetListViewItemTemplate, which binds to a
            // BookmarkPaneBindingContext.
            listView.ItemTemplate = new DataTemplate(() =>
            {
                return this.GetListViewItemTemplate();
            });
            return listView;
        }

        /// <summary>
        /// Creates the custom bookmark and list view used to display bookmark items within the bookmark panel.
        /// </summary>
        /// <returns>Return the list view.</returns>
        private SfListView CreateCustomBookmarkListView()
        {
            var listView = new SfListView()
            {
                AutoFitMode = AutoFitMode.Height,
                Margin = new Thickness(0, 10, 0, 0)
            };
            listView.ItemTapped += this.CustomBookmarkListView_ItemTapped;
            // Scroll tracking keeps the offset used to place the edit menu, and closes the menu
            // while scrolling.
            listView.ScrollStateChanged += this.CustomBookmarkListView_ScrollStateChanged;
            listView.ItemTemplate = new DataTemplate(() =>
            {
                return this.GetCustomBookmarkListViewItemTemplate();
            });
            // Fetched once here; scroll offsets are read from it later.
            customBookmarkListViewVisualContainer = SfListViewHelper.GetVisualContainer(listView);
            return listView;
        }

        /// <summary>
        /// Stores the scroll offset of the custom bookmark list view and closes the edit menu when its scroll state changes.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">Provides data for the scroll state changed event.</param>
        private void CustomBookmarkListView_ScrollStateChanged(object? sender, ScrollStateChangedEventArgs e)
        {
            // The offset is cut to a whole number. The menu closes because its place was worked
            // out for the old offset.
            if (customBookmarkListViewVisualContainer != null && customBookmarkListViewVisualContainer.ScrollRows != null)
                this.customBookmarkListViewScrollY = (int)customBookmarkListViewVisualContainer.ScrollRows.ScrollBar.Value;
            this.RemoveEditMenu();
        }

        /// <summary>
        /// Creates a <see cref="ViewCell"/> containing UI elements for a custom bookmark list item.
        /// </summary>
        /// <returns>A <see cref="ViewCell"/> representing the custom bookmark list item layout.</returns>
        private ViewCell GetCustomBookmarkListViewItemTemplate()
        {
            // A row holds the name button and the more button. A rename box spans both columns and
            // shows only while IsAllowEdit is true.
            var viewCell = new ViewCell();
            var grid = new Grid()
            {
                Background = Colors.Transparent,
            };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
            grid.Margin = new Thickness(12, 0, 0, 0);
            // Input-transparent so a tap reaches the list view item tap and not this button.
            var contentButton = new Button
            {
                FontSize = 14,
                FontAutoScalingEnabled = false,
                TextColor = this.OutlineTitleLabelTextColor,
                Background = Colors.Transparent,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                Padding = new Thickness(0, 10, 0, 10),
                InputTransparent = true,
                BorderWidth = 0,
            };
            contentButton.SetBinding(Button.TextProperty, BindingHelper.CreateBinding(nameof(CustomBookmarkBindingContext.BookmarkName), (CustomBookmarkBindingContext item) => item.BookmarkName, mode: BindingMode.TwoWay));
            SfPdfViewerExtensions.SetAccessibility(contentButton, "", "");
            contentButton.SetValue(Grid.ColumnProperty, 0);
            grid.Children.Add(contentButton);
            var editOptionButton = new MaterialIconButton
            {
                Text = "\uE759",
                FontSize = 14,
                FontAutoScalingEnabled = false,
                FontFamily = "MauiMaterialAssets",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                CornerRadius = 20,
                NormalBackgroundColor = this.BookmarkMoreIconNormalBackgroundColor,
                HoverBackgroundColor = this.BookmarkMoreIconHoverBackgroundColor,
                PressedBackgroundColor = this.BookmarkMoreIconPressedBackgroundColor,
                NormalTextColor = this.BookmarkMoreIconNormalForegroundColor,
                HoverTextColor = this.BookmarkMoreIconHoverForegroundColor,
                PressedTextColor = this.BookmarkMoreIconPressedForegroundColor,
                BorderColor = Colors.Transparent
            };
            editOptionButton.SetValue(Grid.ColumnProperty, 1);
            SfPdfViewerExtensions.SetAccessibility(editOptionButton, "Edit", "");
            editOptionButton.Clicked += this.EditOption_Clicked;
            grid.Children.Add(editOptionButton);
            // The -12 margin cancels the grid's 12 left margin, so the rename box starts at the
            // row's edge.
            var textInputLayout = new SfTextInputLayout
            {
                HeightRequest = 40,
                ShowHint = false,
                BackgroundColor = OutlineContainerBackgroundColor,
                FocusedStrokeThickness = 2,
                Stroke = BookmarkTextInputFocusedStrokeColor,
                ContainerType = ContainerType.Filled,
                ReserveSpaceForAssistiveLabels = false,
                Margin = new Thickness(-12, 0, 0, 0),
                InputViewPadding = new Thickness(8, 0, 0, 0),
                UnfocusedStrokeThickness = 1,
            };
            textInputLayout.PropertyChanging += this.TextInputLayout_PropertyChanging;
            CustomBookmarkEditEntry customEntry = new CustomBookmarkEditEntry()
            {
                FontSize = 14,
                FontAutoScalingEnabled = false,
                Margin = new Thickness(12, 0, 0, 0),
                WidthRequest = 380,
                TextColor = this.OutlineTitleLabelTextColor,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                BackgroundColor = Color.FromArgb("#F3EDF7")
            };
            // Completed commits the text at once. Unfocused only remembers the entry, so a later
            // tap on the panel commits it.
            customEntry.Completed += this.CustomEntry_Completed;
            customEntry.Unfocused += this.CustomizedEntry_Unfocused;
            textInputLayout.Content = customEntry;
            var closeButton = new MaterialIconButton
            {
                Text = "\uE70B",
                FontAutoScalingEnabled = false,
                FontFamily = "MauiMaterialAssets",
                TextColor = this.OutlineTitleLabelTextColor,
                NormalBackgroundColor = this.BookmarkRenameCloseIconNormalBackgroundColor,
                HoverBackgroundColor = this.BookmarkRenameCloseIconHoverBackgroundColor,
                PressedBackgroundColor = this.BookmarkRenameCloseIconPressedBackgroundColor,
                NormalTextColor = this.BookmarkRenameCloseIconNormalForegroundColor,
                HoverTextColor = this.BookmarkRenameCloseIconHoverForegroundColor,
                PressedTextColor = this.BookmarkRenameCloseIconPressedForegroundColor,
                BorderColor = Colors.Transparent,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = 32,
                HeightRequest = 32,
                Padding = new Thickness(2),
                FontSize = 18,
                Margin = new Thickness(0, 0, 0, 2),
            };
            textInputLayout.TrailingView = closeButton;
            // Clearing gives empty text, which a commit turns into "Untitled".
            closeButton.Clicked += (sender, e) => (customEntry).Text = string.Empty;
            // One way: typing does not change the bookmark; only UpdateRenameText writes the name.
            customEntry.SetBinding(Entry.TextProperty, BindingHelper.CreateBinding(nameof(CustomBookmarkBindingContext.Bookmark) + "." + nameof(Syncfusion.Pdf.Interactive.PdfBookmark.Name), (CustomBookmarkBindingContext item) => item.Bookmark?.Name, mode: BindingMode.OneWay));
            // The rename box shows only for the row in edit mode.
            textInputLayout.SetBinding(IsVisibleProperty, BindingHelper.CreateBinding<CustomBookmarkBindingContext, bool>(nameof(CustomBookmarkBindingContext.IsAllowEdit), (CustomBookmarkBindingContext item) => (item.IsAllowEdit)));
            textInputLayout.SetValue(Grid.ColumnSpanProperty, 2);
            grid.Children.Add(textInputLayout);
            viewCell.View = grid;
            return viewCell;
        }

        /// <summary>
        /// Method to handle the Property changing event of sfTextInputLayout
        /// </summary>
        /// <param name="sender">Represents the control.</param>
        /// <param name="e">Provides the event argument data for PropertyChanging event.</param>
        private void TextInputLayout_PropertyChanging(object? sender, Microsoft.Maui.Controls.PropertyChangingEventArgs e)
        {
        }

        /// <summary>
        /// Closes the custom bookmark rename entry if one is currently selected.
        /// </summary>
        internal void CloseRenameEntry()
        {
            // Leaves edit mode without committing the typed text; only the selected row is
            // touched.
            if (selectedCutomBookmarkIndex > -1 && currentCustomBookmarBindingList != null && currentCustomBookmarBindingList.Count() > selectedCutomBookmarkIndex)
            {
                currentCustomBookmarBindingList[selectedCutomBookmarkIndex].IsAllowEdit = false;
            }
        }

        /// <summary>
        /// Event handler triggered when the entry completes editing.
        /// </summary>
        /// <param name="sender">The Entry control.</param>
        /// <param name="e">Event arguments.</param>
        private void CustomEntry_Completed(object? sender, EventArgs e)
        {
            // Commits to the bookmark at selectedCutomBookmarkIndex, which the row's more button
            // set.
            if (sender is Entry entry)
                this.UpdateRenameText(entry.Text);
            this.selectedMoreMenu = null;
        }

        /// <summary>
        /// Event handler triggered when the Entry control loses focus.
        /// Updates the instance object of the currently edited Entry control.
        /// </summary>
        private void CustomizedEntry_Unfocused(object? sender, FocusEventArgs e)
        {
            // Gives null when the sender is not a CustomBookmarkEditEntry, so a later outside tap
            // then commits nothing.
            this.currentRenameEntry = sender as CustomBookmarkEditEntry;
        }

        /// <summary>
        /// Handles the click event of the edit option.
        /// Displays the edit menu near the clicked element or toggles the menu visibility.
        /// </summary>
        private void EditOption_Clicked(object? sender, EventArgs e)
        {
            // Any open menu and rename box close first; RemoveEditMenu also restores the previous
            // more button's color.
            this.RemoveEditMenu();
            this.CloseRenameEntry();
            if (this.editMenu != null && outlineContainer != null && customBookmarkListView != null && tabViewContainer != null && sender is Button childButton)
            {
                // The menu's end edge sits 25 past the button's start. For example, a container X
                // of 450 and a button X of 300 give 450 + 300 - 133 + 25 = 642.
                var customBookmarkEditXPosition = outlineContainer.X + childButton.X - editMenu.WidthRequest + 25;
                // Starts at the top of the list view inside the tab container.
                var customBookmarkEditYPosition = tabViewContainer.Y + customBookmarkListView.Y;
                this.Children.Add(this.editMenu);
                // The offset is read again now, since no scroll state change may have followed the
                // last scroll.
                if (customBookmarkListViewVisualContainer != null && customBookmarkListViewVisualContainer.ScrollRows != null)
                    this.customBookmarkListViewScrollY = (int)customBookmarkListViewVisualContainer.ScrollRows.ScrollBar.Value;
                // Must come before the loop, which uses the index to work out the row's place.
                this.AssignSelectedCustomIndex(childButton.BindingContext);
                // Adds the clicked row's height once per row up to and including the selected one;
                // for example, index 2 with 44-high rows adds 132. This assumes every row has that
                // height.
                for (int i = 0; i <= selectedCutomBookmarkIndex; i++)
                {
                    if (childButton.Parent is Grid grid)
                        customBookmarkEditYPosition += grid.Height;
                }
                // Removes the scroll offset so the position is relative to the visible list.
                customBookmarkEditYPosition -= this.customBookmarkListViewScrollY;
                // If the menu plus 48 would pass the bottom, it is pinned to the bottom. For
                // example, with a height of 800 and Y at 700, 700 + 96 + 48 = 844, so Y becomes
                // 704; otherwise Y moves 48 down.
                if (customBookmarkEditYPosition + editMenu.HeightRequest + 48 > this.Height)
                {
                    customBookmarkEditYPosition = this.Height - editMenu.HeightRequest;
                }
                else
                {
                    customBookmarkEditYPosition += 48;
                }
                AbsoluteLayout.SetLayoutBounds(this.editMenu, new Microsoft.Maui.Graphics.Rect(customBookmarkEditXPosition, customBookmarkEditYPosition, editMenu.WidthRequest, editMenu.HeightRequest));
            }
            // Clicking the same more button again removes the menu that was just added above, so
            // the button works as a toggle.
            if (sender is MaterialIconButton materialIconButton)
            {
                if (this.selectedMoreMenu == materialIconButton)
                {
                    this.RemoveEditMenu();
                    this.selectedMoreMenu = null;
                }
                else
                {
                    this.selectedMoreMenu = materialIconButton;
                    // The pressed color stays until RemoveEditMenu or an outside tap restores it.
                    materialIconButton.NormalBackgroundColor = this.BookmarkMoreIconPressedBackgroundColor;
                }
            }
        }

        /// <summary>
        /// Removes the edit menu border from its parent container.
        /// </summary>
        private void RemoveEditMenu()
        {
            // Does nothing while the menu is not shown.
            if (editMenu != null && editMenu.Parent != null)
            {
                var dataTemplate = (editMenu.Content as SfListView)?.ItemTemplate;
                if (dataTemplate != null)
                {
                    var viewCell = dataTemplate.CreateContent() as ViewCell;
                    var stackLayout = viewCell?.View as HorizontalStackLayout;
                    if (stackLayout != null)
                    {
                        stackLayout.BackgroundColor = Colors.Transparent;
                    }

                }
                // Restores the more button's color but keeps selectedMoreMenu, so
                // EditOption_Clicked can still tell a second click on the same button.
                if (this.selectedMoreMenu != null)
                {
                    this.selectedMoreMenu.NormalBackgroundColor = this.BookmarkMoreIconNormalBackgroundColor;
                }
                this.Children.Remove(editMenu);
            }
        }

        /// <summary>
        /// Sets the selected custom bookmark index based on the provided selected item.
        /// </summary>
        /// <param name="selectedItem">The item selected in the UI, expected to be a CustomBookmarkBindingContext.</param>
        private void AssignSelectedCustomIndex(object selectedItem)
        {
            // IndexOf gives -1 when the bookmark is no longer in the collection. If a check fails,
            // the index keeps its old value.
            if (customBookmarkListView != null && customBookmarksElements != null && selectedItem is CustomBookmarkBindingContext customBookmarkBindingContext && customBookmarkBindingContext.Bookmark != null)
            {
                this.selectedCutomBookmarkIndex = customBookmarksElements.IndexOf(customBookmarkBindingContext.Bookmark);
            }
        }

        /// <summary>
        /// Creates and configures a grid container for the list view, including its title bar.
        /// </summary>
        /// <param name="listView">The list view to be contained.</param>
        /// <returns>The configured grid containing the title bar and list view.</returns>
        private Grid CreateListViewContainer(Grid listView)
        {
            // Row 0 is 57 high for the title bar and divider; row 1 takes the rest for the tab
            // view.
            var listViewContainer = new Grid
            {
                Background = this.OutlineContainerBackgroundColor,
                RowSpacing = 0
            };
            var titleBar = this.CreateTitleBar();
            listViewContainer.RowDefinitions.Add(new RowDefinition { Height = 57 });
            listViewContainer.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            listView.SetValue(Grid.RowProperty, 1);
            titleBar.SetValue(Grid.RowProperty, 0);
            listViewContainer.Children.Add(titleBar);
            listViewContainer.Children.Add(listView);
            return listViewContainer;
        }

        /// <summary>
        /// Creates and configures an overlay grid container, including a semi-transparent background and tap gesture to close.
        /// </summary>
        /// <returns>The configured overlay grid container.</returns>
        private Grid CreateOverlayContainer()
        {
            // On desktop and tablet the panel sits in the 350-wide end column; the star column
            // holds a dimmed background, and a tap there closes the panel.
            var overlayContainer = new Grid
            {
                Background = Colors.Transparent
            };
            overlayContainer.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            overlayContainer.ColumnDefinitions.Add(new ColumnDefinition { Width = 350 });
            overlayContainer.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            var semiTransparentBackground = new SemiTransparentBackgroundView();
            semiTransparentBackground.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    this.Close();
                })
            });
            semiTransparentBackground.SetValue(Grid.ColumnProperty, 0);
            overlayContainer.Children.Add(semiTransparentBackground);
            return overlayContainer;
        }

        /// <summary>
        /// Creates a <see cref="ViewCell"/> containing UI elements for a list item.
        /// </summary>
        /// <returns>A <see cref="ViewCell"/> representing the list item layout.</returns>
        private ViewCell GetListViewItemTemplate()
        {
            var viewCell = new ViewCell();
            var grid = new Grid()
            {
                Background = Colors.Transparent,
            };
            // A 48-wide column for the expander; the title takes the rest.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 48 });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            Button expandButton = new MaterialIconButton
            {
                FontSize = this.OutlineExpanderFontSize,
                FontFamily = "MauiMaterialAssets",
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Center,
                CornerRadius = (int)this.OutlineExpanderCornerRadius,
                NormalBackgroundColor = this.OutlineExpanderBackgroundColor,
                HoverBackgroundColor = this.OutlineExpanderHoverBackgroundColor,
                PressedBackgroundColor = this.OutlineExpanderPressedBackgroundColor,
                NormalTextColor = this.OutlineExpanderIconForegroundColor,
                HoverTextColor = this.OutlineExpanderHoverIconForegroundColor,
                PressedTextColor = this.OutlineExpanderPressedIconForegroundColor,
                NormalBorderColor = this.OutlineExpanderIconBorderColor,
                HoverBorderColor = this.OutlineExpanderHoverIconBorderColor,
                PressedBorderColor = this.OutlineExpanderPressedIconBorderColor,
                NormalBorderThickness = this.OutlineExpanderIconBorderThickness,
                HoverBorderThickness = this.OutlineExpanderHoverIconBorderThickness,
                PressedBorderThickness = this.OutlineExpanderPressedIconBorderThickness,
            };

            SfPdfViewerExtensions.SetAccessibility(expandButton, "Expand", "");

            // The expander turns half round in right-to-left layouts.
            expandButton.SetBinding(VisualElement.RotationProperty, BindingHelper.CreateBinding<OutlineView, FlowDirection>(nameof(FlowDirection), (item) => item.FlowDirection, converter: flowDirectionToRotationConverter, source: this));
            // The glyph follows IsExpanded; IsRTL picks the collapsed glyph.
            expandButton.SetBinding(Button.TextProperty, BindingHelper.CreateBinding(nameof(BookmarkPaneBindingContext.IsExpanded), (BookmarkPaneBindingContext view) => view.IsExpanded, converter: this.outlineElementExpandIconConverter));
            // CommandParameter is the row's own binding context, which ExpandButton_Clicked reads
            // to find the item; writes back are ignored.
            expandButton.SetBinding(Button.CommandParameterProperty, BindingHelper.CreateBinding<object, object>("Self", (item) => item, (item, value) => { }));
            // Hidden for rows without children; the padding converter below fills its place.
            expandButton.SetBinding(IsVisibleProperty, BindingHelper.CreateBinding(nameof(BookmarkPaneBindingContext.HasChildren), (BookmarkPaneBindingContext viewModel) => viewModel.HasChildren));
            expandButton.SetValue(Grid.ColumnProperty, 0);
            expandButton.Clicked += this.ExpandButton_Clicked;

            grid.Children.Add(expandButton);

            var contentButton = new Button
            {
                FontSize = this.OutlineTitleLabelFontSize,
                FontAutoScalingEnabled = false,
                TextColor = this.OutlineTitleLabelTextColor,
                Background = Colors.Transparent,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                Padding = new Thickness(0, 10, 0, 10),
                InputTransparent = true,
                BorderWidth = 0,
            };
            contentButton.SetBinding(Button.TextProperty, BindingHelper.CreateBinding(nameof(BookmarkPaneBindingContext.Title), (BookmarkPaneBindingContext item) => item.Title));
            SfPdfViewerExtensions.SetAccessibility(contentButton, "", "");

            // LeftMargin grows by 12 per level; see UpdateItemsOnExpand.
            grid.SetBinding(View.MarginProperty, BindingHelper.CreateBinding(nameof(BookmarkPaneBindingContext.LeftMargin), (BookmarkPaneBindingContext item) => item.LeftMargin, converter: this.outlineElementMarginConverter));
            grid.SetBinding(Layout.PaddingProperty, BindingHelper.CreateBinding(nameof(BookmarkPaneBindingContext.HasChildren), (BookmarkPaneBindingContext item) => item.HasChildren, converter: this.outlineElementPaddingConverter));

            contentButton.SetValue(Grid.ColumnProperty, 1);
            grid.Children.Add(contentButton);
            viewCell.View = grid;
            return viewCell;
        }

        /// <summary>
        /// Toggles the IsExpanded state of the selected list view item.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">Event argument passed on to event handler.</param>
        private void ExpandButton_Clicked(object? sender, EventArgs e)
        {
            // The outline is shown as a flat list, with each expanded parent's descendants placed
            // directly after it.
            var button = (Button?)sender;
            var item = button?.CommandParameter as BookmarkPaneBindingContext;
            if (button != null && item != null && currentListElements != null)
            {
                var itemIndex = currentListElements.IndexOf(item);
                // nextParent is the row that follows the item before expanding, so the children
                // are inserted in front of it.
                var followingParentIndex = itemIndex + 1;
                BookmarkPaneBindingContext? nextParent = null;
                if (followingParentIndex < currentListElements.Count)
                {
                    nextParent = currentListElements[followingParentIndex];
                }
                // Expanding inserts the direct children, and also the children of any descendants
                // that are still marked expanded.
                if (!item.IsExpanded)
                {
                    this.UpdateItemsOnExpand(item, nextParent);
                }
                else
                {
                    // Collapsing removes following rows until one has a LeftMargin no larger than
                    // the item's. For example, with the item at 0 and following rows at 12, 24,
                    // 12, 0, the first three are removed.
                    while (followingParentIndex < currentListElements.Count)
                    {
                        var loopParent = currentListElements[followingParentIndex];
                        if (loopParent.LeftMargin <= item.LeftMargin)
                            break;
                        currentListElements.Remove(loopParent);
                    }
                }
                // Toggled after the list changes. Descendants keep their own IsExpanded, so
                // expanding again restores open subtrees.
                item.IsExpanded = !item.IsExpanded;
            }
        }

        /// <summary>
        /// Recursively inserts child bookmarks into the outline list view when a parent is expanded.
        /// </summary>
        /// <param name="parent">The bookmark to expand.</param>
        /// <param name="nextParent">The next sibling bookmark to insert before, if any.</param>
        private void UpdateItemsOnExpand(BookmarkPaneBindingContext parent, BookmarkPaneBindingContext? nextParent)
        {
            // Children go in before nextParent, in order. The recursive call uses the same
            // nextParent, so grandchildren land after their parent and before the parent's next
            // sibling.
            if (currentListElements != null && parent.Children != null)
            {
                foreach (var child in parent.Children!)
                {
                    // With no nextParent the children are appended at the end.
                    int insertIndex = currentListElements.Count;
                    if (nextParent != null)
                    {
                        insertIndex = currentListElements.IndexOf(nextParent);
                    }
                    // Indent grows by 12 per level; for example, a child of a row at 12 gets 24.
                    child.LeftMargin = parent.LeftMargin + 12;
                    currentListElements.Insert(insertIndex, child);
                    if (child.HasChildren && child.IsExpanded)
                    {
                        this.UpdateItemsOnExpand(child, nextParent);
                    }
                }
            }
        }

        /// <summary>
        /// Closes the bookmark panel.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">The event data.</param>
        private void CloseButton_Clicked(object? sender, EventArgs e)
        {
            this.Close();
            this.selectedMoreMenu = null;
        }

        /// <summary>
        /// Clears the selected items from both the outline list view and the custom bookmark list view.
        /// </summary>
        internal void ClearSelection()
        {
            this.listView?.SelectedItems?.Clear();
            this.customBookmarkListView?.SelectedItems?.Clear();
        }

        /// <summary>
        /// Closes the bookmark panel.
        /// </summary>
        internal void Close()
        {
            // Acts only when the parent is a ScrollableViewContainer; otherwise only the selected
            // more button is forgotten.
            ScrollableViewContainer? pdfViewer = this.Parent is ScrollableViewContainer ? this.Parent as ScrollableViewContainer : null;
            if (pdfViewer != null)
            {
                var wik = this.Parent?.Parent?.Parent as SfPdfViewer;
                if (wik != null)
                {
                    // Keeps the viewer's IsOutlineViewVisible property false in line with the
                    // panel being removed.
                    wik?.SetValue(SfPdfViewer.IsOutlineViewVisibleProperty, false);
                }
                // Removal is dispatched, so Parent is still set when Close returns.
                // OnParentChanged later closes the menu and the rename box.
                DispatcherUtils.Dispatch(this, () => pdfViewer.Children.Remove(this));
            }
            this.selectedMoreMenu = null;
        }

        /// <summary>
        /// Clears the current list of outline elements and closes the outline container
        /// </summary>
        internal void Unload()
        {
            // When the outline had no entries and its label was shown, the list views are put back
            // into both tabs so the next document starts from the lists.
            if (this.outlineContainer != null && this.listView != null && this.noBookmarksLabel != null && this.currentListElements?.Count == 0)
            {
                if (this.tabItems != null && this.tabItems[0].Content != this.listView)
                {
                    this.tabItems[0].Content = this.listView;
                }
                if (this.tabItems != null && this.tabItems[1].Content != this.customBookmarkListView)
                {
                    this.tabItems[1].Content = this.customBookmarkListView;
                }
            }
            // Rows are cleared before closing; PopulateInitialBookmarks builds a new collection
            // for the next document.
            this.currentListElements?.Clear();
            this.Close();
        }

        #endregion

        #region IThemeElement

        /// <summary>
        /// Applies the change in control theme to the control.
        /// </summary>
        public void OnControlThemeChanged(string oldTheme, string newTheme)
        {
            // Each bindable property follows a theme resource key. Controls that copied a value
            // when built keep the old value after a theme change.
            SetDynamicResource(OutlineHoverColorProperty, "SfPdfViewerNormalContextMenuHoverColor");
            SetDynamicResource(OutlineTitleFontSizeProperty, "SfPdfViewerNormalOutlineTitleFontSize");
            SetDynamicResource(OutlineTitleTextColorProperty, "SfPdfViewerNormalOutlineTitleTextColor");
            SetDynamicResource(OutlineTabViewContainerBackgroundProperty, "SfPdfViewerOutlineTabViewContainerBackgroundColor");
            SetDynamicResource(OutlineNoBookMarkTextColorProperty, "SfPdfViewerOutlineNoBookMarkTextColor");
            SetDynamicResource(OutlineExpanderFontSizeProperty, "SfPdfViewerNormalOutlineExpanderFontSize");
            SetDynamicResource(OutlineExpanderCornerRadiusProperty, "SfPdfViewerNormalOutlineExpanderCornerRadius");
            SetDynamicResource(OutlineExpanderBackgroundColorProperty, "SfPdfViewerNormalOutlineExpanderBackgroundColor");
            SetDynamicResource(OutlineExpanderHoverBackgroundColorProperty, "SfPdfViewerHoverOutlineExpanderBackgroundColor");
            SetDynamicResource(OutlineExpanderPressedBackgroundColorProperty, "SfPdfViewerPressedOutlineExpanderBackgroundColor");
            SetDynamicResource(OutlineExpanderIconBorderColorProperty, "SfPdfViewerNormalOutlineExpanderButtonIconBorderColor");
            SetDynamicResource(OutlineExpanderHoverIconBorderColorProperty, "SfPdfViewerHoverOutlineExpanderButtonIconBorderColor");
            SetDynamicResource(OutlineExpanderPressedIconBorderColorProperty, "SfPdfViewerPressedOutlineExpanderButtonIconBorderColor");
            SetDynamicResource(OutlineExpanderIconBorderThicknessProperty, "SfPdfViewerNormalOutlineExpanderButtonIconBorderThickness");
            SetDynamicResource(OutlineExpanderHoverIconBorderThicknessProperty, "SfPdfViewerHoverOutlineExpanderButtonIconBorderThickness");
            SetDynamicResource(OutlineExpanderPressedIconBorderThicknessProperty, "SfPdfViewerPressedOutlineExpanderButtonIconBorderThickness");
            SetDynamicResource(OutlineExpanderIconForegroundColorProperty, "SfPdfViewerNormalOutlineExpanderButtonIconForegroundColor");
            SetDynamicResource(OutlineExpanderHoverIconForegroundColorProperty, "SfPdfViewerHoverOutlineExpanderButtonIconForegroundColor");
            SetDynamicResource(OutlineExpanderPressedIconForegroundColorProperty, "SfPdfViewerPressedOutlineExpanderButtonIconForegroundColor");
            SetDynamicResource(OutlineSeparatorBackgroundColorProperty, "SfPdfViewerNormalOutlineSeparatorBackgroundColor");
            SetDynamicResource(OutlineContainerBackgroundColorProperty, "SfPdfViewerNormalOutlineContainerBackgroundColor");
            SetDynamicResource(OutlineTitleLabelFontSizeProperty, "SfPdfViewerNormalOutlineTitleLabelFontSize");
            SetDynamicResource(OutlineTitleLabelTextColorProperty, "SfPdfViewerNormalOutlineTitleLabelTextColor");
            SetDynamicResource(OutlineCloseButtonBackgroundColorProperty, "SfPdfViewerNormalOutlineCloseButtonBackgroundColor");
            SetDynamicResource(OutlineCloseButtonHoverBackgroundColorProperty, "SfPdfViewerHoverOutlineCloseButtonBackgroundColor");
            SetDynamicResource(OutlineCloseButtonPressedBackgroundColorProperty, "SfPdfViewerPressedOutlineCloseButtonBackgroundColor");
            SetDynamicResource(OutlineCloseButtonFontSizeProperty, "SfPdfViewerNormalOutlineCloseButtonFontSize");
            SetDynamicResource(OutlineCloseButtonIconBorderColorProperty, "SfPdfViewerNormalOutlineCloseButtonIconBorderColor");
            SetDynamicResource(OutlineCloseButtonHoverIconBorderColorProperty, "SfPdfViewerHoverOutlineCloseButtonIconBorderColor");
            SetDynamicResource(OutlineCloseButtonPressedIconBorderColorProperty, "SfPdfViewerPressedOutlineCloseButtonIconBorderColor");
            SetDynamicResource(OutlineCloseButtonIconBorderThicknessProperty, "SfPdfViewerNormalOutlineCloseButtonIconBorderThickness");
            SetDynamicResource(OutlineCloseButtonHoverIconBorderThicknessProperty, "SfPdfViewerHoverOutlineCloseButtonIconBorderThickness");
            SetDynamicResource(OutlineCloseButtonPressedIconBorderThicknessProperty, "SfPdfViewerPressedOutlineCloseButtonIconBorderThickness");
            SetDynamicResource(OutlineCloseButtonIconForegroundColorProperty, "SfPdfViewerNormalOutlineCloseButtonIconForegroundColor");
            SetDynamicResource(OutlineCloseButtonHoverIconForegroundColorProperty, "SfPdfViewerHoverOutlineCloseButtonIconForegroundColor");
            SetDynamicResource(OutlineCloseButtonPressedIconForegroundColorProperty, "SfPdfViewerPressedOutlineCloseButtonIconForegroundColor");
            SetDynamicResource(BookmarkMoreIconNormalBackgroundColorProperty, "SfPdfViewerNormalBookmarkMoreIconBackgroundColor");
            SetDynamicResource(BookmarkMoreIconHoverBackgroundColorProperty, "SfPdfViewerHoverBookmarkMoreIconBackgroundColor");
            SetDynamicResource(BookmarkMoreIconPressedBackgroundColorProperty, "SfPdfViewerPressedBookmarkMoreIconBackgroundColor");
            SetDynamicResource(BookmarkMoreIconNormalForegroundColorProperty, "SfPdfViewerNormalBookmarkMoreIconForegroundColor");
            SetDynamicResource(BookmarkMoreIconHoverForegroundColorProperty, "SfPdfViewerHoverBookmarkMoreIconForegroundColor");
            SetDynamicResource(BookmarkMoreIconPressedForegroundColorProperty, "SfPdfViewerPressedBookmarkMoreIconForegroundColor");
            SetDynamicResource(BookmarkEditMenuItemBackgroundColorProperty, "SfPdfViewerNormalBookmarkEditMenuItemBackgroundColor");
            SetDynamicResource(BookmarkEditMenuItemIconColorProperty, "SfPdfViewerNormalBookmarkEditMenuItemIconColor");
            SetDynamicResource(OutlineEditMenuItemHoverBackgroundColorProperty, "SfPdfViewerNormalOutlineMenuItemHoverBackgroundColor");
            SetDynamicResource(BookmarkButtonDisableBackgroundColorProperty, "SfPdfViewerDisableBookmarkButtonBackgroundColor");
            SetDynamicResource(BookmarkButtonDisableForegroundColorProperty, "SfPdfViewerDisableBookmarkButtonForegroundColor");
            SetDynamicResource(BookmarkButtonBackgroundColorProperty, "SfPdfViewerNormalBookmarkButtonBackgroundColor");
            SetDynamicResource(BookmarkButtonForegroundColorProperty, "SfPdfViewerNormalBookmarkButtonForegroundColor");
            SetDynamicResource(BookmarkEditMenuItemTextColorProperty, "SfPdfViewerNormalBookmarkEditMenuItemTextColor");
            SetDynamicResource(OutlineNoOutLineNormalTextColorProperty, "SfPdfViewerOutlineNoOutlineNormalTextColor");
            SetDynamicResource(BookmarkRenameCloseIconNormalBackgroundColorProperty, "SfPdfViewerNormalBookmarkRenameCloseIconBackgroundColor");
            SetDynamicResource(BookmarkRenameCloseIconHoverBackgroundColorProperty, "SfPdfViewerHoverBookmarkRenameCloseIconBackgroundColor");
            SetDynamicResource(BookmarkRenameCloseIconPressedBackgroundColorProperty, "SfPdfViewerPressedBookmarkRenameCloseIconBackgroundColor");
            SetDynamicResource(BookmarkRenameCloseIconNormalForegroundColorProperty, "SfPdfViewerNormalBookmarkRenameCloseIconForegroundColor");
            SetDynamicResource(BookmarkRenameCloseIconHoverForegroundColorProperty, "SfPdfViewerHoverBookmarkRenameCloseIconForegroundColor");
            SetDynamicResource(BookmarkRenameCloseIconPressedForegroundColorProperty, "SfPdfViewerPressedBookmarkRenameCloseIconForegroundColor");
            SetDynamicResource(BookmarkTextInputFocusedStrokeColorProperty, "SfPdfViewerBookmarkTextInputFocusedStrokeColor");
        }

        /// <summary>
        /// Applies dynamic styles to the view by initializing theme-based resource bindings 
        /// specific to the PDF viewer control.
        /// </summary>
        private void ApplyDynamicStyles()
        {
            // Sets up the theme resources before the constructor builds any control.
            ThemeElement.InitializeThemeResources(this, "SfPdfViewerTheme");
        }

        /// <summary>
        /// Applies the theme changes to the control.
        /// </summary>
        public void OnCommonThemeChanged(string oldTheme, string newTheme)
        {
        }
        #endregion

        /// <summary>
        /// Releases all resources associated with the outline view and clears UI references for safe disposal.
        /// </summary>
        internal void DisposeItem()
        {
            // Unhooks handlers and clears lists and tabs so the views can be released.
            if (this.editListItem != null)
            {
                this.editListItem.Clear();
                this.editListItem.ItemTapped -= this.EditListItem_ItemTapped;
                this.editListItem.ItemTemplate = null;
                this.editListItem = null;
            }
            this.currentListElements?.Clear();
            this.currentListElements = null;
            this.currentCustomBookmarBindingList?.Clear();
            this.currentCustomBookmarBindingList = null;
            // This clears the collection passed to AssignCustomBookmarkCollection, which its owner
            // also holds. Clear raises CollectionChanged while the handler is still attached, and
            // the handler then sees an empty collection and no binding list.
            this.customBookmarksElements?.Clear();
            this.customBookmarksElements = null;
            if (this.customBookmarkListView != null)
            {
                this.customBookmarkListView.ItemTapped -= this.CustomBookmarkListView_ItemTapped;
                this.customBookmarkListView.ScrollStateChanged -= CustomBookmarkListView_ScrollStateChanged;
                this.customBookmarkListView.ItemTemplate = null;
                // Detaching the handler releases the platform view behind the list.
                this.customBookmarkListView.Handler = null;
                this.customBookmarkListView.Clear();
            }
            if (this.listView != null)
            {
                this.listView.ItemTapped -= this.SfListView_ItemTapped;
                this.listView.ItemTemplate = null;
                this.listView.Clear();
                this.listView.Handler = null;
                listView = null;
            }
            if (tabItems != null)
            {
                tabItems.Clear();
                tabItems = null;
            }
            if (this.tabView != null)
            {
                this.tabView.SelectionChanged -= this.TabView_SelectionChanged;
                this.tabView.Handler = null;
                this.tabView = null;
            }
            tabViewContainer?.Clear();
        }

        #region Bindable Properties

        /// <summary>
        /// These defaults apply until theme resources replace them.
        /// </summary>
        private static readonly BindableProperty OutlineTitleLabelFontSizeProperty =
          BindableProperty.Create(nameof(OutlineTitleLabelFontSize), typeof(double), typeof(OutlineView), 14d);

        private static readonly BindableProperty OutlineTitleLabelTextColorProperty =
           BindableProperty.Create(nameof(OutlineTitleLabelTextColor), typeof(Color), typeof(OutlineView), Color.FromArgb("#1C1B1F"));

        private static readonly BindableProperty OutlineTabViewContainerBackgroundProperty =
          BindableProperty.Create(nameof(OutlineTabViewContainerBackground), typeof(Color), typeof(OutlineView), Color.FromArgb("#F3EDF7"));

        private static readonly BindableProperty OutlineNoBookMarkTextColorProperty =
          BindableProperty.Create(nameof(OutlineNoBookMarkTextColor), typeof(Color), typeof(OutlineView), Color.FromArgb("#1C1B1F"));

        private static readonly BindableProperty OutlineContainerBackgroundColorProperty =
           BindableProperty.Create(nameof(OutlineContainerBackgroundColor), typeof(Color), typeof(OutlineView), Color.FromArgb("#F3EDF7"));

        private static readonly BindableProperty OutlineSeparatorBackgroundColorProperty =
           BindableProperty.Create(nameof(OutlineSeparatorBackgroundColor), typeof(Color), typeof(OutlineView), Color.FromArgb("#CAC4D0"));

        private static readonly BindableProperty OutlineTitleFontSizeProperty =
           BindableProperty.Create(nameof(OutlineTitleFontSize), typeof(double), typeof(OutlineView), 16d);

        private static readonly BindableProperty OutlineTitleTextColorProperty =
          BindableProperty.Create(nameof(OutlineTitleTextColor), typeof(Color), typeof(OutlineView), Color.FromArgb("#1C1B1F"));

        private static readonly BindableProperty OutlineExpanderFontSizeProperty =
          BindableProperty.Create(nameof(OutlineExpanderFontSize), typeof(double), typeof(OutlineView), 18d);

        private static readonly BindableProperty OutlineExpanderIconForegroundColorProperty =
          BindableProperty.Create(nameof(OutlineExpanderIconForegroundColor), typeof(Color), typeof(OutlineView), Color.FromArgb("#49454F"));

        private static readonly BindableProperty OutlineExpanderHoverIconForegroundColorProperty =
         BindableProperty.Create(nameof(OutlineExpanderHoverIconForegroundColor), typeof(Color), typeof(OutlineView), Color.FromArgb("#49454F"));


        private static readonly BindableProperty OutlineExpanderPressedIconForegroundColorProperty =
         BindableProperty.Create(nameof(OutlineExpanderPressedIconForegroundColor), typeof(Color), typeof(OutlineView), Color.FromArgb("#49454F"));

        private static readonly BindableProperty OutlineExpanderCornerRadiusProperty =
          BindableProperty.Create(nameof(OutlineExpanderCornerRadius), typeof(double), typeof(OutlineView), 0d);

        private static readonly BindableProperty OutlineExpanderBackgroundColorProperty =
         BindableProperty.Create(nameof(OutlineExpanderBackgroundColor), typeof(Color), typeof(OutlineView), Colors.Transparent);

        private static readonly BindableProperty OutlineExpanderHoverBackgroundColorProperty =
          BindableProperty.Create(nameof(OutlineExpanderHoverBackgroundColor), typeof(Color), typeof(OutlineView), Color.FromRgba(73, 69, 79, 20));

        private static readonly BindableProperty OutlineExpanderPressedBackgroundColorProperty =
         BindableProperty.Create(nameof(OutlineExpanderPressedBackgroundColor), typeof(Color), typeof(OutlineView), Color.FromRgba(73, 69, 79, 31));

        private static readonly BindableProperty OutlineExpanderIconBorderColorProperty =
         BindableProperty.Create(nameof(OutlineExpanderIconBorderColor), typeof(Color), typeof(OutlineView), Colors.Transparent);

        private static readonly BindableProperty OutlineExpanderHoverIconBorderColorProperty =
         BindableProperty.Create(nameof(OutlineExpanderHoverIconBorderColor), typeof(Color), typeof(OutlineView), Colors.Transparent);

        private static readonly BindableProperty OutlineExpanderPressedIconBorderColorProperty =
         BindableProperty.Create(nameof(OutlineExpanderPressedIconBorderColor), typeof(Color), typeof(OutlineView), Colors.Transparent);

        private static readonly BindableProperty OutlineExpanderIconBorderThicknessProperty =
          BindableProperty.Create(nameof(OutlineExpanderIconBorderThickness), typeof(double), typeof(OutlineView), 0d);

        private static readonly BindableProperty OutlineExpanderHoverIconBorderThicknessProperty =
         BindableProperty.Create(nameof(OutlineExpanderHoverIconBorderThickness), typeof(double), typeof(OutlineView), 0d);

        private static readonly BindableProperty OutlineExpanderPressedIconBorderThicknessProperty =
         BindableProperty.Create(nameof(OutlineExpanderPressedIconBorderThickness), typeof(double), typeof(OutlineView), 0d);

        private static readonly BindableProperty OutlineCloseButtonBackgroundColorProperty =
        BindableProperty.Create(nameof(OutlineCloseButtonBackgroundColor), typeof(Color), typeof(OutlineView), Colors.Transparent);

        private static readonly BindableProperty OutlineCloseButtonHoverBackgroundColorProperty =
        BindableProperty.Create(nameof(OutlineCloseButtonHoverBackgroundColor), typeof(Color), typeof(OutlineView), Color.FromRgba(73, 69, 79, 20));

        private static readonly BindableProperty OutlineCloseButtonPressedBackgroundColorProperty =
        BindableProperty.Create(nameof(OutlineCloseButtonPressedBackgroundColor), typeof(Color), typeof(OutlineView), Color.FromRgba(73, 69, 79, 31));

        private static readonly BindableProperty OutlineCloseButtonFontSizeProperty =
        BindableProperty.Create(nameof(OutlineCloseButtonFontSize), typeof(double), typeof(OutlineView), 24d);

        private static readonly BindableProperty OutlineCloseButtonIconBorderColorProperty =
        BindableProperty.Create(nameof(OutlineCloseButtonIconBorderColor), typeof(Color), typeof(OutlineView), Color.FromArgb("#49454F"));

        private static readonly BindableProperty OutlineCloseButtonHoverIconBorderColorProperty =
        BindableProperty.Create(nameof(OutlineCloseButtonHoverIconBorderColor), typeof(Color), typeof(OutlineView), Color.FromArgb("#49454F"));

        private static readonly BindableProperty OutlineCloseButtonPressedIconBorderColorProperty =
        BindableProperty.Create(nameof(OutlineCloseButtonPressedIconBorderColor), typeof(Color), typeof(OutlineView), Color.FromArgb("#49454F"));

        private static readonly BindableProperty OutlineCloseButtonIconBorderThicknessProperty =
        BindableProperty.Create(nameof(OutlineCloseButtonIconBorderThickness), typeof(double), typeof(OutlineView), 0d);

        private static readonly BindableProperty OutlineCloseButtonHoverIconBorderThicknessProperty =
        BindableProperty.Create(nameof(OutlineCloseButtonHoverIconBorderThickness), typeof(double), typeof(OutlineView), 0d);

        private static readonly BindableProperty OutlineCloseButtonPressedIconBorderThicknessProperty =
        BindableProperty.Create(nameof(OutlineCloseButtonPressedIconBorderThickness), typeof(double), typeof(OutlineView), 0d);

        private static readonly BindableProperty OutlineCloseButtonIconForegroundColorProperty =
        BindableProperty.Create(nameof(OutlineCloseButtonIconForegroundColor), typeof(Color), typeof(OutlineView), Color.FromArgb("#49454F"));

        private static readonly BindableProperty OutlineCloseButtonHoverIconForegroundColorProperty =
        BindableProperty.Create(nameof(OutlineCloseButtonHoverIconForegroundColor), typeof(Color), typeof(OutlineView), Color.FromArgb("#49454F"));

        private static readonly BindableProperty OutlineCloseButtonPressedIconForegroundColorProperty =
        BindableProperty.Create(nameof(OutlineCloseButtonPressedIconForegroundColor), typeof(Color), typeof(OutlineView), Color.FromArgb("#49454F"));

        private static readonly BindableProperty BookmarkMoreIconNormalForegroundColorProperty =
        BindableProperty.Create(nameof(BookmarkMoreIconNormalForegroundColor), typeof(Color), typeof(OutlineView), Color.FromArgb("#49454F"));

        private static readonly BindableProperty BookmarkMoreIconHoverForegroundColorProperty =
        BindableProperty.Create(nameof(BookmarkMoreIconHoverForegroundColor), typeof(Color), typeof(OutlineView), Color.FromArgb("#49454F"));

        private static readonly BindableProperty BookmarkMoreIconPressedForegroundColorProperty =
        BindableProperty.Create(nameof(BookmarkMoreIconPressedForegroundColor), typeof(Color), typeof(OutlineView), Color.FromArgb("#49454F"));

        private static readonly BindableProperty BookmarkMoreIconNormalBackgroundColorProperty =
        BindableProperty.Create(nameof(BookmarkMoreIconNormalBackgroundColor), typeof(Color), typeof(OutlineView), Colors.Transparent);

        private static readonly BindableProperty BookmarkMoreIconHoverBackgroundColorProperty =
        BindableProperty.Create(nameof(BookmarkMoreIconHoverBackgroundColor), typeof(Color), typeof(OutlineView), Colors.Transparent);

        private static readonly BindableProperty BookmarkMoreIconPressedBackgroundColorProperty =
        BindableProperty.Create(nameof(BookmarkMoreIconPressedBackgroundColor), typeof(Color), typeof(OutlineView), Color.FromArgb("#1F49454F"));

        private static readonly BindableProperty BookmarkEditMenuItemBackgroundColorProperty =
        BindableProperty.Create(nameof(BookmarkEditMenuItemBackgroundColor), typeof(Color), typeof(OutlineView), Color.FromArgb("#EEE8F4"));

        private static readonly BindableProperty BookmarkEditMenuItemIconColorProperty =
        BindableProperty.Create(nameof(BookmarkEditMenuItemIconColor), typeof(Color), typeof(OutlineView), Color.FromArgb("#1C1B1F"));

        private static readonly BindableProperty OutlineEditMenuItemHoverBackgroundColorProperty =
        BindableProperty.Create(nameof(OutlineEditMenuItemHoverBackgroundColor), typeof(Color), typeof(OutlineView), Color.FromArgb("#1C1B1F14"));

        private static readonly BindableProperty BookmarkButtonBackgroundColorProperty =
        BindableProperty.Create(nameof(BookmarkButtonBackgroundColor), typeof(Color), typeof(OutlineView), Color.FromArgb("#6750A4"));

        private static readonly BindableProperty BookmarkButtonForegroundColorProperty =
        BindableProperty.Create(nameof(BookmarkButtonForegroundColor), typeof(Color), typeof(OutlineView), Color.FromArgb("#FFFFFF"));

        private static readonly BindableProperty BookmarkButtonDisableBackgroundColorProperty =
        BindableProperty.Create(nameof(BookmarkButtonDisableBackgroundColor), typeof(Color), typeof(OutlineView), Color.FromRgba(28, 27, 31, 10));

        private static readonly BindableProperty BookmarkButtonDisableForegroundColorProperty =
        BindableProperty.Create(nameof(BookmarkButtonDisableForegroundColor), typeof(Color), typeof(OutlineView), Color.FromRgba(27, 31, 97, 96));

        private static readonly BindableProperty BookmarkEditMenuItemTextColorProperty =
        BindableProperty.Create(nameof(BookmarkEditMenuItemTextColor), typeof(Color), typeof(OutlineView), Color.FromArgb("#1C1B1F"));

        private static readonly BindableProperty OutlineNoOutLineNormalTextColorProperty =
        BindableProperty.Create("OutlineNoOutlineTextColor", typeof(Color), typeof(OutlineView), Color.FromArgb("#611C1B1F"));

        private static readonly BindableProperty BookmarkRenameCloseIconNormalBackgroundColorProperty =
        BindableProperty.Create(nameof(BookmarkRenameCloseIconNormalBackgroundColor), typeof(Color), typeof(OutlineView), Colors.Transparent);

        private static readonly BindableProperty BookmarkRenameCloseIconHoverBackgroundColorProperty =
        BindableProperty.Create(nameof(BookmarkRenameCloseIconHoverBackgroundColor), typeof(Color), typeof(OutlineView), Color.FromRgba(73, 69, 79, 20));

        private static readonly BindableProperty BookmarkRenameCloseIconPressedBackgroundColorProperty =
        BindableProperty.Create(nameof(BookmarkRenameCloseIconPressedBackgroundColor), typeof(Color), typeof(OutlineView), Color.FromRgba(73, 69, 79, 31));

        private static readonly BindableProperty BookmarkRenameCloseIconNormalForegroundColorProperty =
        BindableProperty.Create(nameof(BookmarkRenameCloseIconNormalForegroundColor), typeof(Color), typeof(OutlineView), Color.FromArgb("#1C1B1F"));

        private static readonly BindableProperty BookmarkRenameCloseIconHoverForegroundColorProperty =
        BindableProperty.Create(nameof(BookmarkRenameCloseIconHoverForegroundColor), typeof(Color), typeof(OutlineView), Color.FromArgb("#1C1B1F"));

        private static readonly BindableProperty BookmarkRenameCloseIconPressedForegroundColorProperty =
        BindableProperty.Create(nameof(BookmarkRenameCloseIconPressedForegroundColor), typeof(Color), typeof(OutlineView), Color.FromArgb("#49454F"));

        private static readonly BindableProperty BookmarkTextInputFocusedStrokeColorProperty =
        BindableProperty.Create(nameof(BookmarkTextInputFocusedStrokeColor), typeof(Color), typeof(OutlineView), Color.FromArgb("#6750A4"));

        private static readonly BindableProperty OutlineHoverColorProperty =
        BindableProperty.Create(nameof(OutlineHoverColor), typeof(Color), typeof(OutlineView), Color.FromArgb("#141C1B1F"));

        #endregion
    }
}
