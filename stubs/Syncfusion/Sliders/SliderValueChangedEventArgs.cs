// Stand-in for Syncfusion.Maui.Sliders' value event data (the maker's slider).
namespace Syncfusion.Maui.Sliders
{
    /// <summary>Event data of a slider value.</summary>
    public class SliderValueChangedEventArgs : EventArgs
    {
        public SliderValueChangedEventArgs(double oldValue, double newValue)
        {
            this.OldValue = oldValue;
            this.NewValue = newValue;
        }

        public double OldValue { get; }

        public double NewValue { get; }
    }
}
