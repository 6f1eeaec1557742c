namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Represents the settings every annotation has.
    /// </summary>
    public class ImageEditorAnnotationSettings
    {
        /// <summary>Gets or sets the opacity of the annotation, from 0 to 1.</summary>
        public double Opacity { get; set; } = 1;
    }
}
