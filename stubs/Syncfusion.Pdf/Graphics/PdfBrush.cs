// Stand-in for the maker's PDF library (Syncfusion.Pdf.Graphics): what a field's background is filled with.
namespace Syncfusion.Pdf.Graphics
{
    /// <summary>The fill of a field's background.</summary>
    public abstract class PdfBrush
    {
    }
}
