// Stand-in for .NET MAUI Essentials' Microsoft.Maui.Devices.DeviceIdiom.
namespace Microsoft.Maui.Devices
{
    /// <summary>The kind of device.</summary>
    public readonly struct DeviceIdiom : IEquatable<DeviceIdiom>
    {
        private readonly string name;

        private DeviceIdiom(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Only Phone, Tablet and Desktop exist in this stub; MAUI also defines TV, Watch and
        /// Unknown.
        /// </summary>
        public static DeviceIdiom Phone { get; } = new DeviceIdiom("Phone");

        public static DeviceIdiom Tablet { get; } = new DeviceIdiom("Tablet");

        public static DeviceIdiom Desktop { get; } = new DeviceIdiom("Desktop");

        public static bool operator ==(DeviceIdiom left, DeviceIdiom right) => left.Equals(right);

        public static bool operator !=(DeviceIdiom left, DeviceIdiom right) => !left.Equals(right);

        public bool Equals(DeviceIdiom other) => this.name == other.name;

        public override bool Equals(object? obj) => obj is DeviceIdiom other && this.Equals(other);

        public override int GetHashCode() => this.name?.GetHashCode() ?? 0;

        public override string ToString() => this.name ?? string.Empty;
    }
}
