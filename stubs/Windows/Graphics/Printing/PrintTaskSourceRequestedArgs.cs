// Stand-in for WinRT's Windows.Graphics.Printing.PrintTaskSourceRequestedArgs (Windows SDK).
namespace Windows.Graphics.Printing
{
    /// <summary>Event data of the printer's request for the document source.</summary>
    public sealed class PrintTaskSourceRequestedArgs
    {
        /// <summary>Gets the source the app gave.</summary>
        internal IPrintDocumentSource? Source { get; private set; }

        /// <summary>Gives the printer the document source.</summary>
        public void SetSource(IPrintDocumentSource? source)
        {
            this.Source = source;
        }
    }
}
