// Stand-in for Syncfusion.Maui.Core's TooltipHelper (the maker's tooltip placement): the viewer only holds a field of it.
namespace Syncfusion.Maui.Core
{
    /// <summary>Places tooltips.</summary>
    public class TooltipHelper
    {
    }
}
