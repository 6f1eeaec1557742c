namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// The edits that the toolbars and layouts ask the editor for.
    /// </summary>
    internal interface IToolbarActions
    {
        /// <summary>Gets the file type the image is encoded in.</summary>
        ImageFileType ImageFileType { get; }

        /// <summary>Gets or sets a value indicating whether an edit is not saved yet.</summary>
        bool HasUnsavedEdits { get; set; }

        /// <summary>Gets or sets a value indicating whether a drawn annotation is not saved yet.</summary>
        bool HasUnsavedDrawnAnnotations { get; set; }

        /// <summary>Pushes an edit on the undo stack; a redone edit keeps the redo stack.</summary>
        void PushUndoStack(EditorAction action, bool isRedo);

        /// <summary>Updates the editor after the image area changed its size.</summary>
        void UpdateImageSizeChange();

        /// <summary>Enables or disables zooming.</summary>
        void EnableOrDisableZoom(bool isEnabled);

        /// <summary>Gets the current zoom level.</summary>
        double GetCurrentZoomLevel();

        /// <summary>Gets a value indicating whether there is an edit to undo.</summary>
        bool GetUndoStackStatus();

        /// <summary>Deselects the selected annotation.</summary>
        void ClearSelection();

        /// <summary>Cancels the current edit.</summary>
        void CancelEdit();

        /// <summary>Deletes the selected annotation.</summary>
        void DeleteAnnotaion();

        /// <summary>Lets the user pick another image.</summary>
        void ShowImagePicker();

        /// <summary>Undoes the last edit.</summary>
        void Undo();

        /// <summary>Redoes the last undone edit.</summary>
        void Redo();

        /// <summary>Zooms to a level.</summary>
        void ZoomTo(double zoomLevel);

        /// <summary>Goes back to the original image.</summary>
        void Reset();

        /// <summary>Saves the edited image.</summary>
        void Save();

        /// <summary>Saves the current edit.</summary>
        void SaveEdit();

        /// <summary>Shows the crop selection of a type or ratio.</summary>
        void Crop(ImageCropType cropType = ImageCropType.Free, Point cropRatio = default);

        /// <summary>Rotates the image by 90 degrees clockwise.</summary>
        void RotateImage();

        /// <summary>Flips the image.</summary>
        void FlipImage(ImageFlipDirection flipDirection);

        /// <summary>Adds a shape annotation.</summary>
        void AddShape(AnnotationShape shape, ImageEditorShapeSettings? settings = null);

        /// <summary>Adds a text annotation.</summary>
        void AddText(string text, ImageEditorTextSettings? settings = null);

        /// <summary>Starts an effect edit.</summary>
        void StartEffect();

        /// <summary>Shows an effect at a value.</summary>
        void ApplyEffect(ImageEffect effect, double value);
    }
}
