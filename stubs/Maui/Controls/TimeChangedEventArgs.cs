// Stand-in for .NET MAUI's Microsoft.Maui.Controls.TimeChangedEventArgs.
namespace Microsoft.Maui.Controls
{
    /// <summary>Event data of a time change.</summary>
    public class TimeChangedEventArgs : EventArgs
    {
        public TimeChangedEventArgs(TimeSpan oldTime, TimeSpan newTime)
        {
            this.OldTime = oldTime;
            this.NewTime = newTime;
        }

        public TimeSpan OldTime { get; }

        public TimeSpan NewTime { get; }
    }
}
