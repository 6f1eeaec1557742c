// Stand-in for WinUI's Microsoft.UI.Xaml.Printing.GetPreviewPageEventArgs (Windows App SDK).
namespace Microsoft.UI.Xaml.Printing
{
    /// <summary>Event data of a request for a preview page.</summary>
    public sealed class GetPreviewPageEventArgs : EventArgs
    {
        internal GetPreviewPageEventArgs(int pageNumber)
        {
            this.PageNumber = pageNumber;
        }

        /// <summary>Gets the number (from 1) of the page wanted.</summary>
        public int PageNumber { get; }
    }
}
