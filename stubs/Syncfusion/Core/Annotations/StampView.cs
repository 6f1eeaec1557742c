// Stand-in for the maker's annotation engine (Syncfusion.Maui.Core.Annotations): the view of a stamp, whose content views
// (the stamp's border and label, or its image) fill it; the container keeps its aspect ratio when it is resized.
namespace Syncfusion.Maui.Core.Annotations
{
    /// <summary>A view that hosts the content views of a stamp.</summary>
    public class StampView : InteractiveGraphicsView
    {
        /// <summary>Initializes a new instance of the <see cref="StampView"/> class.</summary>
        public StampView(float opacity)
            : base(0, opacity, Colors.Transparent)
        {
        }
    }
}
