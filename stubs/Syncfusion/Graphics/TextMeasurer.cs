// Stand-in for Syncfusion.Maui.Graphics.Internals.TextMeasurer (the maker's drawing helpers): measures text in the
// look of a text element, by the plain estimate of the MAUI stand-in's text measuring.
namespace Syncfusion.Maui.Graphics.Internals
{
    /// <summary>Measures text.</summary>
    public class TextMeasurer
    {
        /// <summary>Creates a text measurer.</summary>
        public static TextMeasurer CreateTextMeasurer()
        {
            return new TextMeasurer();
        }

        /// <summary>Measures text in the look of a text element.</summary>
        public Size MeasureText(string text, ITextElement textElement)
        {
            return Measure(text, textElement.FontSize, textElement.FontAttributes);
        }

        /// <summary>Measures text at a font size, wrapped within the width when it is finite.</summary>
        internal static Size Measure(string? text, double fontSize, FontAttributes attributes = FontAttributes.None, double widthConstraint = double.PositiveInfinity)
        {
            return Microsoft.Maui.Controls.TextMeasurer.Measure(text, fontSize, attributes, widthConstraint);
        }
    }
}
