namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Represents the settings of a shape or pen annotation.
    /// </summary>
    public class ImageEditorShapeSettings : ImageEditorAnnotationSettings
    {
        /// <summary>Gets or sets a value indicating whether a closed shape is filled with its colour.</summary>
        public bool IsFilled { get; set; }

        /// <summary>Gets or sets the colour of the shape.</summary>
        public Color Color { get; set; } = ImageHelper.GetAnnotationDefaultColor();

        /// <summary>Gets or sets the width of the shape's lines.</summary>
        public double StrokeThickness { get; set; } = 3;
    }
}
