// Stand-in for .NET MAUI Essentials' Microsoft.Maui.Storage.FileResult: a file the user picked.
namespace Microsoft.Maui.Storage
{
    /// <summary>A picked file.</summary>
    public class FileResult
    {
        public FileResult(string fullPath)
        {
            // Only FullPath here; MAUI's FileResult also gives FileName and OpenReadAsync.
            this.FullPath = fullPath;
        }

        /// <summary>Gets the full path of the file.</summary>
        public string FullPath { get; }
    }
}
