namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>Event data that carries a form field.</summary>
    internal class FormFieldEventArgs : EventArgs
    {
        /// <summary>Initializes a new instance of the <see cref="FormFieldEventArgs"/> class.</summary>
        internal FormFieldEventArgs(FormField formField)
        {
            // The field is declared non-nullable, unlike the modal view data, so callers are
            // expected to pass a field.
            this.FormField = formField;
        }

        /// <summary>Gets the form field.</summary>
        internal FormField FormField { get; }
    }
}
