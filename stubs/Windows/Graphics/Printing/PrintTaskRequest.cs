// Stand-in for WinRT's Windows.Graphics.Printing.PrintTaskRequest (Windows SDK).
namespace Windows.Graphics.Printing
{
    /// <summary>The printer's request for a print job.</summary>
    public sealed class PrintTaskRequest
    {
        /// <summary>Gets the job the app created.</summary>
        internal PrintTask? Task { get; private set; }

        /// <summary>Creates the print job.</summary>
        public PrintTask CreatePrintTask(string title, PrintTaskSourceRequestedHandler handler)
        {
            this.Task = new PrintTask(title, handler);
            return this.Task;
        }
    }
}
