// Stand-in for .NET MAUI Essentials' Microsoft.Maui.Devices.IDeviceDisplay.
namespace Microsoft.Maui.Devices
{
    /// <summary>Reads the main display.</summary>
    public interface IDeviceDisplay
    {
        DisplayInfo MainDisplayInfo { get; }
    }
}
