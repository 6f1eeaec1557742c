// Stand-in for .NET MAUI Essentials' Microsoft.Maui.ApplicationModel.Browser: it records the addresses it is asked to open
// (there is no browser here) and says whether they are absolute URIs.
namespace Microsoft.Maui.ApplicationModel
{
    /// <summary>The browser.</summary>
    public static class Browser
    {
        private sealed class Recorder : IBrowser
        {
            public List<string> Opened { get; } = new List<string>();

            public Task<bool> OpenAsync(string uri, BrowserLaunchMode launchMode)
            {
                bool valid = Uri.TryCreate(uri, UriKind.Absolute, out _);
                if (valid)
                {
                    this.Opened.Add(uri);
                }

                return Task.FromResult(valid);
            }
        }

        private static readonly Recorder Instance = new Recorder();

        /// <summary>Gets the browser.</summary>
        public static IBrowser Default => Instance;

        /// <summary>Gets the addresses opened so far, for the host.</summary>
        public static IReadOnlyList<string> OpenedUris => Instance.Opened;
    }
}
