// Stand-in for Syncfusion.Maui.TabView' tab item collection (the maker's tab view).
using System.Collections.ObjectModel;

namespace Syncfusion.Maui.TabView
{
    /// <summary>The tabs of a tab view.</summary>
    public class TabItemCollection : ObservableCollection<SfTabItem>
    {
    }
}
