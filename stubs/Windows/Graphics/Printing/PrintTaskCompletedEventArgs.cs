// Stand-in for WinRT's Windows.Graphics.Printing.PrintTaskCompletedEventArgs (Windows SDK).
namespace Windows.Graphics.Printing
{
    /// <summary>Event data of a finished print task.</summary>
    public sealed class PrintTaskCompletedEventArgs
    {
    }
}
