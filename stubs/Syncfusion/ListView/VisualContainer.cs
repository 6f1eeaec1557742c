// Stand-in for Syncfusion.Maui.ListView' visual container (the maker's list view): the view that holds the item views.
namespace Syncfusion.Maui.ListView
{
    /// <summary>The view that holds the item views of a list.</summary>
    public class VisualContainer : Microsoft.Maui.Controls.AbsoluteLayout
    {
        /// <summary>Gets the rows and their scroll.</summary>
        public ScrollRows? ScrollRows { get; } = new ScrollRows();
    }
}
