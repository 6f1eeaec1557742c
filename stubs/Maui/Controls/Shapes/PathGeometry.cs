// Stand-in for .NET MAUI's Microsoft.Maui.Controls.Shapes.PathGeometry.
using System.Collections.ObjectModel;

namespace Microsoft.Maui.Controls.Shapes
{
    /// <summary>A geometry made of figures.</summary>
    public class PathGeometry : Geometry
    {
        /// <summary>Gets the figures.</summary>
        public ObservableCollection<PathFigure> Figures { get; } = new ObservableCollection<PathFigure>();
    }
}
