// Stand-in for Syncfusion.Maui.Graphics.Internals.CanvasExtensions (the maker's drawing helpers): text drawn in the
// look of a text element (colour, size, family, weight and slant), called both as an extension and as a plain static method.
namespace Syncfusion.Maui.Graphics.Internals
{
    /// <summary>Draws on a canvas.</summary>
    public static class CanvasExtensions
    {
        /// <summary>Draws text in the look of a text element within a rectangle.</summary>
        public static void DrawText(this ICanvas canvas, string value, Rect rect, HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment, ITextElement textElement)
        {
            canvas.FontColor = textElement.TextColor;
            canvas.FontSize = (float)textElement.FontSize;
            canvas.Font = new Font(textElement.FontFamily, (textElement.FontAttributes & FontAttributes.Bold) != 0 ? FontWeights.Bold : FontWeights.Normal, (textElement.FontAttributes & FontAttributes.Italic) != 0 ? FontStyleType.Italic : FontStyleType.Normal);
            canvas.DrawString(value, (float)rect.X, (float)rect.Y, (float)rect.Width, (float)rect.Height, horizontalAlignment, verticalAlignment);
        }
    }
}
