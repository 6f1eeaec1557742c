// Stand-in for .NET MAUI's Microsoft.Maui.Controls.DateChangedEventArgs.
namespace Microsoft.Maui.Controls
{
    /// <summary>Event data of a date change.</summary>
    public class DateChangedEventArgs : EventArgs
    {
        public DateChangedEventArgs(DateTime oldDate, DateTime newDate)
        {
            this.OldDate = oldDate;
            this.NewDate = newDate;
        }

        public DateTime OldDate { get; }

        public DateTime NewDate { get; }
    }
}
