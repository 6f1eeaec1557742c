// Stand-in for Syncfusion.Maui.GridCommon.ScrollAxis.VisibleLinesCollection (the maker's grid scrolling library).
namespace Syncfusion.Maui.GridCommon.ScrollAxis
{
    /// <summary>The lines that show in the viewport, from top to bottom (all of them body lines).</summary>
    public class VisibleLinesCollection : List<VisibleLineInfo>
    {
        /// <summary>Gets the position of the first body line in the collection.</summary>
        public int FirstBodyVisibleIndex => 0;

        /// <summary>Gets the position of the last body line in the collection.</summary>
        public int LastBodyVisibleIndex => this.Count - 1;
    }
}
