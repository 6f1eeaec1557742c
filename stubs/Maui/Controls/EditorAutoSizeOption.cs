// Stand-in for .NET MAUI's Microsoft.Maui.Controls.EditorAutoSizeOption.
namespace Microsoft.Maui.Controls
{
    /// <summary>Whether an editor grows with its text.</summary>
    public enum EditorAutoSizeOption
    {
        Disabled,
        TextChanges,
    }
}
