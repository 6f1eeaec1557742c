/*
 * Rotates a glyph half a turn in a right-to-left layout, mirroring its direction; conversion back
 * is not supported.
 */
using System.Globalization;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Turns an icon half round in a right-to-left layout.</summary>
    internal class FlowDirectionToRotationConverter : IValueConverter
    {
        /// <inheritdoc/>
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // Anything else, including null and MatchParent, gives no rotation.
            return value is FlowDirection.RightToLeft ? 180d : 0d;
        }

        /// <inheritdoc/>
        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
