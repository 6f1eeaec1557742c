#nullable disable

using System.Linq;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents a command for undoing or redoing edits to PDF form fields.
    /// </summary>
    /// <remarks>
    /// This class implements the <see cref="IChangeCommand"/> interface to provide undo/redo functionality
    /// for form field editing operations such as changing field properties or values.
    /// </remarks>
    internal class FormWidgetEditCommand : IChangeCommand
    {
        #region Fields
        /// <summary>
        /// Contains information about the changes made to a form widget.
        /// </summary>
        internal FormWidgetChangeRecord FormWidgetChanges;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FormWidgetEditCommand"/> class.
        /// </summary>
        /// <param name="formWidgetChangeRecord">The record containing information about the form widget changes to be undone or redone.</param>
        internal FormWidgetEditCommand(FormWidgetChangeRecord formWidgetChangeRecord)
        {
            // A null record is accepted here, and SetPropertyValues then returns without changing
            // anything.
            FormWidgetChanges = formWidgetChangeRecord;
        }
        #endregion

        #region Interface Impletementation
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
            // Redo writes NewValue back to the widget.
            this.SetPropertyValues(false);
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
            // Undo writes OldValue back to the widget.
            this.SetPropertyValues(true);
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Applies the old or new property values to the associated form widget based on the specified flag.
        /// </summary>
        /// <param name="shouldUseOldValue">
        /// Indicates whether the old property value should be applied.
        /// If <c>true</c>, the old value is set; otherwise, the new value is applied.
        /// </param>
        internal void SetPropertyValues(bool shouldUseOldValue)
        {
            // Return immediately if form widget changes information is null.
            if (this.FormWidgetChanges is null)
            {
                // With no record there is nothing to apply, so undo and redo leave the widget
                // unchanged.
                return;
            }
            // Select either old value or new value based on the flag.
            object selectedValue = shouldUseOldValue ? this.FormWidgetChanges.OldValue : this.FormWidgetChanges.NewValue;
            Widget fieldWidget = this.FormWidgetChanges.FieldWidget;
            // The name and the value type must both match. A Color stored under "BorderColor" is
            // applied, but a value of any other type is silently skipped, so the widget keeps its
            // current value.
            if (this.FormWidgetChanges.PropertyName == "BackgroundColor" && selectedValue is Microsoft.Maui.Graphics.Color backColorValue)
            {
                fieldWidget.BackgroundColor = backColorValue;
            }
            else if (this.FormWidgetChanges.PropertyName == "BorderColor" && selectedValue is Microsoft.Maui.Graphics.Color linecolorValue)
            {
                fieldWidget.BorderColor = linecolorValue;
            }
            else if (this.FormWidgetChanges.PropertyName == "ForegroundColor" && selectedValue is Microsoft.Maui.Graphics.Color foreColorValue)
            {
                fieldWidget.ForegroundColor = foreColorValue;
            }
            // This check is a separate if, not part of the chain above. Since each branch tests a
            // different name, at most one of them can run for a given record.
            if (this.FormWidgetChanges.PropertyName == "BorderWidth" && selectedValue is float borderWidth)
            {
                // Only a boxed float matches here. A double or int stored as the border width
                // falls through and is not applied.
                fieldWidget.BorderWidth = borderWidth;
            }
        }
        #endregion
    }
}
