// Stand-in for .NET MAUI Essentials' Microsoft.Maui.ApplicationModel.IBrowser.
namespace Microsoft.Maui.ApplicationModel
{
    /// <summary>Opens web pages.</summary>
    public interface IBrowser
    {
        Task<bool> OpenAsync(string uri, BrowserLaunchMode launchMode);
    }
}
