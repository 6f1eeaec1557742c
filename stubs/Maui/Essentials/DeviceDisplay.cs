// Stand-in for .NET MAUI Essentials' Microsoft.Maui.Devices.DeviceDisplay: the main display, a 1920 x 1080 landscape
// screen at density 1 unless the host sets another.
namespace Microsoft.Maui.Devices
{
    /// <summary>The main display.</summary>
    public static class DeviceDisplay
    {
        private sealed class Display : IDeviceDisplay
        {
            public DisplayInfo MainDisplayInfo { get; set; } = new DisplayInfo(1920, 1080, 1, DisplayOrientation.Landscape);
        }

        private static readonly Display Instance = new Display();

        /// <summary>Gets the display.</summary>
        public static IDeviceDisplay Current => Instance;

        /// <summary>Gets or sets (for the host) the main display's information.</summary>
        public static DisplayInfo MainDisplayInfo
        {
            get => Instance.MainDisplayInfo;
            // MAUI gives no setter; the platform reports the display.
            set => Instance.MainDisplayInfo = value;
        }
    }
}
