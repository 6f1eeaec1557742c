// Stand-in for Syncfusion.Maui.GridCommon.ScrollAxis.VisibleLineInfo (the maker's grid scrolling library).
namespace Syncfusion.Maui.GridCommon.ScrollAxis
{
    /// <summary>A line (row) that shows in the viewport: its index, where it starts in the viewport and its size.</summary>
    public class VisibleLineInfo
    {
        public VisibleLineInfo(int lineIndex, double origin, double size, double clippedCornerExtent)
        {
            this.LineIndex = lineIndex;
            this.Origin = origin;
            this.Size = size;
            this.ClippedCornerExtent = clippedCornerExtent;
        }

        /// <summary>Gets the index of the line.</summary>
        public int LineIndex { get; }

        /// <summary>Gets where the line starts, relative to the top of the viewport.</summary>
        public double Origin { get; }

        /// <summary>Gets the size of the line.</summary>
        public double Size { get; }

        /// <summary>Gets how much of the line's end lies beyond the viewport.</summary>
        public double ClippedCornerExtent { get; }
    }
}
