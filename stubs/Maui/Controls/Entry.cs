// Stand-in for .NET MAUI's Microsoft.Maui.Controls.Entry: a one-line text input that can hide its text.
namespace Microsoft.Maui.Controls
{
    /// <summary>A one-line text input.</summary>
    public class Entry : InputView
    {
        public static readonly BindableProperty IsPasswordProperty = BindableProperty.Create(nameof(IsPassword), typeof(bool), typeof(Entry), false);
        public static readonly BindableProperty ClearButtonVisibilityProperty = BindableProperty.Create(nameof(ClearButtonVisibility), typeof(ClearButtonVisibility), typeof(Entry), ClearButtonVisibility.Never);

        /// <summary>Gets or sets whether a button that clears the entry shows.</summary>
        public ClearButtonVisibility ClearButtonVisibility { get => (ClearButtonVisibility)this.GetValue(ClearButtonVisibilityProperty); set => this.SetValue(ClearButtonVisibilityProperty, value); }

        /// <summary>Gets or sets a value indicating whether the text is hidden.</summary>
        public bool IsPassword { get => (bool)this.GetValue(IsPasswordProperty); set => this.SetValue(IsPasswordProperty, value); }
    }
}
