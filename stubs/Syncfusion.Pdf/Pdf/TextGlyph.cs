// Stand-in for the maker's PDF library (Syncfusion.Pdf): one character of an extracted word.
using Syncfusion.Drawing;

namespace Syncfusion.Pdf
{
    /// <summary>One character of a word, with its bounds in page points (origin at the top left of the unrotated page).</summary>
    public class TextGlyph
    {
        #region Constructor

        /// <summary>Creates a glyph with its bounds.</summary>
        internal TextGlyph(RectangleF bounds)
        {
            this.Bounds = bounds;
        }

        #endregion

        #region Properties

        /// <summary>Gets the bounds of the character.</summary>
        public RectangleF Bounds { get; }

        #endregion
    }
}
