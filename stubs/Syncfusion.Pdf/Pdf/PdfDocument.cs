// Stand-in for the maker's PDF library (Syncfusion.Pdf): a new document; the viewer only names it in a using alias.
namespace Syncfusion.Pdf
{
    /// <summary>A PDF document made from scratch; nothing in the viewer creates one.</summary>
    public class PdfDocument
    {
    }
}
