// Stand-in for .NET MAUI Essentials' Microsoft.Maui.Devices.DeviceInfo: a Windows desktop unless the host sets another idiom.
namespace Microsoft.Maui.Devices
{
    /// <summary>What the device is.</summary>
    public static class DeviceInfo
    {
        private sealed class Info : IDeviceInfo
        {
            public DeviceIdiom Idiom { get; set; } = DeviceIdiom.Desktop;

            public DevicePlatform Platform { get; set; } = DevicePlatform.WinUI;
        }

        private static readonly Info Instance = new Info();

        /// <summary>Gets the device.</summary>
        public static IDeviceInfo Current => Instance;

        /// <summary>Gets or sets (for the host) the kind of device.</summary>
        public static DeviceIdiom Idiom
        {
            get => Instance.Idiom;
            // Settable here so the host can pick the idiom; MAUI's DeviceInfo.Idiom is read-only.
            set => Instance.Idiom = value;
        }

        /// <summary>Gets the platform.</summary>
        public static DevicePlatform Platform => Instance.Platform;
    }
}
