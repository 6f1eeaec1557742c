// Stand-in for Syncfusion.Maui.ListView' grid layout (the maker's list view).
namespace Syncfusion.Maui.ListView
{
    /// <summary>Several items a row.</summary>
    public class GridLayout : ItemsLayout
    {
        /// <summary>Gets or sets the number of items a row.</summary>
        public int SpanCount { get; set; } = 2;
    }
}
