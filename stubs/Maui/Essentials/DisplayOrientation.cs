// Stand-in for .NET MAUI Essentials' Microsoft.Maui.Devices.DisplayOrientation.
namespace Microsoft.Maui.Devices
{
    /// <summary>The orientation of the display.</summary>
    public enum DisplayOrientation
    {
        Unknown,
        Portrait,
        Landscape,
    }
}
