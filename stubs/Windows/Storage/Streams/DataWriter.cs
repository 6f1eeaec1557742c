// Stand-in for WinRT's Windows.Storage.Streams.DataWriter (Windows SDK): buffers bytes and stores them into an output stream.
namespace Windows.Storage.Streams
{
    /// <summary>Buffers written bytes until StoreAsync writes them to its output stream.</summary>
    public sealed class DataWriter : IDisposable
    {
        #region Fields

        /// <summary>The bytes written and not yet stored.</summary>
        private readonly MemoryStream buffer = new MemoryStream();

        /// <summary>The output stream that StoreAsync writes to; null once detached.</summary>
        private IOutputStream? outputStream;

        #endregion

        #region Constructor

        /// <summary>Initializes a writer over the given output stream.</summary>
        public DataWriter(IOutputStream outputStream)
        {
            this.outputStream = outputStream ?? throw new ArgumentNullException(nameof(outputStream));
        }

        #endregion

        #region Methods

        /// <summary>Adds the bytes to the buffer.</summary>
        public void WriteBytes(byte[] value)
        {
            this.buffer.Write(value, 0, value.Length);
        }

        /// <summary>Writes the buffered bytes to the output stream and empties the buffer; gives the count stored.</summary>
        public async Task<uint> StoreAsync()
        {
            IOutputStream stream = this.outputStream ?? throw new InvalidOperationException("The writer has no output stream.");
            uint count = await stream.WriteAsync(this.buffer.ToArray());
            this.buffer.SetLength(0);
            return count;
        }

        /// <summary>Flushes the output stream.</summary>
        public Task<bool> FlushAsync()
        {
            IOutputStream stream = this.outputStream ?? throw new InvalidOperationException("The writer has no output stream.");
            return stream.FlushAsync();
        }

        /// <summary>Detaches the output stream, so that disposing the writer leaves it open, and gives it.</summary>
        public IOutputStream DetachStream()
        {
            IOutputStream stream = this.outputStream ?? throw new InvalidOperationException("The writer has no output stream.");
            this.outputStream = null;
            return stream;
        }

        /// <summary>Closes the writer and, unless it was detached, its output stream.</summary>
        public void Dispose()
        {
            this.outputStream?.Dispose();
            this.outputStream = null;
            this.buffer.Dispose();
        }

        #endregion
    }
}
