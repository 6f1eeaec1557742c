// Stand-in for .NET MAUI's Microsoft.Maui.Controls.ScrollToPosition.
namespace Microsoft.Maui.Controls
{
    /// <summary>Where an element comes to rest when scrolled into view.</summary>
    public enum ScrollToPosition
    {
        MakeVisible,
        Start,
        Center,
        End,
    }
}
