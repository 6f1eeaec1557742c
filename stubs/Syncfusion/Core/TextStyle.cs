// Stand-in for Syncfusion.Maui.Core.Internals' TextStyle (the maker's plain text look).
using Syncfusion.Maui.Graphics.Internals;

namespace Syncfusion.Maui.Core.Internals
{
    /// <summary>The look of text.</summary>
    public class TextStyle : ITextElement
    {
        /// <inheritdoc/>
        public FontAttributes FontAttributes { get; set; }

        /// <inheritdoc/>
        public string FontFamily { get; set; } = string.Empty;

        /// <inheritdoc/>
        public double FontSize { get; set; } = 14;

        /// <inheritdoc/>
        public Color TextColor { get; set; } = Colors.Black;

        /// <inheritdoc/>
        public bool FontAutoScalingEnabled { get; set; } = true;
    }
}
