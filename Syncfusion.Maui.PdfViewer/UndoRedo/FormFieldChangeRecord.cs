namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>The value of a form field before and after a change.</summary>
    internal class FormFieldChangeRecord
    {
        /// <summary>Initializes a new instance of the <see cref="FormFieldChangeRecord"/> class; the values are set later.</summary>
        internal FormFieldChangeRecord(FormField formField)
        {
            // OldValue and NewValue stay null until set. A null PropertyName means the record
            // holds the field's own value.
            this.FormField = formField;
        }

        /// <summary>Initializes a new instance of the <see cref="FormFieldChangeRecord"/> class with the values.</summary>
        internal FormFieldChangeRecord(FormField formField, object? oldValue, object? newValue)
            : this(formField)
        {
            this.OldValue = oldValue;
            this.NewValue = newValue;
        }

        /// <summary>Initializes a new instance of the <see cref="FormFieldChangeRecord"/> class with the values of a property.</summary>
        internal FormFieldChangeRecord(FormField formField, object oldValue, object newValue, string? propertyName)
            : this(formField, oldValue, newValue)
        {
            // A non-null name sends SetValue through a lookup of that property by name. The one
            // exception is a list box's SelectedItems.
            this.PropertyName = propertyName;
        }

        /// <summary>Gets the form field.</summary>
        internal FormField FormField { get; }

        /// <summary>Gets or sets the value before the change.</summary>
        internal object? OldValue { get; set; }

        /// <summary>Gets or sets the value after the change.</summary>
        internal object? NewValue { get; set; }

        /// <summary>Gets the changed property; the field's value when null.</summary>
        internal string? PropertyName { get; }
    }
}
