// Stand-in for WinRT's Windows.Storage.Streams.IOutputStream (Windows SDK): a stream that bytes are written to.
namespace Windows.Storage.Streams
{
    /// <summary>A sequential stream of bytes to write to.</summary>
    public interface IOutputStream : IDisposable
    {
        #region Methods

        /// <summary>Writes the bytes at the stream's position and moves past them; gives the count written.</summary>
        internal Task<uint> WriteAsync(byte[] bytes);

        /// <summary>Flushes what was written to the stream's store; gives whether it succeeded.</summary>
        Task<bool> FlushAsync();

        #endregion
    }
}
