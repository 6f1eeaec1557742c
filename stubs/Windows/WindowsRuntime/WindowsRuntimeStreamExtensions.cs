// Stand-in for the .NET extensions for WinRT streams (System.Runtime.WindowsRuntime): AsStream and AsRandomAccessStream.
using Windows.Storage.Streams;

namespace System.Runtime.InteropServices.WindowsRuntime
{
    /// <summary>Converts between WinRT random-access streams and .NET streams.</summary>
    public static class WindowsRuntimeStreamExtensions
    {
        #region Methods

        /// <summary>Gives a .NET stream over the random-access stream's bytes; it shares their position, and disposing it closes them.</summary>
        public static Stream AsStream(this IRandomAccessStream windowsRuntimeStream)
        {
            ArgumentNullException.ThrowIfNull(windowsRuntimeStream);
            if (windowsRuntimeStream is InMemoryRandomAccessStream inMemoryStream)
            {
                return inMemoryStream.BaseStream;
            }

            throw new NotSupportedException("Only InMemoryRandomAccessStream can be converted.");
        }

        /// <summary>Gives a random-access stream over the seekable .NET stream's bytes (not a copy).</summary>
        public static IRandomAccessStream AsRandomAccessStream(this Stream stream)
        {
            ArgumentNullException.ThrowIfNull(stream);
            return new InMemoryRandomAccessStream(stream);
        }

        #endregion
    }
}
