/*
 * Negates a boolean the same way in both directions, so a two-way binding round-trips.
 */
using System.Globalization;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Gives the opposite of a boolean.</summary>
    internal class InverseBooleanConverter : IValueConverter
    {
        /// <inheritdoc/>
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // Null or a non-boolean value counts as false and gives true.
            return value is not true;
        }

        /// <inheritdoc/>
        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            return value is not true;
        }
    }
}
