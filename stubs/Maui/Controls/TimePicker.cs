// Stand-in for .NET MAUI's Microsoft.Maui.Controls.TimePicker (a style target of the theme XAML here: text colour only).
namespace Microsoft.Maui.Controls
{
    /// <summary>A time picker; only its text colour is used.</summary>
    public class TimePicker : View
    {
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(TimePicker), null);

        public Color TextColor { get => (Color)this.GetValue(TextColorProperty); set => this.SetValue(TextColorProperty, value); }
    }
}
