#nullable disable
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents a command for undoing or redoing the erasure of ink annotations.
    /// </summary>
    /// <remarks>
    /// This class implements the <see cref="IChangeCommand"/> interface to provide undo/redo functionality
    /// for operations that erase ink annotations in a PDF document.
    /// </remarks>
    internal class InkErasedCommand : IChangeCommand
    {
        /// <summary>
        /// Stores the ink annotations.
        /// </summary>
        private List<InkAnnotation> inkAnnotations;
        /// <summary>
        /// Stores the previous value of the annotation.
        /// </summary>
        private List<List<List<float>>> oldValues;
        /// <summary>
        /// Stores the current value of the annotation
        /// </summary>
        private List<List<List<float>>> newValues;
        /// <summary>
        /// Invoke to perform undo operation for the comments.
        /// </summary>
        private Action<Annotation> annotationUndoCallBack;
        /// <summary>
        /// Invoke to perform redo operation for the comment. .
        /// </summary>
        private Action<Annotation> annotationRedoCallBack;
        /// <summary>
        /// Initializes an instance of undo redo command handler.
        /// </summary>
        /// <param name="annotations">Annotation collection that undo and redo action performed.</param>
        /// <param name="oldValues">Old Properties of the annotation in annotation collection.</param>
        /// <param name="newValues">New Properties of the annotation in annotation collection.</param>
        /// <param name="annotationUndoCallBack">Occurs while undoing an annotation.</param>
        /// <param name="annotationRedoCallBack">Occurs while redoing an annotation.</param>
        public InkErasedCommand(List<InkAnnotation> annotations, List<List<List<float>>> oldValues,
            List<List<List<float>>> newValues, Action<Annotation> annotationUndoCallBack, Action<Annotation> annotationRedoCallBack)
        {
            this.inkAnnotations = annotations;
            this.oldValues = oldValues;
            this.newValues = newValues;
            this.annotationUndoCallBack = annotationUndoCallBack;
            this.annotationRedoCallBack = annotationRedoCallBack;
        }
        /// <summary>
        /// Re-applies changes that were previously undone.
        /// </summary>
        /// <remarks>
        /// Called when the user invokes the redo operation. Transitions the command from the executed-undone state
        /// back to the executed state. Implementations should reapply the changes that <see cref="Undo"/> reversed.
        /// </remarks>
        [System.Diagnostics.CodeAnalysis.RequiresUnreferencedCode("The Redo method is not trim compatible")]
        public void Redo()
        {
            // The three lists are parallel by index: oldValues[i] and newValues[i] belong to
            // inkAnnotations[i]. Each value list needs at least as many entries as there are
            // annotations, or indexing throws.
            int i = 0;
            // A null annotation list makes redo a no-op.
            if (this.inkAnnotations != null)
            {
                foreach (var commentsAnnotation in this.inkAnnotations)
                {
                    // The points are assigned before the callback runs, so the callback sees the
                    // annotation with its restored points.
                    commentsAnnotation.PointsCollection = this.newValues[i];
                    // An empty old point list marks an annotation that had no points before this
                    // change. Redo therefore also hands that annotation to the redo callback.
                    if (this.oldValues[i].Count == 0 && this.annotationRedoCallBack != null)
                    {
                        this.annotationRedoCallBack(commentsAnnotation);
                    }
                    i++;
                }
            }
        }
        /// <summary>
        /// Reverts changes associated with this command as part of a transactional undo operation.
        /// </summary>
        /// <remarks>
        /// Implementations should restore any state modified by <see cref="Redo"/> and transition the
        /// command to the "executed undone" state. This method may record information required to
        /// reapply the change during <see cref="Redo"/>.
        /// </remarks>
        [System.Diagnostics.CodeAnalysis.RequiresUnreferencedCode("The Undo method is not trim compatible")]
        public void Undo()
        {
            int i = 0;
            if (this.inkAnnotations != null)
            {
                foreach (var commentsAnnotation in this.inkAnnotations)
                {
                    // The points are restored first, so the undo callback receives the annotation
                    // in its pre-change state.
                    commentsAnnotation.PointsCollection = this.oldValues[i];
                    // An empty new point list marks an annotation left with no points by this
                    // change. Undo therefore also hands that annotation to the undo callback.
                    if (this.newValues[i].Count == 0 && this.annotationUndoCallBack != null)
                    {
                        this.annotationUndoCallBack(commentsAnnotation);
                    }
                    i++;
                }
            }
        }
    }
}
