// Stand-in for Syncfusion.Maui.Core.ContainerType (the maker's text input layout).
namespace Syncfusion.Maui.Core
{
    /// <summary>The container a text input layout draws around its input.</summary>
    public enum ContainerType
    {
        Filled,
        Outlined,
        None,
    }
}
