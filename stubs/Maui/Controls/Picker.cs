// Stand-in for .NET MAUI's Microsoft.Maui.Controls.Picker (a style target of the theme XAML here: text colour only).
namespace Microsoft.Maui.Controls
{
    /// <summary>A picker of one item from a list; only its text colour is used.</summary>
    public class Picker : View
    {
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Picker), null);

        public Color TextColor { get => (Color)this.GetValue(TextColorProperty); set => this.SetValue(TextColorProperty, value); }
    }
}
