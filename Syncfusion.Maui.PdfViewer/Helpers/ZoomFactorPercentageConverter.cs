/*
 * Formats a zoom factor as a whole-number percentage for display; conversion back is not
 * supported.
 */
using System.Globalization;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Shows a zoom factor as a percentage.</summary>
    internal class ZoomFactorPercentageConverter : IValueConverter
    {
        /// <inheritdoc/>
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // Scaling comes before rounding, so 1.256 gives 126%; null or any non-double value
            // shows as empty text.
            return value is double zoomFactor ? $"{Math.Round(zoomFactor * 100)}%" : string.Empty;
        }

        /// <inheritdoc/>
        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
