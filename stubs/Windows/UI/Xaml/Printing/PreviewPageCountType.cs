// Stand-in for WinUI's Microsoft.UI.Xaml.Printing.PreviewPageCountType (Windows App SDK).
namespace Microsoft.UI.Xaml.Printing
{
    /// <summary>Whether a preview page count is final.</summary>
    public enum PreviewPageCountType
    {
        /// <summary>The count is final.</summary>
        Final,

        /// <summary>The count may grow.</summary>
        Intermediate,
    }
}
