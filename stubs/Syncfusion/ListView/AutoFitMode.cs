// Stand-in for Syncfusion.Maui.ListView' auto-fit modes (the maker's list view).
namespace Syncfusion.Maui.ListView
{
    /// <summary>Whether items take the height of their content.</summary>
    public enum AutoFitMode
    {
        None,
        Height,
        DynamicHeight,
    }
}
