// Stand-in for .NET MAUI's Microsoft.Maui.Controls.Editor: a multi-line text input (a style target here).
namespace Microsoft.Maui.Controls
{
    /// <summary>A multi-line text input.</summary>
    public class Editor : InputView
    {
    }
}
