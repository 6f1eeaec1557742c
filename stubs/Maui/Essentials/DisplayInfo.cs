// Stand-in for .NET MAUI Essentials' Microsoft.Maui.Devices.DisplayInfo.
namespace Microsoft.Maui.Devices
{
    /// <summary>The size, density and orientation of the display.</summary>
    public readonly struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density, DisplayOrientation orientation)
        {
            // MAUI's DisplayInfo also carries Rotation and RefreshRate; this stub has neither.
            this.Width = width;
            this.Height = height;
            this.Density = density;
            this.Orientation = orientation;
        }

        /// <summary>Gets the width in pixels.</summary>
        public double Width { get; }

        /// <summary>Gets the height in pixels.</summary>
        public double Height { get; }

        /// <summary>Gets the pixels per device-independent unit.</summary>
        public double Density { get; }

        /// <summary>Gets the orientation.</summary>
        public DisplayOrientation Orientation { get; }
    }
}
