// Stand-in for .NET MAUI Essentials' Microsoft.Maui.Devices.DevicePlatform.
namespace Microsoft.Maui.Devices
{
    /// <summary>The platform the app runs on.</summary>
    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        private readonly string name;

        private DevicePlatform(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Only iOS and WinUI exist here; MAUI also defines Android, MacCatalyst, macOS and more.
        /// </summary>
        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public static DevicePlatform WinUI { get; } = new DevicePlatform("WinUI");

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);

        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);

        public bool Equals(DevicePlatform other) => this.name == other.name;

        public override bool Equals(object? obj) => obj is DevicePlatform other && this.Equals(other);

        public override int GetHashCode() => this.name?.GetHashCode() ?? 0;

        public override string ToString() => this.name ?? string.Empty;
    }
}
