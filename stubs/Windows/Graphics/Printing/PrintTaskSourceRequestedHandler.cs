// Stand-in for WinRT's Windows.Graphics.Printing.PrintTaskSourceRequestedHandler (Windows SDK).
namespace Windows.Graphics.Printing
{
    /// <summary>Handles the printer's request for the document source.</summary>
    public delegate void PrintTaskSourceRequestedHandler(PrintTaskSourceRequestedArgs args);
}
