// Stand-in for the maker's PDF library (Syncfusion.Pdf.Graphics): a fill of one colour, as a widget's /MK /BG gives it.
namespace Syncfusion.Pdf.Graphics
{
    /// <summary>A fill of one colour; a button field has one when its widget sets a background colour.</summary>
    public class PdfSolidBrush : PdfBrush
    {
    }
}
