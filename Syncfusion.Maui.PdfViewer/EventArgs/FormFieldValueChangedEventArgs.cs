namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Event data of a form field whose value changed.</summary>
    public class FormFieldValueChangedEventArgs : EventArgs
    {
        /// <summary>Initializes a new instance of the <see cref="FormFieldValueChangedEventArgs"/> class.</summary>
        public FormFieldValueChangedEventArgs(FormField formField, object? oldValue, object? newValue)
        {
            // The values are typed as object so that one event serves every kind of field.
            // Handlers cast them by field kind and allow for null.
            this.FormField = formField;
            this.OldValue = oldValue;
            this.NewValue = newValue;
        }

        /// <summary>Gets the form field.</summary>
        public FormField FormField { get; }

        /// <summary>Gets the value before the change.</summary>
        public object? OldValue { get; }

        /// <summary>Gets the value after the change.</summary>
        public object? NewValue { get; }
    }
}
