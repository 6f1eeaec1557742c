using Syncfusion.Maui.Graphics.Internals;

namespace Syncfusion.Maui.Toolbar
{
    /// <summary>
    /// Measures and draws the text, selection and hover of toolbar item views.
    /// </summary>
    internal static class ToolbarViewHelper
    {
        #region Constants

        private const string Ellipsis = "...";

        private const float CornerRadius = 4;

        #endregion

        #region Internal Methods

        /// <summary>
        /// Measures text in a text style.
        /// </summary>
        internal static Size GetTextSize(string text, ToolbarTextStyle textStyle)
        {
            // Null or empty text measures as zero, so an item without text takes no room.
            return string.IsNullOrEmpty(text) ? Size.Zero : text.Measure(textStyle);
        }

        /// <summary>
        /// Gets a value indicating whether the item's text is above or below its icon.
        /// </summary>
        internal static bool IsTextPositionTopOrBottom(SfToolbarItem toolbarItem)
        {
            return toolbarItem.TextPosition == ToolbarItemTextPosition.Top || toolbarItem.TextPosition == ToolbarItemTextPosition.Bottom;
        }

        /// <summary>
        /// Shortens text with an ellipsis until it fits the width.
        /// </summary>
        internal static string TrimText(string text, double width, ToolbarTextStyle textStyle)
        {
            // Text that already fits is returned unchanged, without an ellipsis.
            if (GetTextSize(text, textStyle).Width <= width)
            {
                return text;
            }

            // Drops one character at a time from the end and measures each candidate with the
            // ellipsis added. If not even one character fits, the ellipsis alone is returned
            // whatever its width.
            for (int length = text.Length - 1; length > 0; length--)
            {
                string trimmed = text.Substring(0, length) + Ellipsis;
                if (GetTextSize(trimmed, textStyle).Width <= width)
                {
                    return trimmed;
                }
            }

            return Ellipsis;
        }

        /// <summary>
        /// Draws text in a text style within the bounds.
        /// </summary>
        internal static void DrawText(ICanvas canvas, string text, ToolbarTextStyle textStyle, Rect bounds, HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment)
        {
            canvas.DrawText(text, bounds, horizontalAlignment, verticalAlignment, textStyle);
        }

        /// <summary>
        /// Draws the selection of an item.
        /// </summary>
        internal static void DrawSelection(ICanvas canvas, RectF dirtyRect, SfToolbarItem toolbarItem)
        {
            canvas.FillColor = toolbarItem.SelectionHighlightColor;
            // Selection and hover both fill the whole dirty rect with the same corner radius.
            canvas.FillRoundedRectangle(dirtyRect, CornerRadius);
        }

        /// <summary>
        /// Draws the hover of an item.
        /// </summary>
        internal static void DrawHover(ICanvas canvas, RectF dirtyRect, SfToolbarItem toolbarItem)
        {
            canvas.FillColor = toolbarItem.ItemHoverBackground;
            canvas.FillRoundedRectangle(dirtyRect, CornerRadius);
        }

        #endregion
    }
}
