namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Specifies what an annotation edit in the undo stack did.
    /// </summary>
    internal enum AnnotationCacheAction
    {
        /// <summary>The annotation was moved, resized, restyled or reordered.</summary>
        Edit,

        /// <summary>The annotation was added.</summary>
        Add,

        /// <summary>The annotation was removed.</summary>
        Remove,
    }
}
