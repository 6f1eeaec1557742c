// Stand-in for .NET MAUI Essentials' Microsoft.Maui.Devices.IDeviceInfo.
namespace Microsoft.Maui.Devices
{
    /// <summary>Reads what the device is.</summary>
    public interface IDeviceInfo
    {
        DeviceIdiom Idiom { get; }

        DevicePlatform Platform { get; }
    }
}
