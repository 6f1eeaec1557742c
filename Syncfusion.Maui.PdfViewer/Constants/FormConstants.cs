namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The sizes and colours the form field views share.</summary>
    internal static class FormConstants
    {
        /// <summary>Gets the background of a field without its own.</summary>
        internal static Color DefaultBackgroundColor => Color.FromRgba(207, 219, 255, 255);

        /// <summary>Gets the height of an item of a list.</summary>
        internal static double DefaultItemHeight => 25;

        /// <summary>Gets the largest height of a combo box's list.</summary>
        internal static double MaxComboBoxListViewHeight => 200;

        /// <summary>Gets the smallest height of a combo box's list.</summary>
        internal static double MiniComboBoxListViewHeight => 25;

        /// <summary>Gets the padding around a combo box's list.</summary>
        internal static double ComboBoxListViewContainerPadding => 4;
    }
}
