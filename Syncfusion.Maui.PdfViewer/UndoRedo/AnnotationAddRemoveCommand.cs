namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>An annotation (or several) added or removed: undo and redo call the given actions.</summary>
    internal class AnnotationAddRemoveCommand : IChangeCommand
    {
        private readonly Action undo;

        private readonly Action redo;

        /// <summary>Initializes a new instance of the <see cref="AnnotationAddRemoveCommand"/> class for one annotation.</summary>
        internal AnnotationAddRemoveCommand(Annotation annotation, Action<Annotation> undo, Action<Annotation> redo)
        {
            this.undo = () => undo(annotation);
            this.redo = () => redo(annotation);
        }

        /// <summary>Initializes a new instance of the <see cref="AnnotationAddRemoveCommand"/> class for several annotations.</summary>
        internal AnnotationAddRemoveCommand(List<Annotation> annotations, Action<List<Annotation>> undo, Action<List<Annotation>> redo)
        {
            // The list is copied so later changes to the caller's list do not alter what undo and
            // redo act on. The annotations themselves are shared, not copied.
            var copy = annotations.ToList();
            this.undo = () => undo(copy);
            this.redo = () => redo(copy);
        }

        /// <inheritdoc/>
        public void Undo()
        {
            this.undo();
        }

        /// <inheritdoc/>
        public void Redo()
        {
            this.redo();
        }
    }
}
