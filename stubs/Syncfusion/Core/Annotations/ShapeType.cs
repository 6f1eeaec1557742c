// Stand-in for the maker's annotation engine (Syncfusion.Maui.Core.Annotations): the shapes a shape view draws.
namespace Syncfusion.Maui.Core.Annotations
{
    /// <summary>The shape that a shape view draws.</summary>
    public enum ShapeType
    {
        Square,
        Rectangle = Square,
        Circle,
        Line,
        Arrow,
        Polyline,
        Polygon,
    }
}
