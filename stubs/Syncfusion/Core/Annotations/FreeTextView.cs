// Stand-in for the maker's annotation engine (Syncfusion.Maui.Core.Annotations): the view of a free text annotation, whose
// border, label or editor are content views placed at their layout bounds.
namespace Syncfusion.Maui.Core.Annotations
{
    /// <summary>A view that hosts the text of a free text annotation.</summary>
    public class FreeTextView : InteractiveGraphicsView
    {
    }
}
