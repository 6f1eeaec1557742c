// Stand-in for .NET MAUI Essentials' Microsoft.Maui.ApplicationModel.DataTransfer.Clipboard: a text clipboard in memory.
namespace Microsoft.Maui.ApplicationModel.DataTransfer
{
    /// <summary>The clipboard.</summary>
    public static class Clipboard
    {
        private static string? text;

        /// <summary>Gets a value indicating whether the clipboard holds text.</summary>
        public static bool HasText => text != null;

        /// <summary>Puts text on the clipboard.</summary>
        public static Task SetTextAsync(string? value)
        {
            text = value;
            return Task.CompletedTask;
        }

        /// <summary>Gets the text on the clipboard.</summary>
        public static Task<string?> GetTextAsync() => Task.FromResult(text);
    }
}
