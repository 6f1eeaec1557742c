// Stand-in for .NET MAUI's Microsoft.Maui.Controls.DatePicker (a style target of the theme XAML here: text colour only).
namespace Microsoft.Maui.Controls
{
    /// <summary>A date picker; only its text colour is used.</summary>
    public class DatePicker : View
    {
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(DatePicker), null);

        public Color TextColor { get => (Color)this.GetValue(TextColorProperty); set => this.SetValue(TextColorProperty, value); }
    }
}
