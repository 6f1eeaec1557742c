using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Syncfusion.Maui.Core.Internals;
using Windows.Storage.Streams;

namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// Represents a class that is used to hold the actual content of the rendered layout.
    /// </summary>
    internal class ImageLayout : ImageEditorLayoutBase
    {
        #region Fields

        /// <summary>
        /// Holds the <see cref="IImageEditor"/> instance.
        /// </summary>
        private IImageEditor imageEditorInfo;

        /// <summary>
        /// Holds the toolbarActions instance.
        /// </summary>
        private IToolbarActions? toolbarActions;

        /// <summary>
        /// Holds the imageView instance.
        /// </summary>
        private ImageViewExt? imageView;

        /// <summary>
        /// Holds the annotationsLayout instance.
        /// </summary>
        private AnnotationsLayout? annotationsLayout;

        /// <summary>
        /// Holds the availableSize of the editor.
        /// </summary>
        private Size availableSize;

        /// <summary>
        /// Holds the contentSize of the editor.
        /// </summary>
        private Size contentSize;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageLayout"/> class.
        /// </summary>
        /// <param name="imageEditorInfo">Holds the <see cref="IImageEditor"/> value.</param>
        /// <param name="toolbarActions">Holds the toolActions value.</param>
        internal ImageLayout(IImageEditor imageEditorInfo, IToolbarActions toolbarActions)
        {
            // AddImageView ignores a null source. In that case no image view exists until a source
            // is set later.
            this.toolbarActions = toolbarActions;
            this.imageEditorInfo = imageEditorInfo;
            this.AddImageView(this.imageEditorInfo.Source!);
            this.SizeChanged += this.OnImageLayoutSizeChanged;
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Gets the serialize data.
        /// </summary>
        /// <param name="stream">Holds the stream value.</param>
        [UnconditionalSuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break functionality when trimming application code", Justification = "<Pending>")]
        [RequiresDynamicCode("Data Contract Serialization and Deserialization might require types that cannot be statically analyzed.Make sure all of the required types are preserved.")]
        internal void GetSerializeData(Stream stream)
        {
            var annotations = this.annotationsLayout?.GetAnnotationsDetails();
            // With no annotations layout, nothing is written and the stream is left as it was.
            if (annotations != null)
            {
                AnnotationsData serializationData = new AnnotationsData();
                serializationData.Annotations ??= new List<AnnotationDetails>();

                foreach (AnnotationCache annotation in annotations)
                {
                    // Annotations that hold a custom view are left out. Only shape and text
                    // details are written.
                    if (annotation.CustomView != null)
                    {
                        continue;
                    }
                    else
                    {
                        serializationData.Annotations?.Add(SerializationHelper.GetAnnotationData(annotation));
                    }
                }

                var obj = new DataContractSerializer(typeof(AnnotationsData));

                if (stream != null)
                {
                    obj.WriteObject(stream, serializationData);
                }
            }
        }

        /// <summary>
        /// Performs deserialization.
        /// </summary>
        /// <param name="stream">Holds the stream value.</param>
        [UnconditionalSuppressMessage("Trimming", "IL2026:Members annotated with 'RequiresUnreferencedCodeAttribute' require dynamic access otherwise can break functionality when trimming application code", Justification = "<Pending>")]
        [RequiresDynamicCode("Data Contract Serialization and Deserialization might require types that cannot be statically analyzed.Make sure all of the required types are preserved.")]
        internal async void DeserializeData(Stream stream)
        {
            await Task.Delay(20);
            object? deserializationData = null;
            DataContractSerializer obj = new DataContractSerializer(typeof(AnnotationsData));

            if (stream != null && stream.Length > 0)
            {
                // The stream is rewound so that a stream that has just been written can be read
                // again. A null or empty stream yields no data and no action.
                stream.Position = 0;
                deserializationData = obj.ReadObject(stream);
            }

            if (deserializationData is AnnotationsData serializationData)
            {
                var annotations = this.GenerateAnnotations(serializationData);
                // All deserialized annotations go into one Serialize action. A single undo then
                // removes all of them through UndoRedoSerialize.
                ToolbarHelper.GetToolbarLayout(this.imageEditorInfo.Toolbars, "Reset")?.EnableReset(true);
                EditorAction editorAction = new EditorAction();
                editorAction.Action = ToolbarAction.Serialize;
                editorAction.Annotations = annotations;
                this.toolbarActions!.PushUndoStack(editorAction, false);
            }
        }

        /// <summary>
        /// Gets the image stream info.
        /// </summary>
        /// <returns>Returns stream value.</returns>
        internal async Task<Stream?> GetImageStream()
        {
            ImageFileType fileType = this.toolbarActions!.ImageFileType;
            // The selection is cleared before the image is merged with the annotations layout. The
            // output then shows annotations in their unselected state.
            this.ClearSelection(false);
            IRandomAccessStream? stream = this.imageView == null ? null : await this.imageView.GetImageStream();
            IRandomAccessStream mergedStream = await ImageEditorHelper.GetMergedStream(stream, this.annotationsLayout, fileType.ToString());
            Stream? imageStream = mergedStream.AsStream();
            await Task.Delay(1);
            return imageStream;
        }

        /// <summary>
        /// Calculates the original image size.
        /// </summary>
        /// <returns>Returns image size.</returns>
        internal Size GetOriginalImageSize()
        {
            // Infinite constraints let the image view report its natural size, not a size fitted
            // to the layout.
            return this.imageView == null ? new Size() : this.imageView.ComputeDesiredSize(double.PositiveInfinity, double.PositiveInfinity);
        }

        /// <summary>
        /// Gets the size of the rendred image.
        /// </summary>
        /// <returns>Returns the size of the rendered image.</returns>
        internal Size GetImageRenderedSize()
        {
            // These are the values from the view's last arrange. Before the first layout they are
            // -1 in MAUI.
            return this.imageView == null ? new Size() : new Size(this.imageView.Width, this.imageView.Height);
        }

        /// <summary>
        /// Flips the image.
        /// </summary>
        /// <param name="flipDirection">Holds the flip direction value.</param>
        internal async void FlipImage(ImageFlipDirection flipDirection)
        {
            // Animate returns at once, so the animation runs while the native flip below is
            // awaited.
            this.FlipAnimation(flipDirection);
            this.ClearSelection(false);
            if (this.imageView != null)
            {
                await this.imageView.FlipImage(flipDirection == ImageFlipDirection.Horizontal);
            }
        }

        /// <summary>
        /// Rotates the image.
        /// </summary>
        /// <param name="rotation">Holds the rotation value.</param>
        /// <param name="availableWidth">Holds the availableWidth value.</param>
        /// <param name="availabelHeight">Holds the availableHeight value.</param>
        internal async void RotateImage(double rotation, double availableWidth, double availabelHeight)
        {
            // The annotations are transformed even when there is no image view.
            this.annotationsLayout?.TransformView(rotation);
            this.InvalidateMeasureContent();
            if (this.imageView == null)
            {
                return;
            }

            double actualRotation = rotation;
            // Rotation accumulates, so two 90 degree calls give 180. LayoutMeasure uses the total
            // to decide whether to swap the axes.
            this.imageView.Rotation += actualRotation;
            // The layout is measured for the new orientation before the native rotation is
            // awaited.
            this.LayoutMeasure(availableWidth, availabelHeight);
            await this.imageView.RotateImage(rotation);
        }

        /// <summary>
        /// Performs Save functionality.
        /// </summary>
        /// <param name="fileType">Holds the file type value.</param>
        /// <param name="filePath">Holds the file path value.</param>
        /// <param name="fileName">Holds the file name value.</param>
        /// <param name="imageSize">Holds the image size value.</param>
        internal async Task Save(ImageFileType fileType, string? filePath, string? fileName, Size? imageSize)
        {
            this.ClearSelection(false);
            IRandomAccessStream? stream = this.imageView == null ? null : await this.imageView.GetImageStream();
            // A null imageSize is passed through to the merge helper as given.
            IRandomAccessStream? mergedStream = await ImageEditorHelper.GetMergedStream(stream, this.annotationsLayout, fileType.ToString(), imageSize);
            await NativeHelper.SaveImage(mergedStream, this.imageEditorInfo, fileType, filePath, fileName);
            await Task.Delay(1);
        }

        /// <summary>
        /// Reset the imageView.
        /// </summary>
        /// <param name="isSourceChange">Specifies whether editor Source property has been changed (or) not.</param>
        internal void ResetView(bool isSourceChange)
        {
            if (this.annotationsLayout != null)
            {
                this.RemoveAnnotationLayout();
            }

            this.InvalidateMeasure();
            if (this.imageView != null)
            {
                if (this.imageEditorInfo.Source == null)
                {
                    this.RemoveImageView();
                    // RemoveAnnotationLayout tolerates a null layout, so this repeated call does
                    // nothing.
                    this.RemoveAnnotationLayout();
                }
                else
                {
                    // Flips are stored in RotationX and RotationY, and turns in Rotation. All
                    // three must be zeroed for the view to show the source unturned.
                    this.imageView.RotationX = 0;
                    this.imageView.RotationY = 0;
                    this.imageView.Rotation = 0;
                    // The source is assigned only when it differs, so an unchanged source is not
                    // reloaded.
                    if (this.imageView.Source != this.imageEditorInfo.Source)
                    {
                        this.imageView.Source = this.imageEditorInfo.Source;
                    }

                    this.imageView.ResetImage(isSourceChange);
                    // Only a source change re-wires the loaded event. This way RaiseImageLoaded
                    // fires for the new image and not for a plain reset.
                    if (isSourceChange)
                    {
                        this.WireImageLoadedEvent();
                    }
                }
            }
            else if (this.imageEditorInfo.Source != null)
            {
                // There is no image view yet, but a source is now set, so one is created here.
                this.AddImageView(this.imageEditorInfo.Source);
                this.RemoveAnnotationLayout();
            }
        }

        /// <summary>
        /// Applies the editor effects.
        /// </summary>
        /// <param name="editorEffects">Holds the editor effects value.</param>
        /// <param name="value">Holds the value.</param>
        /// <param name="format">Holds the format value.</param>
        internal async void ApplyEffects(ImageEffect editorEffects, double value, ImageFileType format)
        {
            if (this.imageView == null)
            {
                await Task.Delay(1);
                return;
            }

            // The effect is passed to the native view by its enum name.
            string effect = editorEffects.ToString() ?? string.Empty;
            await this.imageView.ApplyEffect(effect, value, format.ToString());
        }

        /// <summary>
        /// Starts current effect.
        /// </summary>
        internal async void StartEffect()
        {
            if (this.imageView == null)
            {
                await Task.Delay(1);
                return;
            }

            this.imageView.StartEffect();
        }

        /// <summary>
        /// Ends current effect.
        /// </summary>
        /// <param name="isSave">Holds the isSave value.</param>
        internal async void EndEffect(bool isSave)
        {
            if (this.imageView == null)
            {
                await Task.Delay(1);
                return;
            }

            var imageCache = await this.imageView.EndEffect(isSave);
            // Saving pushes an Effect action with the bytes returned by EndEffect. Cancelling
            // shows those bytes as the image source instead. Both paths expect EndEffect to return
            // an image.
            if (isSave)
            {
                EditorAction action = new EditorAction();
                action.Action = ToolbarAction.Effect;
                action.CachedImage = ImageEditorHelper.GetImageStreamAsBytes(imageCache!.AsStream());
                this.toolbarActions!.PushUndoStack(action, false);
            }
            else
            {
                byte[] imageBytes = ImageEditorHelper.GetImageStreamAsBytes(imageCache!.AsStream());
                ImageSource imageSource = ImageSource.FromStream(() => new MemoryStream(imageBytes));
                this.UpdateImageSoure(imageSource);
            }
        }

        /// <summary>
        /// Method to add shapes.
        /// </summary>
        /// <param name="shapeType">Holds the shape type value.</param>
        /// <param name="shapeSettings">Holds the shape settings value.</param>
        /// <param name="cacheDetails">Holds the cache value.</param>
        internal void AddShape(AnnotationShape shapeType, ImageEditorShapeSettings? shapeSettings, AnnotationCache? cacheDetails = null)
        {
            // The annotations layout is created only when it is first needed. It is appended after
            // the image view, so LayoutMeasure sizes it to the image.
            if (this.annotationsLayout == null)
            {
                this.AddAnnotationLayout();
            }

            this.annotationsLayout?.AddShape(shapeType, shapeSettings, cacheDetails);
        }

        /// <summary>
        /// Method to add the custom view.
        /// </summary>
        /// <param name="customView">Holds the custom view value.</param>
        /// <param name="annotationSettings">Holds the custom view settings.</param>
        /// <param name="annotationCache">Holds the annotation cache value.</param>
        internal void AddCustomView(View customView, ImageEditorAnnotationSettings? annotationSettings, AnnotationCache? annotationCache = null)
        {
            if (this.annotationsLayout == null)
            {
                this.AddAnnotationLayout();
            }

            this.annotationsLayout?.AddCustomView(customView, annotationSettings, this.toolbarActions, annotationCache);
        }

        /// <summary>
        /// Performs delete operation.
        /// </summary>
        /// <param name="isDelete">Holds the is delete property.</param>
        /// <param name="shapeId">Holds the shape id value.</param>
        /// <param name="editorAction">Holds the editor action.</param>
        internal void DeleteAnnotation(bool isDelete, object? shapeId = null, EditorAction? editorAction = null)
        {
            if (this.annotationsLayout == null)
            {
                return;
            }

            // WPF-75633 - Undo redo, redo/undo button visibility is not working properly while adding, undo and redo the added annotation.
            // To solve this code has been added to set the HasUnsavedEdits and HasUnsavedDrawnAnnotations as false.
            this.toolbarActions!.HasUnsavedEdits = false;
            this.toolbarActions!.HasUnsavedDrawnAnnotations = false;
            this.annotationsLayout.DeleteAnnotation(isDelete, shapeId, editorAction);
            // An emptied layout is removed. The next add creates a fresh one through the null
            // check in AddShape, AddText or AddCustomView.
            if (this.annotationsLayout.Children.Count == 0)
            {
                this.RemoveAnnotationLayout();
            }
        }

        /// <summary>
        /// Clears all annotations.
        /// </summary>
        internal void ClearAnnotations()
        {
            this.RemoveAnnotationLayout();
        }

        /// <summary>
        /// Clears all the selected annotation.
        /// </summary>
        /// <param name="isSaveEdit">Specifies weather to trigger save edit or not.</param>
        internal void ClearSelection(bool isSaveEdit = false)
        {
            this.annotationsLayout?.ClearSelection(isSaveEdit);
        }

        /// <summary>
        /// Resets the added annotations.
        /// </summary>
        internal void ResetAnnotation()
        {
            if (this.annotationsLayout == null)
            {
                return;
            }

            bool isRemoved = this.annotationsLayout.ResetAnnotation();
            // The layout is dropped only when the reset actually removed something and left it
            // empty.
            if (isRemoved && this.annotationsLayout.Children.Count == 0)
            {
                this.RemoveAnnotationLayout();
            }
        }

        /// <summary>
        /// Undo/Redo the annotation.
        /// </summary>
        /// <param name="editorAction">Specifies the editorAction.</param>
        /// <param name="isUndo">Specifies isUndo or not.</param>
        internal void UndoRedoShape(EditorAction editorAction, bool isUndo)
        {
            if (editorAction.AnnotationCache == null)
            {
                return;
            }

            var cacheAction = editorAction.AnnotationCache.CacheAction;
            if (cacheAction == AnnotationCacheAction.Add || cacheAction == AnnotationCacheAction.Remove)
            {
                // Undoing an Add or redoing a Remove deletes the annotation. The other two cases
                // re-add it from its cache, chosen by the action type or by the custom view it
                // holds.
                if ((isUndo && cacheAction is AnnotationCacheAction.Add) || (!isUndo && cacheAction is AnnotationCacheAction.Remove))
                {
                    this.DeleteAnnotation(false, editorAction.AnnotationCache.AnnotationId, editorAction);
                }
                else
                {
                    if (editorAction.Action == ToolbarAction.Text)
                    {
                        this.AddText(null, null, editorAction.AnnotationCache);
                    }
                    else if (editorAction.Action == ToolbarAction.Shape)
                    {
                        this.AddShape(editorAction.AnnotationCache.ShapeType, null, editorAction.AnnotationCache);
                    }
                    else if (editorAction.AnnotationCache.CustomView != null)
                    {
                        this.AddCustomView(editorAction.AnnotationCache.CustomView, null, editorAction.AnnotationCache);
                    }
                }
            }
            else
            {
                // Any cache action other than Add or Remove is handed to the annotations layout.
                // If no layout exists, nothing happens.
                this.annotationsLayout?.UndoRedoShape(editorAction, isUndo);
            }
        }

        /// <summary>
        /// Crops the image.
        /// </summary>
        /// <param name="rect">Holds the rectangle.</param>
        /// <param name="cropType">Holds the cropType.</param>
        /// <param name="width">Specifies the width.</param>
        /// <param name="height">Specifies the height.</param>
        internal async Task CropImageView(Rect rect, ImageCropType cropType, double width, double height)
        {
            ImageSource? imageSource = null;
            // With neither an image nor annotations there is nothing to crop, and no undo action
            // is pushed.
            if (this.imageView == null && this.annotationsLayout == null)
            {
                await Task.Delay(1);
                return;
            }

            EditorAction action = new EditorAction();
            action.Action = ToolbarAction.Crop;
            if (this.imageView != null)
            {
                // WinUI-56244 - [Image Editor] Crop, Retaining part issue with Exif set images
                // WinUI-56542 - [Image Editor] Crop, Retaining part issue with non-Exif set images.
                // Getting merged stream before setting the croppedImageSource as image to the imageView.
                // The merged stream the a corrected to image and act as a image to get the cropped image.
                // WinUI-56523 - [Image Editor] Cropping Maintaining wrong size in all platforms
                var imageStream = await this.imageView.GetImageStream();
                // These bytes let undo restore the uncropped image through
                // SetImageSourceFromCache.
                action.CachedImage = ImageEditorHelper.GetImageStreamAsBytes(imageStream.AsStream());
                imageSource = await this.imageView.GetCroppedImageSource(this.annotationsLayout, rect, cropType.ToString(), this.toolbarActions!.ImageFileType.ToString());
            }
            else
            {
                if (this.annotationsLayout == null)
                {
                    await Task.Delay(1);
                    return;
                }

                // WPF-97255 - Crop not working correctly when using rotation, flip horizontal, move and re-size annotations
                // Resolved the issue by adding the Abs operator to address the image rendering problem.
                Size imageSize = Math.Abs((this.Rotation / 90) % 2) == 1 ? new Size(this.DesiredSize.Height, this.DesiredSize.Width) : this.annotationsLayout.DesiredSize;
                IRandomAccessStream? mergedStream = await ImageEditorHelper.GetMergedStream(null, this.annotationsLayout, this.toolbarActions!.ImageFileType.ToString(), imageSize);
                IRandomAccessStream croppedStream = await NativeHelper.GetCroppedImageStream(mergedStream, rect, imageSize, cropType.ToString(), this.toolbarActions!.ImageFileType.ToString());
                byte[] imageBytes = ImageEditorHelper.GetImageStreamAsBytes(croppedStream.AsStream());
                // The image source is built only from bytes that are present. A null source leaves
                // the image view unchanged in UpdateImageSoure.
                if (imageBytes != null)
                {
                    imageSource = ImageSource.FromStream(() => new MemoryStream(imageBytes));
                }
            }

            // The annotations are kept in the crop action and then removed, because the cropped
            // image is built from them. Undoing the crop re-adds them from this list.
            if (this.annotationsLayout != null)
            {
                action.Annotations = this.annotationsLayout.GetAnnotationsDetails();
                this.RemoveAnnotationLayout();
            }

            this.toolbarActions!.PushUndoStack(action, false);
            // Setting the new source also zeroes the rotation and flip angles, so LayoutMeasure
            // after it measures the cropped image unturned.
            this.UpdateImageSoure(imageSource);
            this.LayoutMeasure(width, height);
        }

        /// <summary>
        /// Performs undo-redo functionality of crop operation.
        /// </summary>
        /// <param name="editorAction">Holds the editor action.</param>
        /// <param name="isUndo">Holds the isUndo value.</param>
        internal async void UndoRedoCrop(EditorAction editorAction, bool isUndo)
        {
            await this.SetImageSourceFromCache(editorAction, isUndo);
            this.InvalidateMeasureContent();
            // Only an undo brings the annotations back. A redo re-applies the flattened crop, so
            // any annotations layout is dropped in the else branch.
            if (editorAction.Annotations != null && isUndo == true)
            {
                await Task.Delay(50);
                if (this.annotationsLayout != null)
                {
                    this.annotationsLayout.Children.Clear();
                }

                foreach (AnnotationCache annotation in editorAction.Annotations)
                {
                    if (annotation.AnnotationSettings is ImageEditorTextSettings)
                    {
                        this.AddText(null, null, annotation);
                    }
                    else if (annotation.AnnotationSettings is ImageEditorShapeSettings)
                    {
                        this.AddShape(annotation.ShapeType, null, annotation);
                    }
                    else if (annotation.CustomView != null)
                    {
                        View? view = annotation.CustomView;
                        if (view != null)
                        {
                            // A custom view that still has a platform view is disconnected from
                            // its handler before it is added to the new annotations layout.
                            if (view != null && view.Handler != null && view.Handler.PlatformView != null)
                            {
                                view.Handler.DisconnectHandler();
                            }
                        }

                        this.AddCustomView(annotation.CustomView, null, annotation);
                    }
                }
            }
            else if (this.annotationsLayout != null)
            {
                this.RemoveAnnotationLayout();
            }
        }

        /// <summary>
        /// Performs undo-redo functionality fo serialization operation.
        /// </summary>
        /// <param name="editorAction">Holds the editor action.</param>
        /// <param name="isUndo">Holds the isUndo value.</param>
        internal async void UndoRedoSerialize(EditorAction editorAction, bool isUndo)
        {
            if (editorAction.Annotations == null)
            {
                return;
            }

            if (isUndo == true)
            {
                await Task.Delay(50);
                if (this.annotationsLayout != null)
                {
                    foreach (AnnotationCache annotation in editorAction.Annotations)
                    {
                        // Undo removes each serialized annotation by its id. When the last one
                        // goes, DeleteAnnotation also drops the layout.
                        this.DeleteAnnotation(false, annotation.AnnotationId, editorAction);
                    }
                }
            }
            else
            {
                foreach (AnnotationCache annotation in editorAction.Annotations)
                {
                    if (annotation.AnnotationSettings is ImageEditorTextSettings)
                    {
                        // Text is given the current content size before it is re-added.
                        if (annotation.NewViewSize != this.contentSize)
                        {
                            annotation.NewViewSize = this.contentSize;
                        }

                        this.AddText(null, null, annotation);
                    }
                    else
                    {
                        this.AddShape(annotation.ShapeType, null, annotation);
                        // Pen paths are deselected after they are re-added.
                        if (annotation.ShapeType is AnnotationShape.Pen)
                        {
                            this.annotationsLayout?.ResetPathSelection();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Update the available size.
        /// </summary>
        /// <param name="availableSize">Specifies the available size.</param>
        internal void UpdateAvailableSize(Size availableSize)
        {
            this.availableSize = availableSize;
        }

        internal Size GetContentSize()
        {
            return this.contentSize;
        }

        /// <summary>
        /// Performs undo-redo functionality of effects operation.
        /// </summary>
        /// <param name="editorAction">Holds the editor action.</param>
        /// <param name="isUndo">Holds the isUndo value.</param>
        internal async void UndoRedoEffect(EditorAction editorAction, bool isUndo)
        {
            await this.SetImageSourceFromCache(editorAction, isUndo);
            this.InvalidateMeasureContent();
        }

        /// <summary>
        /// Invalidates the measure content.
        /// </summary>
        internal void InvalidateMeasureContent()
        {
            this.InvalidateMeasure();
            if (this.imageView != null)
            {
                ((IView)this.imageView).InvalidateMeasure();
                ((IView)this.imageView).InvalidateArrange();
            }
        }

        /// <summary>
        /// Method to add text.
        /// </summary>
        /// <param name="text">Holds the shape type value.</param>
        /// <param name="textSettings">Holds the shape settings value.</param>
        /// <param name="annotationCache">Holds the annotation cache information.</param>
        internal void AddText(string? text, ImageEditorTextSettings? textSettings, AnnotationCache? annotationCache = null)
        {
            if (this.annotationsLayout == null)
            {
                this.AddAnnotationLayout();
            }

            this.annotationsLayout?.AddText(text, textSettings, this.toolbarActions, annotationCache);
        }

        /// <summary>
        /// Update the ZIndex.
        /// </summary>
        /// <param name="isForward">Specifies the z index forward property.</param>
        /// <param name="isOneStep">Specifies whether the z index allows one step or end step.</param>
        internal void UpdateZIndex(bool isForward, bool isOneStep)
        {
            this.annotationsLayout?.UpdateZIndex(isForward, isOneStep);
        }

        /// <summary>
        /// Select the specified annotation.
        /// </summary>
        /// <param name="annotationID">Holds the annotationID value.</param>
        internal void SelectAnnotation(object annotationID)
        {
            this.annotationsLayout?.SelectAnnotation(annotationID);
        }

        #endregion

        #region Override methods

        /// <summary>
        /// Measures the layout.
        /// </summary>
        /// <param name="widthConstraint">The width constraint.</param>
        /// <param name="heightConstraint">The height constraint.</param>
        /// <returns>The size.</returns>
        internal override Size LayoutMeasure(double widthConstraint, double heightConstraint)
        {
            // Infinite constraints fall back to the last size given to UpdateAvailableSize.
            // Negative values are clamped to 0.
            double width = double.IsFinite(widthConstraint) ? widthConstraint : this.availableSize.Width;
            double height = double.IsFinite(heightConstraint) ? heightConstraint : this.availableSize.Height;
            width = width > 0 ? width : 0;
            height = height > 0 ? height : 0;

            // When the image view is turned by an odd number of quarter turns, its own width and
            // height sit across the screen axes, so the constraints are swapped before measuring.
            // For example, 400 by 300 with Rotation 90 or -90 is measured as 300 by 400. The Abs
            // covers negative angles, where (-90 / 90) % 2 is -1. Angles that are not whole
            // quarter turns give a fractional remainder and are never swapped.
            if (this.imageView != null && this.imageView.Rotation != 0 && Math.Abs((this.imageView.Rotation / 90) % 2) == 1)
            {
                var temp = height;
                height = width;
                width = temp;
            }

            Size desiredSize = new(width, height);
            // The order of the children matters. Any child after the image view is measured to the
            // image's measured size, so annotations cover only the image. A child that comes
            // before the image view gets the constraint size instead.
            foreach (var item in this.Children)
            {
                if (item is ImageViewExt)
                {
                    desiredSize = this.contentSize = item.Measure(width, height);
                    // The measured size is swapped back so that the layout and contentSize report
                    // the on-screen footprint. For example, an image that measures 300 by 400 in
                    // its unrotated frame becomes 400 by 300.
                    if (this.imageView != null && this.imageView.Rotation != 0 && Math.Abs((this.imageView.Rotation / 90) % 2) == 1)
                    {
                        (desiredSize.Width, desiredSize.Height) = (desiredSize.Height, desiredSize.Width);
                        this.contentSize = desiredSize;
                    }
                }
                else
                {
                    item.Measure(desiredSize.Width, desiredSize.Height);
                }
            }

            return desiredSize;
        }

        /// <summary>
        /// Arranges the children.
        /// </summary>
        /// <param name="bounds">The bounds.</param>
        /// <returns>The size.</returns>
        internal override Size LayoutArrangeChildren(Rect bounds)
        {
            foreach (var item in this.Children)
            {
                // Every child gets the full bounds from the origin. The centered image view and
                // the annotations layout share the same rectangle.
                item.Arrange(new Rect(0, 0, bounds.Width, bounds.Height));
            }

            return bounds.Size;
        }

        /// <inheritdoc />
        protected override ILayoutManager CreateLayoutManager()
        {
            return new ImageEditorLayoutManager(this);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Wires the events of Image Load.
        /// </summary>
        private void WireImageLoadedEvent()
        {
            if (this.imageView == null)
            {
                return;
            }

            // UN-Wire the event to avoid wire the event for other cases.
            this.imageView.ImageLoaded -= this.OnImageLoaded;
            this.imageView.ImageLoaded += this.OnImageLoaded;
        }

        /// <summary>
        /// Add an image view.
        /// </summary>
        /// <param name="imageSource">Holds the image source.</param>
        private void AddImageView(ImageSource imageSource)
        {
            if (imageSource != null)
            {
                this.imageView = new ImageViewExt
                {
                    Source = imageSource,
                    Aspect = Aspect.AspectFit,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                };

                this.WireImageLoadedEvent();
                this.Add(this.imageView);
            }
        }

        /// <summary>
        /// Event handler for ImageLoaded event.
        /// </summary>
        /// <param name="sender">Holds the sender value.</param>
        /// <param name="e">Holds the event arguments.</param>
        private void OnImageLoaded(object? sender, EventArgs e)
        {
            // UN-Wire the event to avoid wire the event for other cases.
            if (this.imageView != null)
            {
                // The handler unwires itself, so ImageLoaded is raised only once for each wiring,
                // that is, once per new source.
                this.imageView.ImageLoaded -= this.OnImageLoaded;
                this.imageEditorInfo.RaiseImageLoaded();
            }
        }

        /// <summary>
        /// Used to animate flip functionalities.
        /// </summary>
        /// <param name="flipDirection">Holds the flip direction value.</param>
        private void FlipAnimation(ImageFlipDirection flipDirection)
        {
            ImageFlipDirection imageFlip = flipDirection;

            // With an odd quarter turn, the image view's own X and Y axes are swapped on screen. A
            // horizontal flip then has to go on RotationX, and a vertical flip on RotationY.
            if (this.imageView != null && this.imageView.Rotation != 0 && Math.Abs((this.imageView.Rotation / 90) % 2) == 1)
            {
                imageFlip = flipDirection == ImageFlipDirection.Horizontal ? ImageFlipDirection.Vertical : ImageFlipDirection.Horizontal;
            }

            bool isImageUpdated = false;
            double originalScaleX = this.ScaleX;
            double originalScaleY = this.ScaleY;
            // The animation runs its value from 0 to 2 over 250 ms, with a step every 16 ms. In
            // the first half the scale shrinks from 1 to 0. At the midpoint the real flip is
            // applied once. In the second half the scale grows from 0 back to 1.
            this.Animate(
                "FlipAnimation",
                (value) =>
                {
                    double scale;
                    if (value < 1)
                    {
                        scale = 1 - value;
                    }
                    else
                    {
                        // This guard keeps the 180 degree turn from being added on every frame
                        // after the midpoint. Each flip must toggle the angle exactly once.
                        if (!isImageUpdated)
                        {
                            if (this.imageView != null)
                            {
                                if (imageFlip == ImageFlipDirection.Vertical)
                                {
                                    this.imageView.RotationX += 180;
                                }
                                else
                                {
                                    this.imageView.RotationY += 180;
                                }
                            }

                            this.annotationsLayout?.TransformView(0, flipDirection);
                            isImageUpdated = true;
                        }

                        scale = value - 1;
                    }

                    // The layout itself is not rotated, so its scale follows the requested
                    // direction and not the swapped one.
                    if (flipDirection == ImageFlipDirection.Vertical)
                    {
                        this.ScaleY = scale;
                    }
                    else
                    {
                        this.ScaleX = scale;
                    }
                },
                0,
                2,
                16,
                250,
                null,
                (value, finished) =>
                {
                    // The scales are restored whether or not the animation finished, so an
                    // interrupted flip does not leave the layout squashed.
                    this.ScaleX = originalScaleX;
                    this.ScaleY = originalScaleY;
                });
        }

        /// <summary>
        /// Update the image source of the image view.
        /// </summary>
        /// <param name="imageSource">Holds the image source value.</param>
        private void UpdateImageSoure(ImageSource? imageSource)
        {
            if (imageSource == null)
            {
                return;
            }

            if (this.imageView == null)
            {
                this.AddImageView(imageSource!);
            }
            else
            {
                this.imageView.Source = imageSource;
            }

            if (this.imageView != null)
            {
                this.imageView.Rotation = 0;
                this.imageView.RotationX = 0;
                this.imageView.RotationY = 0;
            }
        }

        /// <summary>
        /// Set image source from the image cache.
        /// </summary>
        /// <param name="editorAction">Holds the editor action.</param>
        /// <param name="isUndo">Holds the isUndo value.</param>
        private async Task SetImageSourceFromCache(EditorAction editorAction, bool isUndo)
        {
            if (this.imageView == null)
            {
                await Task.Delay(1);
                return;
            }

            // The current image must be read before SetNativeImage replaces it. Otherwise the swap
            // stored at the end would lose the old state.
            var oldImage = await this.imageView.GetImageStream();
            var stream = await NativeHelper.GetStreamFromBytes(editorAction.CachedImage);
            this.imageView.SetNativeImage(stream);
            if (editorAction.CachedImage != null)
            {
                this.imageView.Source = ImageSource.FromStream(() => stream.AsStream());
            }
            else
            {
                // When the action has no cached bytes, the view falls back to the editor's Source.
                // If that is also null, the image view is removed.
                this.UpdateImageView();
            }

            // The image that was on screen before the swap is stored back into the same action.
            // The next undo or redo of this action can then restore it, so one action flips
            // between its two images.
            editorAction.CachedImage = ImageEditorHelper.GetImageStreamAsBytes(oldImage.AsStream());
        }

        /// <summary>
        /// Triggers when the editor size is changed.
        /// </summary>
        /// <param name="sender">Holds the sender value.</param>
        /// <param name="e">Holds the event arguments.</param>
        private void OnImageLayoutSizeChanged(object? sender, EventArgs e)
        {
            // Size changes before the layout is loaded are ignored. Only resizes of a loaded
            // editor reach the toolbar actions.
            if (this.IsLoaded)
            {
                toolbarActions!.UpdateImageSizeChange();
            }
        }

        /// <summary>
        /// Remove the annotation layout.
        /// </summary>
        private void RemoveAnnotationLayout()
        {
            // The selection is cleared before the reference is dropped. The method does nothing
            // harmful when the layout is already null.
            if (this.Children.Contains(this.annotationsLayout))
            {
                this.Remove(this.annotationsLayout);
            }

            this.annotationsLayout?.ClearSelection();
            this.annotationsLayout = null;
        }

        /// <summary>
        /// Remove the image view.
        /// </summary>
        private void RemoveImageView()
        {
            if (this.Children.Contains(this.imageView))
            {
                this.Remove(this.imageView);
            }

            // The field is nulled even when the view was not a child, so later calls take the
            // no-image paths.
            this.imageView = null;
        }

        /// <summary>
        /// Updates the image source.
        /// </summary>
        private void UpdateImageView()
        {
            if (this.imageView == null)
            {
                return;
            }

            if (this.imageEditorInfo.Source != null)
            {
                this.imageView.Source = this.imageEditorInfo.Source;
            }
            else
            {
                this.RemoveImageView();
            }
        }

        /// <summary>
        /// Add the annotation layout.
        /// </summary>
        private void AddAnnotationLayout()
        {
            this.annotationsLayout = new AnnotationsLayout(this.imageEditorInfo, this.toolbarActions!);
            this.Add(this.annotationsLayout);
        }

        /// <summary>
        /// Generate the annotations from the serailize date.
        /// </summary>
        /// <param name="data">Holds the serailize data.</param>
        /// <returns>Returns the cache List.</returns>
        private List<AnnotationCache>? GenerateAnnotations(AnnotationsData data)
        {
            // Null data or a null list yields null. The Serialize action then carries no
            // annotations, and its undo and redo do nothing.
            if (data == null || data.Annotations == null)
            {
                return null;
            }

            List<AnnotationCache> annotations = new List<AnnotationCache>();
            foreach (AnnotationDetails annotation in data.Annotations)
            {
                // contentSize comes from the last LayoutMeasure. Before any measure it is an empty
                // size.
                annotation.NewViewSize = this.contentSize;
                AnnotationCache cache = SerializationHelper.GetAnnotationCache(annotation);
                // Every type other than Text is rebuilt as a shape.
                if (annotation.AnnotationType is not AnnotationShape.Text)
                {
                    this.AddShape(cache.ShapeType, null, cache);
                    if (annotation.AnnotationType is AnnotationShape.Pen)
                    {
                        this.annotationsLayout?.ResetPathSelection();
                    }
                }
                else
                {
                    this.AddText(null, null, cache);
                }

                annotations.Add(cache);
            }

            return annotations;
        }

        #endregion
    }
}
