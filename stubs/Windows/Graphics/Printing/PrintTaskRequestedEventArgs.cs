// Stand-in for WinRT's Windows.Graphics.Printing.PrintTaskRequestedEventArgs (Windows SDK).
namespace Windows.Graphics.Printing
{
    /// <summary>Event data of the printer's request for a print job.</summary>
    public sealed class PrintTaskRequestedEventArgs
    {
        /// <summary>Gets the request.</summary>
        public PrintTaskRequest Request { get; } = new PrintTaskRequest();
    }
}
