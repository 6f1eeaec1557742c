// Stand-in for .NET MAUI's Microsoft.Maui.Controls.Editor: a multi-line text input (a style target here).
namespace Microsoft.Maui.Controls
{
    /// <summary>A multi-line text input.</summary>
    public class Editor : InputView
    {
        public static readonly BindableProperty AutoSizeProperty = BindableProperty.Create(nameof(AutoSize), typeof(EditorAutoSizeOption), typeof(Editor), EditorAutoSizeOption.Disabled);

        /// <summary>Gets or sets whether the editor grows with its text.</summary>
        public EditorAutoSizeOption AutoSize { get => (EditorAutoSizeOption)this.GetValue(AutoSizeProperty); set => this.SetValue(AutoSizeProperty, value); }
    }
}
