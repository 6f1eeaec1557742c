// Stand-in for WinRT's Windows.Graphics.Printing.PrintManager (Windows SDK): the print manager of a window. The stand-in's printer
// writes the printed pages as PNG files into OutputFolder (the temporary folder when it is not set).
using Windows.Foundation;

namespace Windows.Graphics.Printing
{
    /// <summary>The print manager of a window.</summary>
    public sealed class PrintManager
    {
        /// <summary>Occurs when the user starts printing from the print dialog.</summary>
        public event TypedEventHandler<PrintManager, PrintTaskRequestedEventArgs>? PrintTaskRequested;

        /// <summary>Gets or sets the folder the printer stand-in writes the printed pages into.</summary>
        public static string? OutputFolder { get; set; }

        /// <summary>Asks the app for a print job and prints it; returns whether a job was printed.</summary>
        internal async Task<bool> PrintAsync()
        {
            var args = new PrintTaskRequestedEventArgs();
            this.PrintTaskRequested?.Invoke(this, args);
            if (args.Request.Task == null)
            {
                return false;
            }

            await args.Request.Task.RunAsync().ConfigureAwait(false);
            return true;
        }
    }
}
