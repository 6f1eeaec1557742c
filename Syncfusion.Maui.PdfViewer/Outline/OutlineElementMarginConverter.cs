using System.Globalization;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Gives the margin of an outline row from its indent.</summary>
    internal class OutlineElementMarginConverter : IValueConverter
    {
        /// <inheritdoc/>
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // Only the left edge is set; for example an indent of 24 gives Thickness(24, 0, 0, 0),
            // and a missing or non-double indent gives no margin.
            return new Thickness(value is double indent ? indent : 0, 0, 0, 0);
        }

        /// <inheritdoc/>
        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
