// Stand-in for .NET MAUI Essentials' Microsoft.Maui.ApplicationModel.BrowserLaunchMode.
namespace Microsoft.Maui.ApplicationModel
{
    /// <summary>How the browser opens.</summary>
    public enum BrowserLaunchMode
    {
        SystemPreferred,
        External,
    }
}
