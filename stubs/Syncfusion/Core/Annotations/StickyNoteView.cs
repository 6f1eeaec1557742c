// Stand-in for the maker's annotation engine (Syncfusion.Maui.Core.Annotations): the view of a sticky note, whose icon is a
// content view; it keeps its size on the screen, so its container measures it through GetUnscalableStickyAnnotationBounds.
namespace Syncfusion.Maui.Core.Annotations
{
    /// <summary>A view that hosts the icon of a sticky note.</summary>
    public class StickyNoteView : InteractiveGraphicsView
    {
    }
}
