// Stand-in for the maker's PDF library (Syncfusion.Pdf.Graphics): how a text field aligns its text (its /Q entry).
namespace Syncfusion.Pdf.Graphics
{
    /// <summary>The horizontal alignment of a text field's text.</summary>
    public enum PdfTextAlignment
    {
        /// <summary>Left aligned (quadding 0).</summary>
        Left,

        /// <summary>Centred (quadding 1).</summary>
        Center,

        /// <summary>Right aligned (quadding 2).</summary>
        Right,
    }
}
