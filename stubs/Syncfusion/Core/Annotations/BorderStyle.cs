// Stand-in for the maker's annotation engine (Syncfusion.Maui.Core.Annotations): the border styles of a shape view.
namespace Syncfusion.Maui.Core.Annotations
{
    /// <summary>How a shape view draws its border.</summary>
    public enum BorderStyle
    {
        Solid,
        Cloudy,
    }
}
