// Stand-in for .NET MAUI's Microsoft.Maui.Controls.Entry: a one-line text input that can hide its text.
namespace Microsoft.Maui.Controls
{
    /// <summary>A one-line text input.</summary>
    public class Entry : InputView
    {
        public static readonly BindableProperty IsPasswordProperty = BindableProperty.Create(nameof(IsPassword), typeof(bool), typeof(Entry), false);

        /// <summary>Gets or sets a value indicating whether the text is hidden.</summary>
        public bool IsPassword { get => (bool)this.GetValue(IsPasswordProperty); set => this.SetValue(IsPasswordProperty, value); }
    }
}
