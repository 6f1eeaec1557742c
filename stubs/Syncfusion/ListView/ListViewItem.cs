// Stand-in for Syncfusion.Maui.ListView.ListViewItem (the maker's list view): the type of the list's item containers, which styles target.
namespace Syncfusion.Maui.ListView
{
    /// <summary>The container of one item of a list view.</summary>
    public class ListViewItem : ContentView
    {
    }
}
