// Stand-in for WinRT's Windows.Storage.Streams.IRandomAccessStream (Windows SDK): a stream of bytes that can be written at any position.
namespace Windows.Storage.Streams
{
    /// <summary>A stream of bytes that can be read and written at any position.</summary>
    public interface IRandomAccessStream : IDisposable
    {
        #region Methods

        /// <summary>Gets an output stream that writes into this stream from the given position on.</summary>
        IOutputStream GetOutputStreamAt(ulong position);

        /// <summary>Moves the read position.</summary>
        void Seek(ulong position);

        #endregion
    }
}
