namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Represents the state of an annotation; positions are fractions of the annotation layer's size.
    /// </summary>
    internal class AnnotationCache
    {
        /// <summary>Gets or sets the view of a custom view annotation.</summary>
        public View? CustomView { get; set; }

        /// <summary>Gets or sets the settings.</summary>
        public ImageEditorAnnotationSettings? AnnotationSettings { get; set; }

        /// <summary>Gets or sets the kind of annotation.</summary>
        public AnnotationShape ShapeType { get; set; }

        /// <summary>Gets or sets the id.</summary>
        public object AnnotationId { get; set; } = new object();

        /// <summary>Gets or sets what the edit did.</summary>
        public AnnotationCacheAction CacheAction { get; set; }

        /// <summary>Gets or sets the size of the layer the annotation is shown in.</summary>
        public Size NewViewSize { get; set; }

        /// <summary>Gets or sets the place in the layer's order after the edit.</summary>
        public int CurrentZIndex { get; set; }

        /// <summary>Gets or sets the place in the layer's order before the edit.</summary>
        public int OldZIndex { get; set; }

        /// <summary>Gets or sets the bounds; a line goes from the top left to the bottom right, which may lie left of or above it.</summary>
        public Rect Bounds { get; set; }

        /// <summary>Gets or sets the strokes of a pen drawing, or the points of a polygon or polyline.</summary>
        public List<List<Point>>? Points { get; set; }

        /// <summary>Gets or sets the text of a text annotation.</summary>
        public string? Text { get; set; }
    }
}
