// Stand-in for WinUI's Microsoft.UI.Xaml.Media.Imaging.BitmapImage (Windows App SDK): an image read from encoded bytes.
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Storage.Streams;

namespace Microsoft.UI.Xaml.Media.Imaging
{
    /// <summary>An image made from the bytes of an encoded picture.</summary>
    public class BitmapImage : ImageSource
    {
        /// <summary>Gets the encoded bytes of the picture.</summary>
        public byte[] EncodedBytes { get; private set; } = Array.Empty<byte>();

        /// <summary>Reads the picture from the current position of a stream to its end.</summary>
        public void SetSource(IRandomAccessStream streamSource)
        {
            using MemoryStream copy = new MemoryStream();
            streamSource.AsStream().CopyTo(copy);
            this.EncodedBytes = copy.ToArray();
        }
    }
}
