// Stand-in for .NET MAUI's Microsoft.Maui.Layouts.ILayoutManager (the namespace that files open for MAUI's
// layout types).
namespace Microsoft.Maui.Layouts
{
    /// <summary>Measures and arranges the children of a layout.</summary>
    public interface ILayoutManager
    {
        Size Measure(double widthConstraint, double heightConstraint);

        Size ArrangeChildren(Rect bounds);
    }
}
