// Stand-in for Syncfusion.Maui.Buttons.StateChangedEventArgs (the maker's button controls).
namespace Syncfusion.Maui.Buttons
{
    /// <summary>Event data of a state change of a check box.</summary>
    public class StateChangedEventArgs : EventArgs
    {
        internal StateChangedEventArgs(bool? isChecked)
        {
            this.IsChecked = isChecked;
        }

        public bool? IsChecked { get; }
    }
}
