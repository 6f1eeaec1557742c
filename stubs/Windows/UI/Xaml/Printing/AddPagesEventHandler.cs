// Stand-in for WinUI's Microsoft.UI.Xaml.Printing.AddPagesEventHandler (Windows App SDK).
namespace Microsoft.UI.Xaml.Printing
{
    /// <summary>Handles the request to add the pages to print.</summary>
    public delegate void AddPagesEventHandler(object sender, AddPagesEventArgs e);
}
