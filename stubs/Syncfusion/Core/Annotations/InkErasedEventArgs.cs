// Stand-in for the maker's annotation engine (Syncfusion.Maui.Core.Annotations): event data of an eraser stroke.
namespace Syncfusion.Maui.Core.Annotations
{
    /// <summary>Event data of an eraser stroke: the ink views it changed and their strokes before and after, in page units.</summary>
    public class InkErasedEventArgs : EventArgs
    {
        /// <summary>Initializes a new instance of the <see cref="InkErasedEventArgs"/> class.</summary>
        public InkErasedEventArgs(List<InkDrawableView> erasedInkViews, List<List<List<float>>> oldValue, List<List<List<float>>> newValue)
        {
            this.ErasedInkViews = erasedInkViews;
            this.OldValue = oldValue;
            this.NewValue = newValue;
        }

        /// <summary>Gets the ink views that the eraser changed.</summary>
        public List<InkDrawableView> ErasedInkViews { get; }

        /// <summary>Gets the strokes of each view before the eraser stroke.</summary>
        public List<List<List<float>>> OldValue { get; }

        /// <summary>Gets the strokes of each view after the eraser stroke.</summary>
        public List<List<List<float>>> NewValue { get; }
    }
}
