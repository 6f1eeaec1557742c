// Stand-in for .NET MAUI's Microsoft.Maui.Controls.ScrolledEventArgs.
namespace Microsoft.Maui.Controls
{
    /// <summary>Event data of a scroll.</summary>
    public class ScrolledEventArgs : EventArgs
    {
        public ScrolledEventArgs(double x, double y)
        {
            this.ScrollX = x;
            this.ScrollY = y;
        }

        public double ScrollX { get; }

        public double ScrollY { get; }
    }
}
