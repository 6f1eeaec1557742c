namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Specifies the kind of an edit kept in the undo stack.
    /// </summary>
    internal enum ToolbarAction
    {
        /// <summary>Annotations loaded from a stream.</summary>
        Serialize,

        /// <summary>An image effect.</summary>
        Effect,

        /// <summary>A crop.</summary>
        Crop,

        /// <summary>A text annotation.</summary>
        Text,

        /// <summary>A shape or pen annotation.</summary>
        Shape,

        /// <summary>A custom view annotation.</summary>
        CustomView,

        /// <summary>A flip.</summary>
        Flip,

        /// <summary>A rotation.</summary>
        Rotate,
    }
}
