// Stand-in for .NET MAUI's Microsoft.Maui.ClearButtonVisibility.
namespace Microsoft.Maui
{
    /// <summary>Whether an entry shows a button that clears it.</summary>
    public enum ClearButtonVisibility
    {
        Never,
        WhileEditing,
    }
}
