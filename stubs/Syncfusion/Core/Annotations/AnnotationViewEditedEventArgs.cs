// Stand-in for the maker's annotation engine (Syncfusion.Maui.Core.Annotations): event data of a moved or resized view.
namespace Syncfusion.Maui.Core.Annotations
{
    /// <summary>Event data of an annotation view that was moved or resized: its layout bounds before and after.</summary>
    public class AnnotationViewEditedEventArgs : AnnotationViewEventArgs
    {
        /// <summary>Initializes a new instance of the <see cref="AnnotationViewEditedEventArgs"/> class.</summary>
        public AnnotationViewEditedEventArgs(InteractiveGraphicsView annotationView, Rect oldValue, Rect newValue)
            : base(annotationView)
        {
            this.OldValue = oldValue;
            this.NewValue = newValue;
        }

        /// <summary>Gets the layout bounds before the edit.</summary>
        public Rect OldValue { get; }

        /// <summary>Gets the layout bounds after the edit.</summary>
        public Rect NewValue { get; }
    }
}
