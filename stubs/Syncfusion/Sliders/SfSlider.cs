// Stand-in for Syncfusion.Maui.Sliders.SfSlider (the maker's slider): a value within a range, kept within it; the host drags it through SetValueByUser, which ends the change.
using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.Sliders
{
    /// <summary>Picks a value within a range.</summary>
    public class SfSlider : SfView
    {
        public static readonly BindableProperty MinimumProperty = BindableProperty.Create(nameof(Minimum), typeof(double), typeof(SfSlider), 0d);
        public static readonly BindableProperty MaximumProperty = BindableProperty.Create(nameof(Maximum), typeof(double), typeof(SfSlider), 1d);
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(double), typeof(SfSlider), 0d, coerceValue: (b, v) => Math.Clamp((double)v, ((SfSlider)b).Minimum, Math.Max(((SfSlider)b).Minimum, ((SfSlider)b).Maximum)));

        /// <summary>Occurs when the user ends a change of the value.</summary>
        public event EventHandler<SliderValueChangedEventArgs>? ValueChangeEnd;

        public double Minimum { get => (double)this.GetValue(MinimumProperty); set => this.SetValue(MinimumProperty, value); }

        public double Maximum { get => (double)this.GetValue(MaximumProperty); set => this.SetValue(MaximumProperty, value); }

        public double Value { get => (double)this.GetValue(ValueProperty); set => this.SetValue(ValueProperty, value); }

        /// <summary>Gets or sets the distance between the ticks and labels (0 for none).</summary>
        public double Interval { get; set; }

        public SliderTrackStyle TrackStyle { get; set; } = new SliderTrackStyle();

        public SliderThumbStyle ThumbStyle { get; set; } = new SliderThumbStyle();

        public SliderThumbOverlayStyle ThumbOverlayStyle { get; set; } = new SliderThumbOverlayStyle();

        /// <summary>Sets the value as a drag by the user does, then ends the change.</summary>
        public void SetValueByUser(double value)
        {
            double old = this.Value;
            this.Value = value;
            this.ValueChangeEnd?.Invoke(this, new SliderValueChangedEventArgs(old, this.Value));
        }
    }
}
