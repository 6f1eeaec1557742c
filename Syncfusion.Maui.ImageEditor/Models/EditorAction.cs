namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Represents an edit in the undo or redo stack.
    /// </summary>
    internal class EditorAction
    {
        /// <summary>Gets or sets the kind of edit.</summary>
        public ToolbarAction Action { get; set; }

        /// <summary>Gets or sets the annotations of the edit (a crop or a load).</summary>
        public List<AnnotationCache>? Annotations { get; set; }

        /// <summary>Gets or sets the encoded image to go back to.</summary>
        public byte[]? CachedImage { get; set; }

        /// <summary>Gets or sets the annotation of the edit.</summary>
        public AnnotationCache? AnnotationCache { get; set; }
    }
}
