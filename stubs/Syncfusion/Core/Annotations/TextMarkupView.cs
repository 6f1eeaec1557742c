// Stand-in for the maker's annotation engine (Syncfusion.Maui.Core.Annotations): the view of a text markup (highlight,
// underline, strike-out, squiggly), whose marks are content views.
namespace Syncfusion.Maui.Core.Annotations
{
    /// <summary>A view that hosts the marks of a text markup.</summary>
    public class TextMarkupView : InteractiveGraphicsView
    {
    }
}
