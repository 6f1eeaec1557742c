// Stand-in for .NET MAUI's Microsoft.Maui.Controls.Shapes.PolyLineSegment.
using System.Collections.ObjectModel;

namespace Microsoft.Maui.Controls.Shapes
{
    /// <summary>Straight lines through points.</summary>
    public class PolyLineSegment : PathSegment
    {
        /// <summary>Gets the points.</summary>
        public ObservableCollection<Point> Points { get; } = new ObservableCollection<Point>();
    }
}
