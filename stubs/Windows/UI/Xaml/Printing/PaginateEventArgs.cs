// Stand-in for WinUI's Microsoft.UI.Xaml.Printing.PaginateEventArgs (Windows App SDK).
using Windows.Graphics.Printing;

namespace Microsoft.UI.Xaml.Printing
{
    /// <summary>Event data of the pagination of a print document.</summary>
    public sealed class PaginateEventArgs : EventArgs
    {
        internal PaginateEventArgs(PrintTaskOptions printTaskOptions)
        {
            this.PrintTaskOptions = printTaskOptions;
        }

        /// <summary>Gets the options of the print task.</summary>
        public PrintTaskOptions PrintTaskOptions { get; }
    }
}
