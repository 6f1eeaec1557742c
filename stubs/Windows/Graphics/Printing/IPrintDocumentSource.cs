// Stand-in for WinRT's Windows.Graphics.Printing.IPrintDocumentSource (Windows SDK): what the printer prints from.
namespace Windows.Graphics.Printing
{
    /// <summary>A source of pages to print.</summary>
    public interface IPrintDocumentSource
    {
        /// <summary>Hands the printer the pages to print.</summary>
        internal Task<IReadOnlyList<Microsoft.UI.Xaml.UIElement>> PrintAsync(PrintTaskOptions options);
    }
}
