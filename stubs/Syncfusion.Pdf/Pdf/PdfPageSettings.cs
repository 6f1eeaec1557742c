// Stand-in for the maker's PDF library (Syncfusion.Pdf): the settings of new pages; the viewer only names it in a using alias.
namespace Syncfusion.Pdf
{
    /// <summary>The settings of the pages of a new document; nothing in the viewer creates one.</summary>
    public class PdfPageSettings
    {
    }
}
