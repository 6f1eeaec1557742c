// Stand-in for the maker's PDF library (Syncfusion.Pdf): the text lines extracted from a page.
namespace Syncfusion.Pdf
{
    /// <summary>The lines of text of a page, in the order the page draws them.</summary>
    public class TextLineCollection
    {
        #region Properties

        /// <summary>Gets the lines.</summary>
        public List<TextLine> TextLine { get; } = new List<TextLine>();

        #endregion
    }
}
