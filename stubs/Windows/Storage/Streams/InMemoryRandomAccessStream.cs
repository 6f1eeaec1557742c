// Stand-in for WinRT's Windows.Storage.Streams.InMemoryRandomAccessStream (Windows SDK): a random-access stream kept in memory.
namespace Windows.Storage.Streams
{
    /// <summary>A random-access stream whose bytes are kept in memory (or, made by AsRandomAccessStream, in the .NET stream it wraps).</summary>
    public sealed class InMemoryRandomAccessStream : IRandomAccessStream
    {
        #region Fields

        /// <summary>The .NET stream that holds the bytes.</summary>
        private readonly Stream baseStream;

        #endregion

        #region Constructor

        /// <summary>Initializes an empty stream in memory.</summary>
        public InMemoryRandomAccessStream()
            : this(new MemoryStream())
        {
        }

        /// <summary>Initializes a stream over the given seekable .NET stream.</summary>
        internal InMemoryRandomAccessStream(Stream baseStream)
        {
            if (!baseStream.CanSeek)
            {
                throw new NotSupportedException("The stream does not support seeking.");
            }

            this.baseStream = baseStream;
        }

        #endregion

        #region Properties

        /// <summary>Gets the .NET stream that holds the bytes; it shares this stream's position.</summary>
        internal Stream BaseStream
        {
            get { return this.baseStream; }
        }

        #endregion

        #region Methods

        /// <summary>Gets an output stream that writes into this stream from the given position on, leaving this stream's position as it is.</summary>
        public IOutputStream GetOutputStreamAt(ulong position)
        {
            return new RandomAccessOutputStream(this.baseStream, (long)position);
        }

        /// <summary>Closes the stream and frees its bytes.</summary>
        /// <summary>Moves the read position.</summary>
        public void Seek(ulong position)
        {
            this.baseStream.Position = (long)position;
        }

        public void Dispose()
        {
            this.baseStream.Dispose();
        }

        #endregion
    }
}
