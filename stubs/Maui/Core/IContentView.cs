// Stand-in for .NET MAUI's Microsoft.Maui.IContentView.
namespace Microsoft.Maui
{
    /// <summary>A view that presents one content.</summary>
    public interface IContentView : IView
    {
        /// <summary>Gets the content.</summary>
        object? Content { get; }
    }
}
