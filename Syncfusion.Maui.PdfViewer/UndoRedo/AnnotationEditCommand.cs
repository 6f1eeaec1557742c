using System.Reflection;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>A property of an annotation changed: undo sets the old value back, redo the new one.</summary>
    internal class AnnotationEditCommand : IChangeCommand
    {
        private readonly Annotation annotation;

        private readonly string? propertyName;

        private readonly object? oldValue;

        private readonly object? newValue;

        /// <summary>Initializes a new instance of the <see cref="AnnotationEditCommand"/> class.</summary>
        internal AnnotationEditCommand(Annotation annotation, string? propertyName, object? oldValue, object? newValue)
        {
            this.annotation = annotation;
            this.propertyName = propertyName;
            this.oldValue = oldValue;
            this.newValue = newValue;
        }

        /// <inheritdoc/>
        [System.Diagnostics.CodeAnalysis.RequiresUnreferencedCode("The Undo method is not trim compatible")]
        public void Undo()
        {
            this.SetValue(this.oldValue);
        }

        /// <inheritdoc/>
        [System.Diagnostics.CodeAnalysis.RequiresUnreferencedCode("The Redo method is not trim compatible")]
        public void Redo()
        {
            this.SetValue(this.newValue);
        }

        /// <summary>Sets the property (public or internal) to a value.</summary>
        [System.Diagnostics.CodeAnalysis.RequiresUnreferencedCode("The property is found by name")]
        private void SetValue(object? value)
        {
            // With no property name, undo and redo do nothing.
            if (this.propertyName == null)
            {
                return;
            }

            // The property is found by name on the runtime type, public or not. If it is missing
            // or has no setter, nothing happens; a value of the wrong type makes SetValue throw.
            PropertyInfo? property = this.annotation.GetType().GetProperty(this.propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (property != null && property.SetMethod != null)
            {
                // The setter runs with all its side effects. If it registers a change,
                // ChangeTracker ignores it during an undo or redo.
                property.SetValue(this.annotation, value);
            }
        }
    }
}
