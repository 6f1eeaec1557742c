// Stand-in for WinRT's Windows.Storage.Streams (Windows SDK): the output stream that IRandomAccessStream.GetOutputStreamAt gives.
namespace Windows.Storage.Streams
{
    /// <summary>An output stream that writes into a random-access stream's bytes from its own position on.</summary>
    internal sealed class RandomAccessOutputStream : IOutputStream
    {
        #region Fields

        /// <summary>The .NET stream that holds the random-access stream's bytes.</summary>
        private readonly Stream target;

        /// <summary>The position where the next bytes go.</summary>
        private long position;

        /// <summary>Whether the stream was closed.</summary>
        private bool isDisposed;

        #endregion

        #region Constructor

        /// <summary>Initializes an output stream that writes into the target from the given position on.</summary>
        internal RandomAccessOutputStream(Stream target, long position)
        {
            this.target = target;
            this.position = position;
        }

        #endregion

        #region Methods

        /// <summary>Writes the bytes at this stream's position, leaving the random-access stream's own position as it was.</summary>
        Task<uint> IOutputStream.WriteAsync(byte[] bytes)
        {
            ObjectDisposedException.ThrowIf(this.isDisposed, this);
            long targetPosition = this.target.Position;
            this.target.Position = this.position;
            this.target.Write(bytes, 0, bytes.Length);
            this.position = this.target.Position;
            this.target.Position = targetPosition;
            return Task.FromResult((uint)bytes.Length);
        }

        /// <summary>Flushes the random-access stream's store.</summary>
        public Task<bool> FlushAsync()
        {
            ObjectDisposedException.ThrowIf(this.isDisposed, this);
            this.target.Flush();
            return Task.FromResult(true);
        }

        /// <summary>Closes this output stream; the random-access stream stays open.</summary>
        public void Dispose()
        {
            this.isDisposed = true;
        }

        #endregion
    }
}
