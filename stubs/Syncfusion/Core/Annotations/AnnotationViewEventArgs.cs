// Stand-in for the maker's annotation engine (Syncfusion.Maui.Core.Annotations): event data naming an annotation view.
namespace Syncfusion.Maui.Core.Annotations
{
    /// <summary>Event data of an annotation view that was added, selected or deselected.</summary>
    public class AnnotationViewEventArgs : EventArgs
    {
        /// <summary>Initializes a new instance of the <see cref="AnnotationViewEventArgs"/> class.</summary>
        public AnnotationViewEventArgs(InteractiveGraphicsView annotationView)
        {
            this.AnnotationView = annotationView;
        }

        /// <summary>Gets the annotation view.</summary>
        public InteractiveGraphicsView AnnotationView { get; }
    }
}
