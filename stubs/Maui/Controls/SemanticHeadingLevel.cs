// Stand-in for .NET MAUI's Microsoft.Maui.SemanticHeadingLevel.
namespace Microsoft.Maui
{
    /// <summary>The heading level a screen reader announces.</summary>
    public enum SemanticHeadingLevel
    {
        None,
        Level1,
        Level2,
        Level3,
    }
}
