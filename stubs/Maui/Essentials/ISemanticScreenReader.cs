// Stand-in for .NET MAUI Essentials' Microsoft.Maui.Accessibility.ISemanticScreenReader.
namespace Microsoft.Maui.Accessibility
{
    /// <summary>Announces text through the screen reader.</summary>
    public interface ISemanticScreenReader
    {
        void Announce(string text);
    }
}
