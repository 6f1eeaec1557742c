namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Provides data for the <see cref="SfImageEditor.AnnotationSelected"/> event.
    /// </summary>
    public class AnnotationSelectedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AnnotationSelectedEventArgs"/> class.
        /// </summary>
        internal AnnotationSelectedEventArgs(object annotationId, ImageEditorAnnotationSettings annotationSettings)
        {
            // The id is stored as the same object it was given, so a handler holds that exact
            // object and not a copy.
            this.AnnotationId = annotationId;
            // The settings are stored as passed, so a handler that changes them changes the
            // caller's object.
            this.AnnotationSettings = annotationSettings;
        }

        /// <summary>Gets the id of the selected annotation, for <see cref="SfImageEditor.SelectAnnotation"/>.</summary>
        public object AnnotationId { get; }

        /// <summary>Gets the settings of the selected annotation.</summary>
        public ImageEditorAnnotationSettings AnnotationSettings { get; }
    }
}
