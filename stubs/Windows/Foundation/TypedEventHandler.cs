// Stand-in for WinRT's Windows.Foundation.TypedEventHandler (Windows SDK).
namespace Windows.Foundation
{
    /// <summary>Handles an event with a typed sender.</summary>
    public delegate void TypedEventHandler<TSender, TResult>(TSender sender, TResult args);
}
