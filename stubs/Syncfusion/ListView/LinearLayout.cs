// Stand-in for Syncfusion.Maui.ListView' linear layout (the maker's list view).
namespace Syncfusion.Maui.ListView
{
    /// <summary>One item a row.</summary>
    public class LinearLayout : ItemsLayout
    {
    }
}
