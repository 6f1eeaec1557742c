// Stand-in for Syncfusion.Maui.Sliders' SfSlider (the maker's slider): a value kept within its range that raises
// ValueChanged, at once or, with deferred update, once the value has rested for the delay; the host drags it through
// SetValueByUser, which ends the change (ValueChangeEnd).
using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.Sliders
{
    /// <summary>Picks a value in a range.</summary>
    public class SfSlider : SfView
    {
        public static readonly BindableProperty MinimumProperty = BindableProperty.Create(nameof(Minimum), typeof(double), typeof(SfSlider), 0d, propertyChanged: OnRangeChanged);
        public static readonly BindableProperty MaximumProperty = BindableProperty.Create(nameof(Maximum), typeof(double), typeof(SfSlider), 1d, propertyChanged: OnRangeChanged);
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(double), typeof(SfSlider), 0d, coerceValue: CoerceValue, propertyChanged: OnValueChanged);

        private int pendingChange;

        /// <summary>Occurs when the value changes.</summary>
        public event EventHandler<SliderValueChangedEventArgs>? ValueChanged;

        /// <summary>Occurs when the user ends a change of the value.</summary>
        public event EventHandler<SliderValueChangedEventArgs>? ValueChangeEnd;

        /// <summary>Gets or sets the smallest value.</summary>
        public double Minimum { get => (double)this.GetValue(MinimumProperty); set => this.SetValue(MinimumProperty, value); }

        /// <summary>Gets or sets the largest value.</summary>
        public double Maximum { get => (double)this.GetValue(MaximumProperty); set => this.SetValue(MaximumProperty, value); }

        /// <summary>Gets or sets the value, kept within the range.</summary>
        public double Value { get => (double)this.GetValue(ValueProperty); set => this.SetValue(ValueProperty, value); }

        /// <summary>Gets or sets a value indicating whether ValueChanged waits until the value rests.</summary>
        public bool EnableDeferredUpdate { get; set; }

        /// <summary>Gets or sets how long, in milliseconds, the value rests before a deferred ValueChanged.</summary>
        public int DeferredUpdateDelay { get; set; } = 500;

        /// <summary>Gets or sets the distance between the ticks and labels (0 for none).</summary>
        public double Interval { get; set; }

        /// <summary>Gets or sets the look of the track.</summary>
        public SliderTrackStyle TrackStyle { get; set; } = new SliderTrackStyle();

        /// <summary>Gets or sets the look of the thumb.</summary>
        public SliderThumbStyle ThumbStyle { get; set; } = new SliderThumbStyle();

        /// <summary>Gets or sets the look of the thumb's overlay.</summary>
        public SliderThumbOverlayStyle ThumbOverlayStyle { get; set; } = new SliderThumbOverlayStyle();

        /// <summary>Sets the value as a drag by the user does, then ends the change.</summary>
        public void SetValueByUser(double value)
        {
            double old = this.Value;
            this.Value = value;
            this.ValueChangeEnd?.Invoke(this, new SliderValueChangedEventArgs(old, this.Value));
        }

        private static object CoerceValue(BindableObject bindable, object value)
        {
            SfSlider slider = (SfSlider)bindable;
            return Math.Clamp((double)value, Math.Min(slider.Minimum, slider.Maximum), Math.Max(slider.Minimum, slider.Maximum));
        }

        private static void OnRangeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SfSlider slider = (SfSlider)bindable;
            slider.Value = slider.Value;
        }

        private static void OnValueChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SfSlider slider = (SfSlider)bindable;
            var args = new SliderValueChangedEventArgs((double)oldValue, (double)newValue);
            if (!slider.EnableDeferredUpdate)
            {
                slider.ValueChanged?.Invoke(slider, args);
                return;
            }

            int change = ++slider.pendingChange;
            slider.Dispatcher.DispatchDelayed(TimeSpan.FromMilliseconds(slider.DeferredUpdateDelay), () =>
            {
                if (change == slider.pendingChange)
                {
                    slider.ValueChanged?.Invoke(slider, args);
                }
            });
        }
    }
}
