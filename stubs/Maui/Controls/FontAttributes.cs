// Stand-in for .NET MAUI's Microsoft.Maui.Controls.FontAttributes.
namespace Microsoft.Maui.Controls
{
    /// <summary>Font attributes.</summary>
    [Flags]
    public enum FontAttributes
    {
        None = 0,
        Bold = 1,
        Italic = 2,
    }
}
