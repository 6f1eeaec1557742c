// Stand-in for .NET MAUI's Microsoft.Maui.Controls.ActivityIndicator.
namespace Microsoft.Maui.Controls
{
    /// <summary>Shows that work is going on.</summary>
    public class ActivityIndicator : View
    {
        public static readonly BindableProperty IsRunningProperty = BindableProperty.Create(nameof(IsRunning), typeof(bool), typeof(ActivityIndicator), false);
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(ActivityIndicator), null);

        public bool IsRunning { get => (bool)this.GetValue(IsRunningProperty); set => this.SetValue(IsRunningProperty, value); }

        public Color Color { get => (Color)this.GetValue(ColorProperty); set => this.SetValue(ColorProperty, value); }
    }
}
