// Stand-in for WinUI's Microsoft.UI.Xaml.Printing.AddPagesEventArgs (Windows App SDK).
namespace Microsoft.UI.Xaml.Printing
{
    /// <summary>Event data of the request to add the pages to print.</summary>
    public sealed class AddPagesEventArgs : EventArgs
    {
    }
}
