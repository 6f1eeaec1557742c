namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Represents the helpers of colours, texts and touch points that the layouts and views share.
    /// </summary>
    internal static class ImageHelper
    {
        #region Fields

        /// <summary>The font size of toolbar texts when the style gives none.</summary>
        private const double DefaultToolbarFontSize = 14;

        /// <summary>The font size of text annotations when the style gives none.</summary>
        private const double DefaultAnnotationFontSize = 20;

        #endregion

        #region Internal methods

        /// <summary>
        /// Gets a touch point in the left-to-right coordinates of a view that may be mirrored.
        /// </summary>
        /// <param name="point">The point as touched.</param>
        /// <param name="isRTL">Whether the view is laid out from right to left.</param>
        /// <param name="width">The width of the view.</param>
        /// <returns>The point.</returns>
        internal static Point GetActualTouchPoint(Point point, bool isRTL, double width)
        {
            // Only X is mirrored across the width: width 400 and a touch at x 100 give 300.
            return isRTL ? new Point(width - point.X, point.Y) : point;
        }

        /// <summary>
        /// Gets the colour of a brush; a missing or non-solid brush is transparent.
        /// </summary>
        /// <param name="brush">The brush.</param>
        /// <returns>The colour.</returns>
        internal static Color BrushToColorConverter(Brush? brush)
        {
            // Gradient and other non-solid brushes give transparent, not one of their colours.
            return brush is SolidColorBrush { Color: not null } solid ? solid.Color : Colors.Transparent;
        }

        /// <summary>
        /// Gets the font size of a text; a size not set gives the default of toolbar or annotation texts.
        /// </summary>
        /// <param name="fontSize">The font size of the style.</param>
        /// <param name="isToolbarText">Whether the text is a toolbar text.</param>
        /// <returns>The font size.</returns>
        internal static double GetTextFontSize(double fontSize, bool isToolbarText)
        {
            // A size of zero or less counts as not set.
            return fontSize > 0 ? fontSize : isToolbarText ? DefaultToolbarFontSize : DefaultAnnotationFontSize;
        }

        /// <summary>
        /// Gets a copy of a text style at another font size.
        /// </summary>
        /// <param name="textStyle">The text style.</param>
        /// <param name="fontSize">The font size.</param>
        /// <returns>The copy.</returns>
        internal static ImageEditorTextStyle GetTextStyle(ImageEditorTextStyle textStyle, float fontSize)
        {
            // Only these four properties are copied; any other property of the style stays at its
            // default in the copy.
            return new ImageEditorTextStyle
            {
                TextColor = textStyle.TextColor,
                FontSize = fontSize,
                FontAttributes = textStyle.FontAttributes,
                FontFamily = textStyle.FontFamily,
            };
        }

        /// <summary>
        /// Gets the colour of a new annotation: the first colour of the default palette.
        /// </summary>
        /// <returns>The colour.</returns>
        internal static Color GetAnnotationDefaultColor()
        {
            return Color.FromArgb("#E53935");
        }

        /// <summary>
        /// Gets a colour with another opacity.
        /// </summary>
        /// <param name="color">The colour.</param>
        /// <param name="alpha">The opacity, from 0 to 1.</param>
        /// <returns>The colour.</returns>
        internal static Color GetColorWithAlpha(Color color, double alpha)
        {
            // The alpha replaces the colour's own alpha rather than multiplying it.
            return color.WithAlpha((float)alpha);
        }

        #endregion
    }
}
