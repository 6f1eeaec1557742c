using System.Globalization;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Gives the expander glyph of an outline row: down when expanded, else pointing into the text (mirrored right to left).</summary>
    internal class OutlineElementExpandIconConverter : IValueConverter
    {
        /// <summary>Gets or sets a value indicating whether the layout is right to left.</summary>
        internal bool IsRTL { get; set; }

        /// <inheritdoc/>
        public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // Only a boxed true counts as expanded; null or any other value gives the collapsed
            // glyph.
            if (value is true)
            {
                return "\uE704";
            }

            // IsRTL is a plain property, so a change shows only after the list view refreshes its
            // rows and this runs again.
            return this.IsRTL ? ToolbarMaterialFontName.LeftArrow : ToolbarMaterialFontName.RightArrow;
        }

        /// <inheritdoc/>
        public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
