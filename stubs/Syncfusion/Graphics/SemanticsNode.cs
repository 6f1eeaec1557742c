// Stand-in for Syncfusion.Maui.Graphics.Internals (the maker's drawing helpers): semantics nodes, the text
// element interface, and text measuring (drawing: CanvasExtensions).
using Microsoft.Maui.Controls;

namespace Syncfusion.Maui.Graphics.Internals
{
    /// <summary>A region that a screen reader reads.</summary>
    public class SemanticsNode
    {
        public int Id { get; set; }

        public string Text { get; set; } = string.Empty;

        public Rect Bounds { get; set; }

        public bool IsTouchEnabled { get; set; } = true;

        public Action<SemanticsNode>? OnClick { get; set; }
    }

    /// <summary>An element that describes the look of text.</summary>
    public interface ITextElement
    {
        FontAttributes FontAttributes { get; }

        string FontFamily { get; }

        double FontSize { get; }

        Color TextColor { get; }

        bool FontAutoScalingEnabled => true;
    }

    /// <summary>Measures text of a text element.</summary>
    public static class StringExtensions
    {
        /// <summary>Measures text in the look of a text element.</summary>
        public static Size Measure(this string text, ITextElement textElement)
        {
            return TextMeasurer.Measure(text, textElement.FontSize, textElement.FontAttributes);
        }
    }
}
