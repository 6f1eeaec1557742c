// Stand-in for Syncfusion.Maui.Inputs.NumericEntryValueChangedEventArgs (the maker's input controls).
namespace Syncfusion.Maui.Inputs
{
    /// <summary>Event data of a value change of a numeric entry.</summary>
    public class NumericEntryValueChangedEventArgs : EventArgs
    {
        internal NumericEntryValueChangedEventArgs(double? newValue, double? oldValue)
        {
            this.NewValue = newValue;
            this.OldValue = oldValue;
        }

        public double? NewValue { get; }

        public double? OldValue { get; }
    }
}
