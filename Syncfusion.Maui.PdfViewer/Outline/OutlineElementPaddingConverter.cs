using System.Globalization;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Gives the padding of an outline row: a row without an expander is indented by the expander's width.</summary>
    internal class OutlineElementPaddingConverter : IValueConverter
    {
        /// <inheritdoc/>
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // Only true means the row has children; null or false gets a 40-unit left padding to
            // fill the place of the hidden expander.
            return value is true ? new Thickness(0) : new Thickness(40, 0, 0, 0);
        }

        /// <inheritdoc/>
        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
