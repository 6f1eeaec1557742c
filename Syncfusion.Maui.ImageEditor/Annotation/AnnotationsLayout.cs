using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core.Internals;
using PointerEventArgs = Syncfusion.Maui.Core.Internals.PointerEventArgs;

namespace Syncfusion.Maui.ImageEditor
{
    /// <summary>
    /// The <see cref="AnnotationsLayout "/> helps to create Layout for Image Annotations as a Layout itself.
    /// </summary>
    internal class AnnotationsLayout : ImageEditorLayoutBase, ITouchListener, IAnnotationLayout, IDoubleTapGestureListener,IGestureListener
    {
        #region Fields

        /// <summary>
        /// Flag to hold the extra path drawing.
        /// </summary>
        bool isInPathDraw = false;

        /// <summary>
        /// Property to handle the current selected annotation view.
        /// </summary>
        private IAnnotationView? selectedView;

        /// <summary>
        /// The ImageEditor instance assigned for the layout.
        /// </summary>
        private IImageEditor imageEditor;
        private IToolbarActions toolbarActions;
        /// <summary>
        /// Reported through IsTouchHandled; true while an annotation is selected and false once the
        /// selection is cleared.
        /// </summary>
        private bool isHandled = true;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="AnnotationsLayout"/> class.
        /// </summary>
        /// <param name="imageEditor">The ImageEditor instance assigned for the layout.</param>
        internal AnnotationsLayout(IImageEditor imageEditor, IToolbarActions toolbarActions)
        {
            this.AddTouchListener(this);
            this.AddGestureListener(this);
            this.imageEditor = imageEditor;
            this.toolbarActions = toolbarActions;
            // The editor background is used only when no image source is set.
            if(imageEditor.Source is null)
            {
                this.Background = imageEditor.EditorBackground;
            }
        }

        #endregion

        #region ITouchListener

        bool ITouchListener.IsTouchHandled => this.isHandled;

        /// <summary>
        /// Reset the path selection.
        /// </summary>
        void IAnnotationLayout.ResetPathSelection()
        {
            this.isInPathDraw = false;
            this.selectedView = null;
            this.toolbarActions.EnableOrDisableZoom(true);
            isHandled = false;
        }
        int IAnnotationLayout.GetCurrentZIndex(View child)
        {
            // The z-index is the child's position in Children, with later children higher.
            return this.Children.IndexOf(child);
        }

        void ITouchListener.OnTouch(PointerEventArgs e)
        {
            // While a pen path is being drawn, every touch goes to the drawing view, so no other
            // annotation can be picked up in the middle of a stroke.
            if (isInPathDraw)
            {
                selectedView?.OnTouch(e);
            }
            else
            {
                if (selectedView == null)
                {
                    SetAnnotationPressedState(e);
                }
                else
                {
                    // A true result from the selected view ends its editing, and the same pressed
                    // event is then reused to select whatever annotation lies under the point.
                    if(selectedView.OnTouch(e))
                    {
                        //Reset editing when second tap.
                        SetSelectedView(null);
                        SetAnnotationPressedState(e);
                    }
                }
            }
        }

        #endregion

        #region IDoubleTapGestureListener

        void IDoubleTapGestureListener.OnDoubleTap(TapEventArgs e)
        {
            if (isInPathDraw)
            {
                return;
            }

            if (selectedView != null)
            {
                selectedView.OnDoubleTap();
            }
            else
            {
                // The tap point is adjusted for right-to-left layout against the rendered image
                // width, so hit tests use the same coordinates as the annotations.
                Point rawPoints = ImageHelper.GetActualTouchPoint(e.TapPoint, imageEditor.IsRTL, imageEditor.ImageRenderedSize.Width);
                // Children are walked in reverse so the last-added annotation wins when
                // annotations overlap; pen annotations are never picked.
                foreach (IAnnotationView? child in this.Children.Reverse().OfType<IAnnotationView>())
                {
                    if (child.AnnotationShape != AnnotationShape.Pen && child.ContainsTouchPoint(rawPoints))
                    {
                        SetSelectedView(child, false, false);
                        child.OnDoubleTap();
                        break;
                    }
                }
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Method to add shape annotation like, Rectangle, Ellipse, Line, Arrow Line, double arrow line, pen, Path
        /// <param name="shapeType">Shape AnnotationShape</param>
        /// <param name="shapeSettings">Shape Settings</param>
        /// <param name="annotationDetails">Parameter to set the annotation cache</param>
        /// </summary>
        internal void AddShape(
            AnnotationShape shapeType,
            ImageEditorShapeSettings shapeSettings,
            AnnotationCache? annotationDetails = null)
        {
            // The previous selection finishes editing before the new view is added.
            this.ClearSelection();
            ShapeView child = new(this, shapeType, shapeSettings, imageEditor, toolbarActions, annotationDetails);
            this.Add(child);
            toolbarActions.HasUnsavedEdits = true;

            // Annotations restored from a cache are added without being selected; only new ones
            // start in edit mode.
            if (annotationDetails == null)
            {
                this.SetSelectedView(child, true);
            }

            // Set last, so nothing done while the selection changes can clear it.
            this.isInPathDraw = (shapeType == AnnotationShape.Pen);
        }

        /// <summary>
        /// Method to add text
        /// </summary>
        /// <param name="text">text to be added to the canvas</param>
        /// <param name="textSettings">Text settings</param>
        /// <param name="toolbarActions">Toolbar interface </param>
        /// <param name="annotationDetails">Parameter to set the annotation cache</param>
        internal void AddText(
            string text,
            ImageEditorTextSettings textSettings,
            IToolbarActions toolbarActions,
            AnnotationCache? annotationDetails = null)
        {
            this.ClearSelection();
            TextView child = new(this, imageEditor, text, textSettings, annotationDetails, toolbarActions);
            this.Add(child);
            this.toolbarActions.HasUnsavedEdits = true;

            if (annotationDetails == null)
            {
                this.SetSelectedView(child, true);
            }
        }

        internal void AddCustomView(
            View customView,
            ImageEditorAnnotationSettings annotationSettings,
            IToolbarActions toolbarActions,
            AnnotationCache? annotationDetails = null)
        {
            this.ClearSelection();
            CustomViewLayout child = new(this, customView, imageEditor, annotationSettings, toolbarActions, annotationDetails);
            this.Add(child);
            this.toolbarActions.HasUnsavedEdits = true;

            if (annotationDetails == null)
            {
                this.SetSelectedView(child, true);
            }
        }

        /// <summary>
        /// Undo Redo the added shapes.
        /// </summary>
        /// <param name="editorAction">Editor action to get the details.</param>
        /// <param name="isUndo">Is this a undo action.</param>
        internal void UndoRedoShape(EditorAction editorAction, bool isUndo)
        {
            if (editorAction.AnnotationCache == null)
            {
                return;
            }

            foreach (var child in this.Children.OfType<IAnnotationView>())
            {
                if (editorAction.AnnotationCache.AnnotationId == child.AnnotationId)
                {
                    // Capture the view's state before ResetEdit replaces it, so the action
                    // afterwards holds the state that was undone or redone and the next call on
                    // the same action swaps back.
                    AnnotationCache cacheDetails = child.GetAnnotationDetails();
                    child.ResetEdit(editorAction.AnnotationCache);
                    this.UndoRedoZIndex(editorAction, isUndo, child, cacheDetails);
                    editorAction.AnnotationCache = cacheDetails;
                    break;
                }
            }
        }

        /// <summary>
        /// Delete Selected View
        /// </summary>
        /// <param name="isDelete">Value indicating whether to delete the selected annotation.</param>
        /// <param name="shapeId">Annotation Id</param>
        /// <param name="editorAction">Cache action details.</param>
        internal void DeleteAnnotation(bool isDelete, object? shapeId, EditorAction? editorAction)
        {
            if (isDelete)
            {
                if (selectedView == null)
                {
                    return;
                }

                // The deselected event is raised before the view leaves the layout, and the
                // removal is pushed to undo before the handler is disconnected.
                selectedView.RaiseAnnotationSelectedEvents(false);
                this.Remove((View)selectedView);
                selectedView.PushRemoveUndoAction();
                this.isInPathDraw = false;

                // Only a view that has a platform view gets its handler disconnected.
                if (selectedView is View selectedAnnotation && selectedAnnotation.Handler?.PlatformView != null)
                {
                    selectedAnnotation.Handler.DisconnectHandler();
                }

                selectedView = null;
                this.toolbarActions.EnableOrDisableZoom(true);
                isHandled = false;
            }
            else
            {
                foreach (var child in this.Children.OfType<IAnnotationView>())
                {
                    if (shapeId == child.AnnotationId)
                    {
                        if (editorAction != null && editorAction.AnnotationCache != null)
                        {
                            // Keep the action's original CacheAction and replace only the rest of
                            // the cache with the view's current details.
                            var Action = editorAction.AnnotationCache.CacheAction;
                            editorAction.AnnotationCache = child.GetAnnotationDetails();
                            editorAction.AnnotationCache.CacheAction = Action;
                        }

                        this.Remove((View)child);
                        if (child is CustomViewLayout customView && customView.Handler?.PlatformView != null)
                        {
                            customView.Handler.DisconnectHandler();
                        }

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Transforms the view based on the specified rotation angle and flip direction.
        /// </summary>
        /// <param name="rotation">The rotation angle in degrees. Defaults to 0 (no rotation).
        /// Positive values indicate clockwise rotation, while negative values indicate counterclockwise rotation.</param>
        /// <param name="flipDirection">The direction to flip the view. If null, no flipping is performed.</param>
        /// <remarks>
        /// This method enumerates all child views that implement <see cref="IAnnotationView"/> 
        /// and applies the specified transformation to each one individually.
        /// </remarks>
        internal void TransformView(double rotation = 0, ImageFlipDirection? flipDirection = null)
        {
            // The transform is applied to every annotation, selected or not.
            foreach (IAnnotationView child in this.Children.OfType<IAnnotationView>())
            {
                child.TransformView(rotation, flipDirection);
            }
        }

        /// <summary>
        /// Clear the selection on the shape added.
        /// </summary>
        internal void ClearSelection(bool isSaveEdit = false)
        {
            // With no selection this does nothing, so the path-draw flag stays as it is.
            if (selectedView == null)
            {
                return;
            }

            this.isInPathDraw = false;
            selectedView.RaiseAnnotationSelectedEvents(false);
            selectedView.EnableEditing(false,false,true , isSaveEdit);

            this.SetSelectedView(null);
        }

        /// <summary>
        /// Reset Annotation
        /// </summary>
        /// <returns></returns>
        internal bool ResetAnnotation()
        {
            this.isInPathDraw = false;
            if (selectedView == null)
            {
                return false;
            }
            // When ResetEdit reports true, the view is removed through the non-delete branch,
            // which pushes no undo action.
            if (selectedView.ResetEdit(null))
            {
                this.DeleteAnnotation(false, selectedView.AnnotationId, null);
                this.isInPathDraw = false;
                this.selectedView = null;
                this.toolbarActions.EnableOrDisableZoom(true);
                isHandled = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Method to get the annotation details
        /// </summary>
        /// <returns></returns>
        internal List<AnnotationCache> GetAnnotationsDetails()
        {
            List<AnnotationCache> value = new List<AnnotationCache>();

            foreach (var child in this.Children.OfType<IAnnotationView>())
            {
                value.Add(child.GetAnnotationDetails());
            }

            return value;
        }

        /// <summary>
        /// Method to update the Z-Index.
        /// </summary>
        /// <param name="isForward">Flag to indicate is Zoom Up.</param>
        /// <param name="isOneStep">Flag to indicate is one step forward or not.</param>
        internal void UpdateZIndex(bool isForward, bool isOneStep)
        {
            // Nothing happens when no view is selected or the selected view is no longer a child.
            if (this.selectedView is not View contentView || !this.Children.Contains(contentView))
            {
                return;
            }

            if (isOneStep)
            {
                int currentIndex = this.Children.IndexOf(contentView);

                if (isForward)
                {
                    // Moves one step up unless already last; with four children, index 1 becomes
                    // index 2.
                    if (currentIndex >= 0 && currentIndex + 1 != this.Children.Count)
                    {
                        this.Children.RemoveAt(currentIndex);
                        this.Children.Insert(currentIndex + 1, contentView);
                    }
                }
                else
                {
                    // Moves one step down unless already first; index 2 becomes index 1.
                    if (currentIndex <= this.Children.Count - 1 && currentIndex - 1 >= 0)
                    {
                        this.Children.RemoveAt(currentIndex);
                        this.Children.Insert(currentIndex - 1, contentView);
                    }
                }
            }
            else
            {
                // Bring to front appends the view at the end of the children; send to back puts it
                // at index 0.
                this.Children.Remove(contentView);
                if (isForward)
                {
                    this.Children.Add(contentView);
                }
                else
                {
                    this.Children.Insert(0, contentView);
                }
            }
        }

        /// <summary>
        /// Reset the path selection.
        /// </summary>
        internal void ResetPathSelection()
        {
            this.isInPathDraw = false;
            this.selectedView = null;
            this.toolbarActions.EnableOrDisableZoom(true);
            isHandled = false;
        }

        internal void SelectAnnotation(object annotationID)
        {
            if (annotationID is null)
            {
                return;
            }

            // Any current selection is dropped even when no annotation matches the id.
            if (selectedView != null)
            {
                this.SetSelectedView(null,false,true);
            }

            foreach (var child in this.Children.OfType<IAnnotationView>())
            {
                // Pen annotations cannot be selected by id.
                if (annotationID.Equals(child.AnnotationId) && child.AnnotationShape != AnnotationShape.Pen)
                {
                    this.SetSelectedView(child, false,true);
                    break;
                }
            }
        }

        #endregion

        #region Override

        /// <summary>
        /// Method to get the arrange bounds
        /// </summary>
        /// <param name="bounds"> Bounds value </param>
        /// <returns></returns>
        internal override Size LayoutArrangeChildren(Rect bounds)
        {
            // Every child is arranged over the whole layout bounds.
            foreach (View child in this.Children)
            {
                child.Arrange(new Rect(0, 0, bounds.Width, bounds.Height));
            }

            return bounds.Size;
        }

        /// <summary>
        /// Method to measures the layout based on the specified constraints.
        /// </summary>
        /// <param name="widthConstraint">The width constraint.</param>
        /// <param name="heightConstraint">The height constraint.</param>
        internal override Size LayoutMeasure(double widthConstraint, double heightConstraint)
        {
            // An infinite constraint is measured as zero, so the returned size is always finite.
            double width = double.IsFinite(widthConstraint) ? widthConstraint : 0;
            double height = double.IsFinite(heightConstraint) ? heightConstraint : 0;

            foreach (View child in this.Children)
            {
                child.Measure(width, height);
            }
            return new Size(width, height);
        }

        /// <summary>
        /// Method to create layout manager.
        /// </summary>
        /// <returns></returns>
        protected override Microsoft.Maui.Layouts.ILayoutManager CreateLayoutManager()
        {
            return new ImageEditorLayoutManager(this);
        }

        #endregion

        #region Privates

        /// <summary>
        /// Method to set the selection state of the shape annotation in that point.
        /// </summary>
        /// <param name="e">Point.</param>
        private void SetAnnotationPressedState(PointerEventArgs e)
        {
            // Only a press can start a selection; moves and releases are ignored here.
            if (e.Action != PointerActions.Pressed)
            {
                return;
            }

            Point rawPoints = ImageHelper.GetActualTouchPoint(e.TouchPoint, imageEditor.IsRTL, imageEditor.ImageRenderedSize.Width);
            // The topmost annotation is tested first, and only the first hit is selected.
            foreach (var child in this.Children.OfType<IAnnotationView>().Reverse())
            {
                if (child.ContainsTouchPoint(rawPoints) && child.AnnotationShape != AnnotationShape.Pen)
                {
                    SetSelectedView(child);
                    break;
                }
            }
        }

        /// <summary>
        /// Undo Z-index
        /// </summary>
        private void UndoRedoZIndex(EditorAction editorAction, bool isUndo, IAnnotationView? child, AnnotationCache cache)
        {
            if (editorAction.AnnotationCache == null)
            {
                return;
            }
            // Copy both z-indexes from the action into the captured cache, because that cache
            // replaces the action's cache once this returns and the pair must survive the swap.
            cache.CurrentZIndex = editorAction.AnnotationCache.CurrentZIndex;
            cache.OldZIndex = editorAction.AnnotationCache.OldZIndex;
            int currentZIndex = isUndo ? editorAction.AnnotationCache.CurrentZIndex : editorAction.AnnotationCache.OldZIndex;
            // Undo reinserts the view at OldZIndex and redo at CurrentZIndex; with OldZIndex 0 and
            // CurrentZIndex 3, undo puts it at the bottom and redo puts it back at index 3.
            int oldzindex = isUndo ? editorAction.AnnotationCache.OldZIndex : editorAction.AnnotationCache.CurrentZIndex;
            this.Children.Remove((View)child!);

            if (child is View contentView && contentView?.Handler?.PlatformView != null)
            {
                contentView.Handler.DisconnectHandler();
            }
            // The target index must lie between zero and the child count after the removal above.
            this.Children.Insert(oldzindex, (View)child!);
        }

        /// <summary>
        /// Method to enable or edit to the view.
        /// </summary>
        /// <param name="currentSelection">Selection view.</param>
        /// <param name="isAdd">flag to identify </param>
        private void SetSelectedView(IAnnotationView? currentSelection, bool isAdd = false, bool isSelectShape  = false)
        {
            // Dropping the previous selection clears the unsaved-edit flags, turns zoom back on
            // and stops reporting touches as handled.
            if (selectedView != null)
            {
                this.isInPathDraw = false;
                this.toolbarActions.HasUnsavedDrawnAnnotations = false;
                this.toolbarActions.HasUnsavedEdits = false;
                selectedView.RaiseAnnotationSelectedEvents(false);
                selectedView.EnableEditing(false, false, isSelectShape);
                selectedView = null;
                this.toolbarActions.EnableOrDisableZoom(true);
                isHandled = false;
            }

            // Zoom stays off for as long as an annotation is selected.
            if (currentSelection != null)
            {
                this.selectedView = currentSelection;
                this.selectedView.RaiseAnnotationSelectedEvents(true);
                this.selectedView.EnableEditing(true, isAdd,isSelectShape);
                this.toolbarActions.EnableOrDisableZoom(false);
                isHandled = true;
            }
        }

        #endregion
    }
}
