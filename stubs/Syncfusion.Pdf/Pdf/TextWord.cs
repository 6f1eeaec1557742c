// Stand-in for the maker's PDF library (Syncfusion.Pdf): a word of an extracted line.
using Syncfusion.Drawing;

namespace Syncfusion.Pdf
{
    /// <summary>A word of a line, or the space between two words; one glyph for each character of its text.</summary>
    public class TextWord
    {
        #region Properties

        /// <summary>Gets the text of the word (" " for a space).</summary>
        public string Text { get; internal set; } = string.Empty;

        /// <summary>Gets the bounds of the word in page points (origin at the top left of the unrotated page).</summary>
        public RectangleF Bounds { get; internal set; }

        /// <summary>Gets the characters of the word, in the order of its text.</summary>
        public List<TextGlyph> Glyphs { get; } = new List<TextGlyph>();

        #endregion
    }
}
