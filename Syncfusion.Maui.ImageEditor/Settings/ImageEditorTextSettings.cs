namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Represents the settings of a text annotation.
    /// </summary>
    public class ImageEditorTextSettings : ImageEditorAnnotationSettings
    {
        /// <summary>Gets or sets the look of the text.</summary>
        public ImageEditorTextStyle TextStyle { get; set; } = new ImageEditorTextStyle { TextColor = ImageHelper.GetAnnotationDefaultColor(), FontSize = 20 };

        /// <summary>Gets or sets the alignment of the lines of the text.</summary>
        public TextAlignment TextAlignment { get; set; } = TextAlignment.Center;

        /// <summary>Gets or sets the background behind the text; its opacity is the annotation's opacity.</summary>
        public Brush Background { get; set; } = Brush.Transparent;
    }
}
