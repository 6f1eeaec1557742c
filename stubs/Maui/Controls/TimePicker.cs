// Stand-in for .NET MAUI's Microsoft.Maui.Controls.TimePicker: the time it shows, TimeSelected when it changes, and
// the look of its text (a style target of the theme XAML too).
namespace Microsoft.Maui.Controls
{
    /// <summary>A view that picks a time of day.</summary>
    public class TimePicker : View
    {
        /// <summary>
        /// Any TimeSpan is accepted here, unlike MAUI, which rejects negatives and 24 hours or
        /// more.
        /// </summary>
        public static readonly BindableProperty TimeProperty = BindableProperty.Create(nameof(Time), typeof(TimeSpan), typeof(TimePicker), TimeSpan.Zero, BindingMode.TwoWay, propertyChanged: OnTimeChanged);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(TimePicker), null);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(TimePicker), 14d);
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(TimePicker), null);
        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(TimePicker), FontAttributes.None);

        /// <summary>Occurs when the time changes.</summary>
        public event EventHandler<TimeChangedEventArgs>? TimeSelected;

        /// <summary>Gets or sets the time.</summary>
        public TimeSpan Time { get => (TimeSpan)this.GetValue(TimeProperty); set => this.SetValue(TimeProperty, value); }

        public Color TextColor { get => (Color)this.GetValue(TextColorProperty); set => this.SetValue(TextColorProperty, value); }

        public double FontSize { get => (double)this.GetValue(FontSizeProperty); set => this.SetValue(FontSizeProperty, value); }

        public string FontFamily { get => (string)this.GetValue(FontFamilyProperty); set => this.SetValue(FontFamilyProperty, value); }

        public FontAttributes FontAttributes { get => (FontAttributes)this.GetValue(FontAttributesProperty); set => this.SetValue(FontAttributesProperty, value); }

        private static void OnTimeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            TimePicker picker = (TimePicker)bindable;
            picker.TimeSelected?.Invoke(picker, new TimeChangedEventArgs((TimeSpan)oldValue, (TimeSpan)newValue));
        }
    }
}
