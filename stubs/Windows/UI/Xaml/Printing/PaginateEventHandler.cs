// Stand-in for WinUI's Microsoft.UI.Xaml.Printing.PaginateEventHandler (Windows App SDK).
namespace Microsoft.UI.Xaml.Printing
{
    /// <summary>Handles the pagination of a print document.</summary>
    public delegate void PaginateEventHandler(object sender, PaginateEventArgs e);
}
