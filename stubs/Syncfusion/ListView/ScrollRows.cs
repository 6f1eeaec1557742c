// Stand-in for Syncfusion.Maui.ListView' rows of the visual container (the maker's list view).
namespace Syncfusion.Maui.ListView
{
    /// <summary>The rows of a list and their scroll bar.</summary>
    public class ScrollRows
    {
        /// <summary>Gets the scroll bar.</summary>
        public ScrollBar ScrollBar { get; } = new ScrollBar();
    }
}
