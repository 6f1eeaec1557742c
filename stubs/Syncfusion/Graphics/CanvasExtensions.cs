// Stand-in for Syncfusion.Maui.Graphics.Internals.CanvasExtensions (the maker's drawing helpers). Called as a
// plain static method here, so that it does not compete with TextElementExtensions.DrawText as an extension.
namespace Syncfusion.Maui.Graphics.Internals
{
    /// <summary>Draws on a canvas.</summary>
    public static class CanvasExtensions
    {
        /// <summary>Draws text in the look of a text element within a rectangle.</summary>
        public static void DrawText(ICanvas canvas, string value, Rect rect, HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment, ITextElement textElement)
        {
            TextElementExtensions.DrawText(canvas, value, rect, horizontalAlignment, verticalAlignment, textElement);
        }
    }
}
