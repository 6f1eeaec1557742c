namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Specifies the kinds of annotation.
    /// </summary>
    [Flags]
    public enum AnnotationShape
    {
        /// <summary>A rectangle.</summary>
        Rectangle = 1,

        /// <summary>A circle (an ellipse in its box).</summary>
        Circle = 2,

        /// <summary>A line.</summary>
        Line = 4,

        /// <summary>A line with an arrow head at its end.</summary>
        Arrow = 8,

        /// <summary>A line with arrow heads at both ends.</summary>
        DoubleArrow = 16,

        /// <summary>A dotted line.</summary>
        Dotted = 32,

        /// <summary>A dotted line with an arrow head at its end.</summary>
        DottedArrow = 64,

        /// <summary>A dotted line with arrow heads at both ends.</summary>
        DottedDoubleArrow = 128,

        /// <summary>A closed polygon.</summary>
        Polygon = 256,

        /// <summary>An open polyline.</summary>
        Polyline = 512,

        /// <summary>A freehand drawing.</summary>
        Pen = 1024,

        /// <summary>A text.</summary>
        Text = 2048,
    }
}
