// Stand-in for .NET MAUI's Microsoft.Maui.Controls.Shapes.PathFigure.
using System.Collections.ObjectModel;

namespace Microsoft.Maui.Controls.Shapes
{
    /// <summary>A connected run of segments from a start point.</summary>
    public class PathFigure : BindableObject
    {
        /// <summary>Gets or sets the point the first segment starts at.</summary>
        public Point StartPoint { get; set; }

        /// <summary>Gets or sets a value indicating whether the last point joins the start point.</summary>
        public bool IsClosed { get; set; }

        /// <summary>Gets the segments.</summary>
        public ObservableCollection<PathSegment> Segments { get; } = new ObservableCollection<PathSegment>();
    }
}
