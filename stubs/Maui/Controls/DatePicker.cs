// Stand-in for .NET MAUI's Microsoft.Maui.Controls.DatePicker: the date it shows (today at first), DateSelected when
// it changes, and the look of its text (a style target of the theme XAML too).
namespace Microsoft.Maui.Controls
{
    /// <summary>A view that picks a date.</summary>
    public class DatePicker : View
    {
        public static readonly BindableProperty DateProperty = BindableProperty.Create(nameof(Date), typeof(DateTime), typeof(DatePicker), default(DateTime), BindingMode.TwoWay, propertyChanged: OnDateChanged, defaultValueCreator: bindable => DateTime.Today);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(DatePicker), null);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(DatePicker), 14d);
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(DatePicker), null);
        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(DatePicker), FontAttributes.None);

        /// <summary>Occurs when the date changes.</summary>
        public event EventHandler<DateChangedEventArgs>? DateSelected;

        /// <summary>Gets or sets the date.</summary>
        public DateTime Date { get => (DateTime)this.GetValue(DateProperty); set => this.SetValue(DateProperty, value); }

        public Color TextColor { get => (Color)this.GetValue(TextColorProperty); set => this.SetValue(TextColorProperty, value); }

        public double FontSize { get => (double)this.GetValue(FontSizeProperty); set => this.SetValue(FontSizeProperty, value); }

        public string FontFamily { get => (string)this.GetValue(FontFamilyProperty); set => this.SetValue(FontFamilyProperty, value); }

        public FontAttributes FontAttributes { get => (FontAttributes)this.GetValue(FontAttributesProperty); set => this.SetValue(FontAttributesProperty, value); }

        private static void OnDateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            DatePicker picker = (DatePicker)bindable;
            picker.DateSelected?.Invoke(picker, new DateChangedEventArgs((DateTime)oldValue, (DateTime)newValue));
        }
    }
}
