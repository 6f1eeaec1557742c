using System.Net.Http.Headers;
using Microsoft.Maui.Graphics;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents a record of changes made to a form field widget in a PDF document.
    /// </summary>
    /// <remarks>
    /// This class is used to track changes made to form field properties, such as colors or border width,
    /// to support undo/redo operations or change tracking in form editing scenarios.
    /// </remarks>
    internal class FormWidgetChangeRecord
    {
        /// <summary>
        /// Gets the form field widget that was modified.
        /// </summary>
        internal Widget FieldWidget { get; }
        /// <summary>
        /// Gets or sets the original value of the property before modification.
        /// </summary>
        internal object OldValue { get; set; }
        /// <summary>
        /// Gets or sets the new value of the property after modification.
        /// </summary>
        internal object NewValue { get; set; }
        /// <summary>
        /// Gets or sets the name of the property that was modified.
        /// </summary>
        internal string PropertyName { get; set; }
        /// <summary>
        /// Creates a new form field change record.
        /// </summary>
        /// <param name="fieldWidget">The form field widget that was modified.</param>
        /// <param name="oldValue">The original value before modification.</param>
        /// <param name="newValue">The new value after modification.</param>
        /// <param name="propertyName">The name of the modified property.</param>
        internal FormWidgetChangeRecord(Widget fieldWidget, object oldValue, object newValue, string propertyName)
        {
            // Assign the parameter values to the corresponding properties.
            FieldWidget = fieldWidget;
            // Values are stored as object. FormWidgetEditCommand applies them only when the
            // runtime type fits PropertyName: Color for the three colour names, float for
            // BorderWidth.
            OldValue = oldValue;
            NewValue = newValue;
            // FormWidgetEditCommand matches this name by exact, case-sensitive comparison with
            // "BackgroundColor", "BorderColor", "ForegroundColor" or "BorderWidth". Any other name
            // makes undo and redo do nothing.
            PropertyName = propertyName;
        }
    }
}
