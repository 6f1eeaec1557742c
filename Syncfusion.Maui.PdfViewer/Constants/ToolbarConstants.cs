/*
 * Holds the fixed sizes, in device-independent units, that the PDF viewer toolbars, menus, dialogs
 * and list views use for layout.
 */
namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// The fields are static but neither readonly nor const, so any assignment changes the value
    /// for every later reader across the viewer.
    /// </summary>
    internal static class ToolbarConstants
    {
        #region Height
        /// <summary>
        /// 64 equals the height of a ToolbarColorIcon swatch cell: 32 plus 16 above and 16 below.
        /// </summary>
        internal static double BottomToolbarHeight = 64;

        internal static double MoreOptionToolbarWidth = 177;

        internal static double MoreOptionToolbarTopMargin = 52;

        /// <summary>
        /// 196 matches the row width ToolbarButtonIcon uses for stamp or view-mode rows, and the
        /// 176 in ListViewWidthDesktop matches its default row width.
        /// </summary>
        internal static double StampListViewToolbarWidth = 196;

        internal static double ListViewToolbarTopMargin = 105;

        internal static double StampTabViewHeightMobile = 349;

        internal static double StampTabViewHeightTablet = 398;

        internal static double StampTabViewTopMarginMobile = 21;

        internal static double StampTabViewTopMarginTablet = 30;

        internal static double StampTabBarHeight = 48;

        internal static double MatchCaseMenuWidth = 155;

        internal static double MatchCaseMenuHeight = 56;

        internal static double SearchDialogWidth = 437;

        /// <summary>
        /// The only int here; ToolbarButtonIcon uses 40 as its button height, and its 24-unit
        /// glyphs with 8 padding per side add up to this size.
        /// </summary>
        internal static int IconSize = 40;

        internal static double TopToolbarDesktopHeight = 57;

        internal static double StampListViewHeightDesktop = 196;

        internal static double StampListViewItemHeightDesktop = 196;

        internal static double SignatureViewWidthDesktop = 230;

        internal static double ListViewWidthDesktop = 176;

        internal static double ColorPickerDesktop = 316;

        internal static double FontSizeListView = 88;

        internal static double StampListViewHeightMobilePortrait = 260;

        internal static double StickyNoteIconListView = 177;

        #endregion Height

        #region Width

        internal static double SignaturePadDialogWidthRequest = 280;

        internal static double OutlineLabelWidthRequest = 284;

        internal static double SearchDialogLabelWidthRequest = 304;

        internal static double IntegratedSignatureViewlabelWidthRequest = 270;

        internal static double SignatureSwipeViewLabelWidthRequest = 230;

        internal static double PageListViewLabelItemsWidthRequest = 126;

        internal static double StickyNoteIconListViewLabelItemsWidthRequest = 127;

        internal static double ViewModeOptionsLabelItemsWidthRequest = 147;

        internal static double ShapeAnnotationListViewLabelItemsWidthRequest = 120;

        internal static double TextMarkupAnnotationListViewLabelItemsWidthRequest = 120;

        /// <summary>
        /// ToolbarButtonIcon subtracts 3 from this for name-first stamp rows, giving a 140-unit
        /// name label.
        /// </summary>
        internal static double ToolBarButtonIconLabelWidthRequest = 143;

        #endregion Width
    }
}
