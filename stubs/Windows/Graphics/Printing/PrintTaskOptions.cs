// Stand-in for WinRT's Windows.Graphics.Printing.PrintTaskOptions (Windows SDK).
namespace Windows.Graphics.Printing
{
    /// <summary>The options of a print task.</summary>
    public sealed class PrintTaskOptions
    {
        /// <summary>Gets or sets the print quality.</summary>
        public PrintQuality PrintQuality { get; set; }
    }
}
