// Stand-in for Syncfusion.Maui.ListView' scroll bar of the visual container (the maker's list view).
namespace Syncfusion.Maui.ListView
{
    /// <summary>The scroll bar of the rows.</summary>
    public class ScrollBar
    {
        /// <summary>Gets or sets the scroll offset.</summary>
        public double Value { get; set; }
    }
}
