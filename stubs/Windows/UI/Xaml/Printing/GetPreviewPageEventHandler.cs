// Stand-in for WinUI's Microsoft.UI.Xaml.Printing.GetPreviewPageEventHandler (Windows App SDK).
namespace Microsoft.UI.Xaml.Printing
{
    /// <summary>Handles a request for a preview page.</summary>
    public delegate void GetPreviewPageEventHandler(object sender, GetPreviewPageEventArgs e);
}
