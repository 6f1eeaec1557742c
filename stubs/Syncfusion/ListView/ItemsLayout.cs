// Stand-in for Syncfusion.Maui.ListView' item layouts (the maker's list view).
namespace Syncfusion.Maui.ListView
{
    /// <summary>How a list view places its items.</summary>
    public abstract class ItemsLayout
    {
    }
}
