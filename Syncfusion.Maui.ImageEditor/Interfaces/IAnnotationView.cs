using PointerEventArgs = Syncfusion.Maui.Core.Internals.PointerEventArgs;

namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// An annotation shown over the image.
    /// </summary>
    internal interface IAnnotationView
    {
        /// <summary>Gets the kind of the annotation.</summary>
        AnnotationShape AnnotationShape { get; }

        /// <summary>Gets the id of the annotation.</summary>
        object AnnotationId { get; }

        /// <summary>Handles a pointer event; returns true when it falls outside the annotation.</summary>
        bool OnTouch(PointerEventArgs e);

        /// <summary>Handles a double tap.</summary>
        void OnDoubleTap();

        /// <summary>Gets a value indicating whether a point of the layer is on the annotation.</summary>
        bool ContainsTouchPoint(Point point);

        /// <summary>Gets the state of the annotation.</summary>
        AnnotationCache GetAnnotationDetails();

        /// <summary>Takes a state; with none, drops the unsaved edit and returns true when the annotation is to be removed.</summary>
        bool ResetEdit(AnnotationCache? cache);

        /// <summary>Tells the editor and toolbars that the annotation is selected or deselected.</summary>
        void RaiseAnnotationSelectedEvents(bool isSelected);

        /// <summary>Pushes the removal of the annotation on the undo stack.</summary>
        void PushRemoveUndoAction();

        /// <summary>Turns or flips the annotation with the image.</summary>
        void TransformView(double rotation, ImageFlipDirection? flipDirection);

        /// <summary>Starts or ends the editing of the annotation.</summary>
        void EnableEditing(bool isEditing, bool isAdd, bool isSelectShape, bool isSaveEdit = false);

        /// <summary>Changes a setting of the annotation.</summary>
        void UpdateAnnotationSettingsChange(string propertyName, object value);
    }
}
