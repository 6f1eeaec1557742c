// Stand-in for the maker's PDF library (Syncfusion.Pdf): a line of extracted text.
using Syncfusion.Drawing;

namespace Syncfusion.Pdf
{
    /// <summary>A line of text: its words and the spaces between them, in reading order.</summary>
    public class TextLine
    {
        #region Properties

        /// <summary>Gets the text of the line: the texts of its words one after another.</summary>
        public string Text { get; internal set; } = string.Empty;

        /// <summary>Gets or sets the bounds of the line in page points (origin at the top left of the unrotated page).</summary>
        public RectangleF Bounds { get; set; }

        /// <summary>Gets the words of the line and the spaces between them.</summary>
        public List<TextWord> WordCollection { get; } = new List<TextWord>();

        #endregion
    }
}
